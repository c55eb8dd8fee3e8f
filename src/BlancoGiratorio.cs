/*
 * Swings a hinged target between a raised angle (Activar, using the up spring and damper) and rest
 * at zero (Desactivar, using the down values). Both strengths are multiplied by the local x scale
 * read in Awake, which also starts the target lowered.
 */
using UnityEngine;

public class BlancoGiratorio : MonoBehaviour
{
    public HingeJoint hinge;
    /// <summary>
    /// JointSpring is a struct, so each change is made on this copy and then assigned back to
    /// hinge.spring to take effect.
    /// </summary>
    JointSpring spring;

    // configuracion de muelles
    public int giroEnGrados;
    public int cfgSpringUp;
    public int cfgDamperUp;
    public int cfgSpringDown;
    public int cfgDamperDown;

    public bool activado = false;
    public bool debugActivar = false;

    float myScale;

    void Awake()
    {
        myScale = transform.localScale.x;
        Desactivar();
    }


    public void Activar()
    {
        activado = true;
        spring.targetPosition = giroEnGrados;
        spring.damper = cfgDamperUp*myScale;
        spring.spring = cfgSpringUp*myScale;
        hinge.spring = spring;
    }

    public void Desactivar()
    {
        activado = false;
        spring.targetPosition = 0;
        spring.damper = cfgDamperDown * myScale;
        spring.spring = cfgSpringDown * myScale;
        hinge.spring = spring;
    }
}
