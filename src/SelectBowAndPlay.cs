/*
 * Runs a bow selection screen: it previews one owned bow prefab at a time inside a container,
 * shows its name and stat bars, and steps through the prefab array. CargarArco removes the
 * previous preview and, when the requested bow isn't owned, calls SiguienteArco, which loads the
 * next index instead. PlayLevel hands the chosen Bow to the player, charges 1000 coins and saves
 * when the scene is the tournament, then shows the loading panel and loads the scene. The aim
 * buttons store the aim mode in settings and switch the gyroscope on or off.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SelectBowAndPlay : MonoBehaviour {

	public GameObject loadingPanel;

	public Transform arcoContainer;
	int indexArco=0;

	public GameObject[] arcosPrefab;

	public Text uiBowName;
	public Image powerBar;
	public Image stabilityBar;
	public Image reloadBar;
	public Image aimButton;
	public Image aimGyro;

	public GameObject gyroStatus;

	public Color selectedColor;
	public Color unselectedColor;

	Bow bowSelected;



	void Start () {
		CargarArco(10);

		arcoContainer.gameObject.SetActive (true);

		SetAimWithButtons ();
	}

	void OnEnable(){

		if (!GameController.initialized) {
			return;
		}

		arcoContainer.gameObject.SetActive (true);

	}

	public void SiguienteArco(){

		// Stepping past the last index wraps to 0; AnteriorArco wraps the other way.
		if (indexArco < arcosPrefab.Length - 1) {
			indexArco++;
		} else {
			indexArco = 0;
		}

		CargarArco (indexArco);
	}

	public void AnteriorArco(){
		
		if (indexArco > 0) {
			indexArco--;
		} else {
			indexArco = arcosPrefab.Length - 1;
		}

		CargarArco (indexArco);
	}

	void CargarArco(int indexArco){

		if (arcoContainer.childCount > 0) {
			// Destroy takes effect at the end of the frame, so the old preview still counts as a
			// child until then.
			Destroy (arcoContainer.GetChild (0).gameObject);
		}

		//Si el arco está owned se puede cargar, sino pasa al siguiente.
		if (Inventory.IsBowOwned(arcosPrefab[indexArco].GetComponent<Arco>().id)) {

			GameObject newArcoPreview =
		Instantiate (arcosPrefab [indexArco], arcoContainer.position, arcoContainer.rotation);
			newArcoPreview.transform.SetParent (arcoContainer);
			newArcoPreview.transform.localScale = new Vector3 (1, 1, 1);

			newArcoPreview.transform.Find ("Trador/ManoDerechaStartPos").gameObject.SetActive (false);
			newArcoPreview.transform.Find ("Trador/MedidorPuntoDeTiro").gameObject.SetActive (false);
			newArcoPreview.transform.Find ("ManoIzquierdaStartPos").gameObject.SetActive (false);

			bowSelected = BowList.Select (newArcoPreview.GetComponent<Arco> ().id);

			uiBowName.text = bowSelected.Nombre;
			// Each fill is the stat over a fixed maximum: BasePower 30 fills half the bar,
			// stability 5 fills half.
			powerBar.fillAmount = bowSelected.BasePower / 60f;
			stabilityBar.fillAmount = bowSelected.BaseStability / 10f;
			reloadBar.fillAmount = bowSelected.BaseReloading / 10f;

		} else {
			SiguienteArco ();
		}
	}

	public void PlayLevel(){

		if (GameController.sceneToPlay != string.Empty) {

			//Le paso el arco que elegí al player instance
			Player.instance.SelectedBow = bowSelected;

			arcoContainer.gameObject.SetActive (false);

			if (GameController.sceneToPlay == "Torneo") {

				Player.instance.CoinsRem (1000); //Pagar 1000 para jugar.
				Profiles.SaveProfiles ();
				GameSparksManager.SaveProgressionData ();
			}

			loadingPanel.SetActive (true);
			SceneManager.LoadScene (GameController.sceneToPlay);

		}
	}

	void CloseTournamentAdvice(){

	
	}

	public void SetAimWithButtons(){
		GameSettings.SetAimOption (GameSettings.AimOptions.Buttons);
		aimButton.color = selectedColor;
		aimGyro.color = unselectedColor;
		Input.gyro.enabled = false;
	}

	public void SetAimWithGyroscope(){
		// Without gyroscope support the status message is shown and the button aim stays selected.
		if (!SystemInfo.supportsGyroscope) {
			gyroStatus.SetActive (true);
			return;
		}
		GameSettings.SetAimOption (GameSettings.AimOptions.Gyroscope);
		gyroStatus.SetActive (false);
		aimButton.color = unselectedColor;
		aimGyro.color = selectedColor;
		Input.gyro.enabled = true;

	}

}
