// Stand-in for the Unity engine's inspector attributes (SerializeField, HideInInspector); not the engine.
using System;

namespace UnityEngine
{
    /// <summary>Marks a private field as serialized (JsonUtility writes it).</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
}
