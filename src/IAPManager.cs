/*
 * Sets up Unity IAP with five consumable products, receives the store's callbacks through
 * IStoreListener, and turns each completed purchase into an in-game reward. Start calls
 * InitializePurchasing only while the shared controller is null. InitializePurchasing registers
 * the products with their per-store IDs and passes the builder to UnityPurchasing.Initialize,
 * which answers later through OnInitialized or OnInitializeFailed. After OnInitialized has stored
 * the controller and extension provider in static fields, BuyProductID can start a purchase, and
 * the store replies with ProcessPurchase or OnPurchaseFailed. ProcessPurchase matches the generic
 * product ID, shows a message, credits arrows or coins, and saves progress locally and through
 * GameSparksManager.
 */
using UnityEngine;
using System;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

public class IAPManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Assigned in InitializePurchasing when it goes on to initialize, not in Awake, so it stays
    /// null until some instance reaches that point.
    /// </summary>
    public static IAPManager instance;

    /// IDs de nuestros productos
    private static string kArrowZeroWind  = "arrow_zero_wind_100";
    /// <summary>
    /// Store-specific IDs for the Zero Wind arrow pack, mapped to the generic ID in
    /// InitializePurchasing; ProcessPurchase compares only against the generic one.
    /// </summary>
    private static string kArrowZeroWindApple = "arrow_zero_wind_100_apple";
    private static string kArrowZeroWindGoogle = "arrow_zero_wind_100_google";
    private static string kArrowZeroWindWP = "arrow_zero_wind_100_WP";

    /// <summary>
    /// Each coin pack has a generic ID, which ProcessPurchase matches, plus one ID per store;
    /// ProcessPurchase credits 1000, 3300, 6500 and 15000 coins for packs 1 to 4.
    /// </summary>
    private static string kCoins_1 = "coins_1";
    private static string kCoins_1_google = "coins_1_google";
    private static string kCoins_1_apple = "coins_1_apple";
    private static string kCoins_1_WP = "coins_1_WP";

    private static string kCoins_2 = "coins_2";
    private static string kCoins_2_google = "coins_2_google";
    private static string kCoins_2_apple = "coins_2_apple";
    private static string kCoins_2_WP = "coins_2_WP";

    private static string kCoins_3 = "coins_3";
    private static string kCoins_3_google = "coins_3_google";
    private static string kCoins_3_apple = "coins_3_apple";
    private static string kCoins_3_WP = "coins_3_WP";

    private static string kCoins_4 = "coins_4";
    private static string kCoins_4_google = "coins_4_google";
    private static string kCoins_4_apple = "coins_4_apple";
    private static string kCoins_4_WP = "coins_4_WP";


    // El sistema de compra
    private static IStoreController m_StoreController;
    // Proveedor de compras
    private static IExtensionProvider m_StoreExtensionProvider;

    /// <summary>
    /// The controller is static, so it outlives this component; an IAPManager created after a
    /// completed initialization skips this call entirely.
    /// </summary>
    void Start()
    {
        if (m_StoreController == null)
        {
            //Inicializar el sistema de compras.
            InitializePurchasing();
        }
    }

       
    public void InitializePurchasing()
    {
        // Both static fields are set only in OnInitialized, so before that callback arrives this
        // check fails and each call builds and submits a new configuration.
        if (IsInitialized())
        {
            return;
        }
        else
            instance = this;

        // Crear un nuevo builder

        // This is the recommended way to determine a product's storeID
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        //Agregamos nuestros producto y por cada uno de los 3 market place o tiendas online:  google apple y windows
        builder.AddProduct(kArrowZeroWind, ProductType.Consumable,
        new IDs
        {
            { kArrowZeroWindGoogle, GooglePlay.Name },
            { kArrowZeroWindApple, AppleAppStore.Name },
            { kArrowZeroWindApple, AppleAppStore.Name }
        });
        // Consumable means the store allows the same pack to be bought repeatedly; the IDs table
        // maps the generic ID to the ID used by each named store.
        builder.AddProduct(kCoins_1, ProductType.Consumable,
        new IDs
        {
            { kCoins_1_google, GooglePlay.Name },
            { kCoins_1_apple, AppleAppStore.Name },
            { kCoins_1_WP, WinRT.Name }
        });
        builder.AddProduct(kCoins_2, ProductType.Consumable,
        new IDs
        {
            { kCoins_2_google, GooglePlay.Name },
            { kCoins_2_apple, AppleAppStore.Name },
            { kCoins_2_WP, WinRT.Name }
        });
        builder.AddProduct(kCoins_3, ProductType.Consumable,
        new IDs
        {
            { kCoins_3_google, GooglePlay.Name },
            { kCoins_3_apple, AppleAppStore.Name },
            { kCoins_3_WP, WinRT.Name }
        });
        builder.AddProduct(kCoins_4, ProductType.Consumable,
        new IDs
        {
            { kCoins_4_google, GooglePlay.Name },
            { kCoins_4_apple, AppleAppStore.Name },
            { kCoins_4_WP, WinRT.Name }
        });
        



        // Initialization is asynchronous: the result arrives later on this listener through
        // OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    //Check si el sistema de compra inició
    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    /// <summary>
    /// Expects a generic ID such as coins_1, which WithID looks up in the controller's product
    /// collection. A missing product, one the store marks unavailable, an uninitialized controller
    /// or any thrown exception only logs a line, so the caller gets no signal that the purchase did
    /// not start.
    /// </summary>
    public void BuyProductID(string productId)
    {
        try
        {
            if (IsInitialized())
            {
                Product product = m_StoreController.products.WithID(productId);

                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("[IAPManager] Purchasing product asychronously: '{0}'", product.definition.id));
                    // The outcome comes back later through ProcessPurchase on success or
                    // OnPurchaseFailed otherwise.
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("[IAPManager] BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                Debug.Log("[IAPManager] BuyProductID FAIL. Not initialized.");
            }
        }
        catch (Exception e)
        {
            Debug.Log("[IAPManager] BuyProductID: FAIL. Exception during purchase. " + e);
        }

    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("[IAPManager] OnInitialized: PASS");

        // Kept static so IsInitialized, BuyProductID, ListarProductos and GetStorePrice work from
        // any instance, including the static GetStorePrice.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("[IAPManager] OnInitializeFailed InitializationFailureReason:" + error);
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("[IAPManager] OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

    
    /// <summary>
    /// Called by the store for each purchase to deliver. Example: definition.id coins_2 skips the
    /// first two branches, shows the you_bought text followed by the localized title, adds 3300
    /// coins, then saves profiles and progression data. Every branch, including an unrecognized ID,
    /// returns Complete, which tells Unity IAP the transaction is finished.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Producto: pasamos su id para saber si indexaba a alguno de sus productos (kProductIDConsumable), 
        // sin es así damos un error.
        if (String.Equals(args.purchasedProduct.definition.id, kArrowZeroWind, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("[IAPManager] ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            // The message comes before the reward, so a GetTrad lookup that throws here stops the
            // branch before any arrows or coins are added.
            MessagesManager.instance.Message(LanguageSystem.GetTrad("you_bought", false) + " " + args.purchasedProduct.metadata.localizedTitle);

            //Le sumamos 100 flechas Zero Wind al jugador, y guardamos.
            Inventory.AddProArrows(100);
            // Arrows are saved through Inventory, while the coin branches save through Profiles;
            // every rewarding branch also pushes progression through GameSparksManager.
            Inventory.SaveData();
            GameSparksManager.SaveProgressionData();
           
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kCoins_1, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("[IAPManager] ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            MessagesManager.instance.Message(LanguageSystem.GetTrad("you_bought", false) + " " + args.purchasedProduct.metadata.localizedTitle);

            Player.instance.CoinsAdd(1000);
            Profiles.SaveProfiles();
            GameSparksManager.SaveProgressionData();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kCoins_2, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("[IAPManager] ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            MessagesManager.instance.Message(LanguageSystem.GetTrad("you_bought", false) + " " + args.purchasedProduct.metadata.localizedTitle);

            Player.instance.CoinsAdd(3300);
            Profiles.SaveProfiles();
            GameSparksManager.SaveProgressionData();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kCoins_3, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("[IAPManager] ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            MessagesManager.instance.Message(LanguageSystem.GetTrad("you_bought", false) + " " + args.purchasedProduct.metadata.localizedTitle);

            Player.instance.CoinsAdd(6500);
            Profiles.SaveProfiles();
            GameSparksManager.SaveProgressionData();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kCoins_4, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("[IAPManager] ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            MessagesManager.instance.Message(LanguageSystem.GetTrad("you_bought", false) + " " + args.purchasedProduct.metadata.localizedTitle);

            Player.instance.CoinsAdd(15000);
            Profiles.SaveProfiles();
            GameSparksManager.SaveProgressionData();
        }



        //END Producto
        else
        {
            Debug.Log(string.Format("[IAPManager] ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        return PurchaseProcessingResult.Complete;
    }

    public void ListarProductos()
    {
        // Only usable after OnInitialized has set the controller, since it is dereferenced without
        // a check.
        foreach (var item in m_StoreController.products.all)
        {
            Debug.Log("[IAPManager] ");
            Debug.Log(item.metadata.localizedTitle);
            Debug.Log(item.metadata.localizedDescription);
            Debug.Log(item.metadata.localizedPriceString);
        }
    }

    public static string GetStorePrice(string itemId)
    {
        // Static, so callers need no instance; it relies on OnInitialized having run and on itemId
        // being a registered generic ID, because the WithID result is dereferenced directly.
        return m_StoreController.products.WithID(itemId).metadata.localizedPriceString;
    }


}
