using UnityEngine;

/// <summary>
/// Bloqueo temporal de un boton de desafio. ChallengesPanel lo apaga siempre: los desafios no
/// tienen tiempo de espera, asi que no hay nada que contar.
/// </summary>
public class TimerBloqueo : MonoBehaviour {
}
