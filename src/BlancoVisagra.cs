/*
 * Turns the spring of the attached hinge joint off when activated and back on when deactivated.
 */
using UnityEngine;

public class BlancoVisagra : MonoBehaviour {

	HingeJoint hinge;
	
	void Start () {
		hinge = GetComponent<HingeJoint>();
	}

	public void Activar(){		
		hinge.useSpring = false;
	}

	public void Desactivar(){
		hinge.useSpring = true;
	}
}
