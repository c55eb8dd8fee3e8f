/*
 * Slides the object each frame by movCamera units per second along world axes.
 */
using UnityEngine;

public class BorrameCamaraAnimacionPublicidad : MonoBehaviour {

    public Vector3 movCamera;

	// Use this for initialization
	void Start () {
    }

    void Update () {
        transform.Translate(movCamera * Time.deltaTime, Space.World);
    }
}
