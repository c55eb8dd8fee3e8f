// Stand-in for Unity IAP (UnityEngine.Purchasing); an app store, not rebuilt.
// Products initialise; a purchase answers unpaid (OnPurchaseFailed) unless a test's own call
// SetNextPurchasePaidForTest() made the next one paid, which then reaches ProcessPurchase.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { string StoreName { get; } }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public static class GooglePlay { public const string Name = "GooglePlay"; }
    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class WinRT { public const string Name = "WinRT"; }

    // The stand-in plays an Android build, so it reads the GooglePlay ids.
    public class StandardPurchasingModule : IPurchasingModule
    {
        public string StoreName => GooglePlay.Name;
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> byStore = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (var s in stores) byStore[s] = id; }
        internal string For(string store) => byStore.TryGetValue(store, out var id) ? id : null;
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => byStore.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ProductDefinition
    {
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
        public ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; }
    }

    // The stand-in store has no catalogue of titles or prices: the title is the product id.
    public class ProductMetadata
    {
        public string localizedTitle { get; internal set; }
        public string localizedDescription { get; internal set; } = "";
        public string localizedPriceString { get; internal set; } = "";
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        /// <summary>
        /// Every product is always offered here, whereas in Unity IAP this depends on what the
        /// store reports for the product.
        /// </summary>
        public bool availableToPurchase => true;
        internal Product(ProductDefinition d) { definition = d; metadata = new ProductMetadata { localizedTitle = d.id }; }
    }

    public class ProductCollection
    {
        readonly List<Product> list;
        internal ProductCollection(List<Product> list) { this.list = list; }
        public Product[] all => list.ToArray();
        public Product WithID(string id) => list.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }

    public class ConfigurationBuilder
    {
        readonly IPurchasingModule module;
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        ConfigurationBuilder(IPurchasingModule module) { this.module = module; }
        /// <summary>
        /// Only the first module is kept and the rest are ignored, whereas Unity IAP registers
        /// every module passed.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder(first);

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs = null)
        {
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id, storeIDs?.For(module.StoreName) ?? id, type));
            return this;
        }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
    }

    public interface IExtensionProvider { }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
    }

    class StoreController : IStoreController, IExtensionProvider
    {
        readonly IStoreListener listener;
        public ProductCollection products { get; }
        public StoreController(IStoreListener l, List<Product> p) { listener = l; products = new ProductCollection(p); }
        public void InitiatePurchase(string productId) => InitiatePurchase(products.WithID(productId));

        public void InitiatePurchase(Product product)
        {
            if (product == null || products.WithID(product.definition.id) != product)
            { listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable); return; }
            if (UnityPurchasing.nextPurchasePaid)
            {
                UnityPurchasing.nextPurchasePaid = false;
                Debug.Log("Store: paid " + product.definition.storeSpecificId);
                // The result that ProcessPurchase returns is ignored here, so a Pending purchase
                // is not held for a later confirmation as it is in Unity IAP.
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
            else
            {
                Debug.Log("Store: payment declined for " + product.definition.storeSpecificId);
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }

    public static class UnityPurchasing
    {
        internal static bool nextPurchasePaid;
        internal static StoreController controller;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            controller = new StoreController(listener, builder.products.Select(d => new Product(d)).ToList());
            // The listener hears of initialisation before Initialize returns, whereas Unity IAP
            // reports it later, after the store answers.
            listener.OnInitialized(controller, controller);
        }

        // Only a test's own call makes a purchase paid: the next InitiatePurchase, once.
        public static void SetNextPurchasePaidForTest() => nextPurchasePaid = true;

        public static void ResetStandIn() { nextPurchasePaid = false; controller = null; }
    }
}
