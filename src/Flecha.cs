/*
 * Holds an arrow's catalogue properties and its flight state. Colliders and trail stay off until
 * OnDisparo, the first collision pins the arrow in place, and wind pushes it while it flies.
 */
using UnityEngine;
 

/// <summary>
/// Clase boutique para definir las propiedades de una Flecha
/// </summary>
public class Flecha : MonoBehaviour {

	public bool windReduction;

	private Rigidbody rb;
	private bool enAire;
	public string id;
	[HideInInspector]
	public string nombre;
	[HideInInspector]
	public string description;
	[HideInInspector]
	public float peso;
	[HideInInspector]
	public int price;
	private TrailRenderer trail;

	void Awake(){
		trail = GetComponentInChildren<TrailRenderer>();
		ConfigurarPropiedades();
	}

	/// <summary>
	/// Copies weight, name, description and price from the ArrowList entry selected by id.
	/// </summary>
	void ConfigurarPropiedades(){
		Arrow arrow = ArrowList.Select(id);

		peso = arrow.Weight;
		nombre = arrow.Nombre;
		description = arrow.Description;
		price = arrow.Price;
	}

	void Start(){
		rb = gameObject.GetComponent<Rigidbody>();

		// A trail time of zero hides the trail until the arrow is shot.
		trail.time = 0;

		DesactivarColliders();
	}

	public void OnDisparo(){

		// The trail turns on 0.05 seconds after the shot.
		Invoke("PrenderTrail",0.05f);
		GetComponent<CapsuleCollider>().enabled = true;
		GetComponentInChildren<BoxCollider>().enabled = true;
		enAire = true;
	}

	void OnCollisionEnter(Collision col){
		
			ClavarFlecha(col.transform);
			// With its colliders off, a stuck arrow registers no further hits.
			DesactivarColliders();

			if(col.transform.name == "Sombrero"){
				// Parented to the hat, the arrow moves along with it.
				transform.SetParent( col.transform);
			}

			trail.time = 0;
	}
	void ClavarFlecha(Transform target){
		
		// A kinematic body without gravity stops where it hit; turning gravity off also ends the
		// wind force in FixedUpdate.
		rb.isKinematic = true;
		rb.useGravity = false;

	}

	public void DesactivarColliders(){
		
		GetComponent<CapsuleCollider>().enabled = false;
		GetComponentInChildren<BoxCollider>().enabled = false;
	}

	void FixedUpdate () {
		// Wind is applied on each physics step, scaled by 6, unless windReduction is set.
		if ( enAire && rb.useGravity && WindManager.instance != null && !windReduction) {
			rb.AddForce(WindManager.instance.direccion * WindManager.instance.potencia * 6f, ForceMode.Force);
		}
	}

	void PrenderTrail(){

		trail.time = 10;
	}
}
