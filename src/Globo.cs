/*
 * Moves and spins an object each frame; when something tagged Flecha hits it, it triggers the
 * advice panel animation and shows the next phrase, returning to the first after the last.
 */
using UnityEngine;
using UnityEngine.UI;

public class Globo : MonoBehaviour {

    public string[] frases;
    public GameObject globoPanelUI;
     private Text adviceText;
     private Animator adviceAnimator;
     private int fraseNro = 0;

    public Vector3 movimiento;
    public Vector3 rotacion;

	// Use this for initialization
    void Awake () 
    {
        // The inspector value is replaced by the scene object named GloboAdvice, whose text and
        // animator are cached.
        globoPanelUI = GameObject.Find("GloboAdvice");
        adviceText = globoPanelUI.GetComponentInChildren<Text>();
        adviceAnimator = globoPanelUI.GetComponent<Animator>();
    }
	
	// Update is called once per frame
	void Update () 
    {
        transform.Translate( movimiento * Time.deltaTime );
        transform.Rotate( rotacion * Time.deltaTime );
	}

    void OnCollisionEnter(Collision col)
    {
        if(col.collider.tag == "Flecha")
        {
            PrenderCartel();
        }
    }
        

    void PrenderCartel()
    {
        adviceAnimator.SetTrigger("advice");
        adviceText.text = frases[fraseNro];
        // The index wraps to zero after the last phrase.
        fraseNro++;
        if(fraseNro == frases.Length)
        {
            fraseNro = 0;
        }
    }
   
}
