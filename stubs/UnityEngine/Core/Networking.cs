// Stand-in for the Unity engine's networking high-level API (UnityEngine.Networking): there is no
// network; the scene sets isServer and isLocalPlayer, and commands and RPCs run where called.
using System;

namespace UnityEngine.Networking
{
    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isServer { get; set; }
        public bool isLocalPlayer { get; set; }
        public virtual void OnStartLocalPlayer() { }
    }

    [AttributeUsage(AttributeTargets.Method)] public class CommandAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class ClientRpcAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class ClientCallbackAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SyncVarAttribute : Attribute { }
}
