// Stand-in for the Unity engine's Animator: it keeps its parameters, and a scene can give a
// trigger timed events, as an animation clip's events would call methods on the same object;
// not the engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed = 1f;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, List<(float time, string method)>> events = new Dictionary<string, List<(float, string)>>();

        /// <summary>The scene's clip events: after SetTrigger(trigger), method is sent to this object after time / speed.</summary>
        public void AddEventStandIn(string trigger, float time, string method)
        {
            if (!events.TryGetValue(trigger, out var l)) events[trigger] = l = new List<(float, string)>();
            l.Add((time, method));
        }

        public void SetTrigger(string name)
        {
            if (!events.TryGetValue(name, out var l)) return;
            foreach (var e in l)
            {
                var method = e.method;
                Engine.AddTimed(this, speed > 0 ? e.time / speed : e.time, () => gameObject.SendMessage(method, null, SendMessageOptions.DontRequireReceiver));
            }
        }
        public void SetFloat(string name, float v) { floats[name] = v; }
        public void SetBool(string name, bool v) { bools[name] = v; }
    }
}
