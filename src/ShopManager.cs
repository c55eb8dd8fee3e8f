/*
 * Runs a shop screen with three categories: bows, arrows and coins. Each category method shows or
 * hides panels and containers, then loads one preview model into a container and fills the title,
 * description and, for bows, the price and stat bars. These values come from BowList or ArrowList
 * records looked up by the prefab's id. The bow and arrow indexes are kept across category
 * switches and wrap around at either end. Bows are paid for with in-game coins, while arrows go
 * through IAPManager using the record's StoreId.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;


public class ShopManager : MonoBehaviour {

	/// <summary>
	/// Set only by the first Awake; a later ShopManager leaves it pointing at the earlier one.
	/// </summary>
	public static ShopManager instance;

	public enum ShopCategories {bows, arrows, accesories, coins}
	public ShopCategories shopCategorie = ShopCategories.bows;

	public GameObject shop3D;

	public GameObject panelCategoryBows;
	public GameObject panelCategoryArrows;

	public Transform arcoContainer;
	/// <summary>
	/// Position in arcosPrefab of the bow on show; only Start resets it, so switching categories
	/// returns to the same bow.
	/// </summary>
	int indexArco = 0;
	public GameObject[] arcosPrefab;
	public Transform flechaContainer;
	int indexFlecha = 0;
	public GameObject[] flechaPrefab;
	public GameObject uiPanelStats;
	public GameObject uiPanelCoins;
	public Text uiTitle;
	public Text uiPrice;
	public Text uiPriceMoney;
	public Text uiDescription;
	public Image powerBar;
	public Image stabilityBar;
	public Image reloadBar;
	public Text uiRequiredStats;
	public GameObject uiRequiredPanel;
	public Button botonBuy;
	public GameObject uiBuyWithCoinsPanel;
	public GameObject uiBuyWithRealMoneyPanel;
	public Text flechasInventario;
	// Use this for initialization
	void Awake (){
		if (instance == null){
			instance = this;
		}
	}

	public void OnEnable (){
		ActualizarFlechasInventario();
		ActivarShop3D();
		Analytics.CustomEvent("clickOn", new Dictionary<string, object>{{ "category", "Shop" }});
	}

	void Start () {
		ActualizarFlechasInventario();
		indexArco = 0;
		indexFlecha = 0;
		ActivarCategoriaBows();
		uiBuyWithCoinsPanel.SetActive(true);
		uiBuyWithRealMoneyPanel.SetActive(false);
	}

//CONTROLS
	public void SiguienteArco(){
		// Wraps forward: with 5 prefabs, index 4 goes back to 0.
		if (indexArco < arcosPrefab.Length-1){
			indexArco++;	
		}else{
			indexArco = 0;
		}
		CargarArco(indexArco);
	}
	public void AnteriorArco(){
		if (indexArco > 0){
			indexArco--;	
		}else{
			// Wraps backward: from 0 to Length-1, which is 4 when there are 5 prefabs.
			indexArco = arcosPrefab.Length-1;
		}
		CargarArco(indexArco);
	}

	public void SiguienteArrow(){
		if (indexFlecha < flechaPrefab.Length-1){
			indexFlecha++;	
		}else{
			indexFlecha = 0;
		}
		CargarFlecha(indexFlecha);
	}
	public void AnteriorArrow(){
		if (indexFlecha > 0){
			indexFlecha--;	
		}else{
			indexFlecha = flechaPrefab.Length-1;
		}
		CargarFlecha(indexFlecha);
	}

	void CargarFlecha(int index){
		// Only the first child is removed, so the container is expected to hold a single preview;
		// Destroy takes effect at the end of the frame.
		if (flechaContainer.childCount > 0){
			Destroy(flechaContainer.GetChild(0).gameObject);
		}
		// Reads the field indexFlecha, not the index parameter.
		var arrow = Instantiate(flechaPrefab[indexFlecha], flechaContainer.position, flechaContainer.rotation);
		arrow.transform.SetParent(flechaContainer);
		// Scale is reset after parenting so the preview takes the container's scale.
		arrow.transform.localScale = new Vector3(1,1,1);

		// The record is found through the Flecha id on the spawned copy; the price text is left
		// unchanged for arrows.
		Arrow ar = ArrowList.Select(arrow.GetComponent<Flecha>().id);
		uiTitle.text = ar.Nombre;
		uiDescription.text = ar.Description;

	}
	void CargarArco(int index){

		if (arcoContainer.childCount > 0){
			Destroy(arcoContainer.GetChild(0).gameObject);
		}
		var bow = Instantiate(arcosPrefab[indexArco], arcoContainer.position, arcoContainer.rotation);
		bow.transform.SetParent(arcoContainer);
		bow.transform.localScale = new Vector3(1,1,1);

		//Disable it hands and sight
		bow.transform.Find("Trador/ManoDerechaStartPos").gameObject.SetActive(false);
		bow.transform.Find("Trador/MedidorPuntoDeTiro").gameObject.SetActive(false);
		bow.transform.Find("ManoIzquierdaStartPos").gameObject.SetActive(false);


		Bow b = BowList.Select(bow.GetComponent<Arco>().id);
		uiTitle.text = b.Nombre;
		uiPrice.text = b.Price.ToString();
		uiDescription.text = b.Description;
		// Bars are normalised against fixed maxima of 60 for power and 10 for the others;
		// BasePower 30 fills half the power bar.
		powerBar.fillAmount = b.BasePower/60f;
		stabilityBar.fillAmount = b.BaseStability/10f;
		reloadBar.fillAmount = b.BaseReloading/10f;
		//required stats
		if (RequisitosValidos(b.RequiredStats)){
			uiRequiredPanel.SetActive(false);
		}else{
			uiRequiredPanel.SetActive(true);
		}
		//if bow is not ok or not enough coints or owned already -> 
		//disable buy button
		if (RequisitosValidos(b.RequiredStats) &&
			b.Price <= Player.instance.Coins &&
			Inventory.IsBowOwned(b.Id) == false){
			// All three checks must pass; a price of 200 against 150 coins keeps the button
			// disabled even when the stats suffice.
			botonBuy.interactable = true;
		}else{
			botonBuy.interactable = false;
		}
	}

	/// <summary>
	/// Writes the "Required:" text, listing each stat whose minimum is above the player's value,
	/// into uiRequiredStats. It returns true only when no stat fails. CargarArco calls it twice,
	/// and the second call writes the same text again.
	/// </summary>
	bool RequisitosValidos(RequiredStats requiredStats){
	//fuerza
		string stats = "Required:";
		int c = 0;
		if (requiredStats.minStrength > Player.instance.Strength){
			stats += " Strength " + requiredStats.minStrength;
			c++;
		}
		//Agilidad
		if (requiredStats.minAgility > Player.instance.Agility){
			stats += " Agility " + requiredStats.minAgility;
			c++;
		}
		//Precition
		if (requiredStats.minFocus > Player.instance.Focus){
			stats += " Focus " + requiredStats.minFocus;
			c++;
		}
		//Velocidad
		if (requiredStats.minVelocity > Player.instance.Velocity){
			stats += " Velocity " + requiredStats.minVelocity;
			c++;
		}
		uiRequiredStats.text = stats;
		// c counts the failing stats; one failure is enough to return false.
		if (c > 0){
			return false;
		}
		return true;
	}
	//shop
	public void ActivarShop3D(){
		shop3D.SetActive(true);
	}
	public void DesactivarShop3D(){
		shop3D.SetActive(false);
	}

	public void ActivarCategoriaBows(){
		uiPanelStats.SetActive(true);
		// CargarArco, called at the end, hides this panel again when the requirements are met.
		uiRequiredPanel.SetActive(true);
		panelCategoryArrows.SetActive(false);
		panelCategoryBows.SetActive(true);
		uiPanelCoins.SetActive(false);
		arcoContainer.gameObject.SetActive(true);
		flechaContainer.gameObject.SetActive(false);
		if (arcoContainer.childCount > 0){
			Destroy(arcoContainer.GetChild(0).gameObject);
		}
		shopCategorie = ShopCategories.bows;
		uiBuyWithCoinsPanel.SetActive(true);
		uiBuyWithRealMoneyPanel.SetActive(false);
		CargarArco(indexArco);
	}
	public void ActivarCategoriaArrows(){
		ActualizarFlechasInventario();
		uiPanelStats.SetActive(false);
		uiRequiredPanel.SetActive(false);
		panelCategoryArrows.SetActive(true);
		panelCategoryBows.SetActive(false);
		// The real-money panel's state is left as it was.
		uiBuyWithCoinsPanel.SetActive(false);
		uiPanelCoins.SetActive(false);
		arcoContainer.gameObject.SetActive(false);
		flechaContainer.gameObject.SetActive(true);
		if (flechaContainer.childCount > 0){
			Destroy(flechaContainer.GetChild(0).gameObject);
		}
		shopCategorie = ShopCategories.arrows;
		CargarFlecha(indexFlecha);
	}
	public void ActivarCategoriaCoins(){
		uiPanelStats.SetActive(false);
		uiRequiredPanel.SetActive(false);
		panelCategoryArrows.SetActive(false);
		panelCategoryBows.SetActive(false);
		uiPanelCoins.SetActive(true);
		arcoContainer.gameObject.SetActive(false);
		flechaContainer.gameObject.SetActive(false);
		// No preview is loaded for coins, and both buy panels are hidden.
		uiTitle.text = LanguageSystem.GetTrad("coins", false);
		uiDescription.text = LanguageSystem.GetTrad("coins_desc", false);
		//change buttons
		uiBuyWithCoinsPanel.SetActive(false);
		uiBuyWithRealMoneyPanel.SetActive(false);
		shopCategorie = ShopCategories.coins;
	}

	public void BuyItemWithVirtualCoins(){
		// Only the bows category does anything. Coins are removed and profiles saved before the
		// bow is added and the inventory saved. The bow is then reloaded so the buy button
		// reflects the new ownership. The method depends on botonBuy having been enabled by
		// CargarArco.
		if (shopCategorie == ShopCategories.bows){
			Bow b = BowList.Select(arcosPrefab[indexArco].GetComponent<Arco>().id);
			Player.instance.CoinsRem(b.Price);
			Profiles.SaveProfiles();
			Inventory.AddBow(b);
			Inventory.SaveData();
			CargarArco(indexArco);
			print("[ShopManager] Compraste el arco " + b.Nombre);
			Analytics.CustomEvent("clickOn", new Dictionary<string, object>{{ "category", "BuyBow" }});
		}
	}
	public void BuyItemWithRealMoney(){
		// Uses the arrow at the current index whatever shopCategorie is.
		Arrow b = ArrowList.Select(flechaPrefab[indexFlecha].GetComponent<Flecha>().id);
		IAPManager.instance.BuyProductID(b.StoreId);
		Analytics.CustomEvent("clickOn", new Dictionary<string, object>{{ "category", "BuyArrow" }});
	}
	public void ActualizarFlechasInventario(){
		// Shows the translated "in_your_inventory" text followed by a space and the count, for
		// example the phrase then " 3".
		flechasInventario.text = LanguageSystem.GetTrad("in_your_inventory", false) + " " + Inventory.CountProArrows();
	}
}
