using UnityEngine;

// Clase para que las flechas que colisionan en partes sin collider del blanco informen la colision.
public class ChildCollision : MonoBehaviour  {

	void OnCollisionEnter(Collision collision) {


		// Only "Flecha"-tagged arrows are relayed; server and client arrow tags are not forwarded
		// from child parts.
		if(collision.transform.tag == "Flecha"){
			// Send message to signal that child object registered a collision.
			SendMessageUpwards("OnChildCollisionEnter", collision);
		}

	}
}
