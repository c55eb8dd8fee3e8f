// Stand-in for the Unity engine's events (UnityEngine.Events.UnityAction, UnityEvent); not the engine.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>Listeners run in the order added; a listener added or removed during Invoke takes effect on the next Invoke.</summary>
    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke() { foreach (var c in calls.ToArray()) c?.Invoke(); }
    }
}
