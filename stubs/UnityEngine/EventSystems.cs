// Stand-in for the Unity engine's UI event data (UnityEngine.EventSystems.BaseEventData); not the engine.
namespace UnityEngine.EventSystems
{
    /// <summary>Data passed to UI event handlers; selectedObject is the object the event is about (set by the caller).</summary>
    public class BaseEventData
    {
        public BaseEventData() { }
        public BaseEventData(GameObject selected) { selectedObject = selected; }
        public GameObject selectedObject { get; set; }
    }
}
