using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scores arrow hits by how far the contact point lies from this object's centre and forwards the
/// score to the practice or challenge receiver.
/// </summary>
public class Blanco : MonoBehaviour {
	public  bool debug_distance;
	public UnityEngine.Transform debug_distance_tool;
	public Practice practiceScript;
	public GameObject targetInformarHit;

	void Update(){

		if(debug_distance){
			print( Vector3.Distance(debug_distance_tool.position, transform.position) );
		}
	}

	// Cuando una flecha impacta contra el blanco, nos informa en que parte lo hizo y calcula el puntaje que le corresponde
	void OnCollisionEnter(Collision col){

		// Only arrow tags count; any other collider touching the target is ignored. Only the first
		// contact point is scored.
		if(col.transform.tag == "Flecha" || col.transform.tag == "FlechaServer" || col.transform.tag == "FlechaClient"){
			ContactPoint contact = col.contacts[0];
			CalcularPuntaje( contact, col.transform.tag);
		}
	}

	void ReubicarFlecha( Vector3 contact_point_position, Transform flecha){
		flecha.localPosition = contact_point_position - new Vector3(0,0, 0.8f);
	}

	void CalcularPuntaje(ContactPoint c, string flechaTag){ 

		float distance = Vector3.Distance(c.point, transform.position); // distancia entre el punto de colision y el centro del target
		int total = 0;

		// Rings are checked from the centre outwards, so the first band the distance falls under
		// wins. Example: 0.1 units from centre scores 8; 0.746 or more scores 0.
		if( distance < 0.037){				
			total = 10;
		}else if( distance < 0.073){				
			total = 9;
		}else if(distance < 0.147){					
			total = 8;
		}else if(distance < 0.222){					
			total = 7;
		}else if(distance < 0.299){					
			total = 6;
		}else if(distance < 0.371){					
			total = 5;
		}else if(distance < 0.447){
			total = 4;
		}else if(distance < 0.521){
			total = 3;
		}else if(distance < 0.6){
			total = 2;
		}else if(distance < 0.746){
			total = 1;
		}else{
			total = 0;
		}

		// A practice script, when assigned, takes precedence; otherwise targetInformarHit must be
		// set or this throws.
		if(practiceScript){
			practiceScript.RecibirPuntaje(total);
		}else{
			targetInformarHit.SendMessage("RecibirPuntaje", total);
		}

		string currentScene = SceneManager.GetActiveScene().name; // Actualizo el puntaje del jugador que corresponda en el canvas.
		// In the forest scene the hit also goes to the shooter's player object, chosen by the
		// arrow's tag; plain "Flecha" arrows update no player.
		if(currentScene == "forest"){
			if(flechaTag == "FlechaServer"){
				GameObject.Find("PlayerServer").GetComponent<Player_SyncGame>().RecibirPuntaje(total);
			}
			if(flechaTag == "FlechaClient"){
				GameObject.Find("PlayerClient").GetComponent<Player_SyncGame>().RecibirPuntaje(total);
			}
		}
	}
}
