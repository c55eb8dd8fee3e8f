// Stand-in for the Unity engine's web request (UnityEngine.WWW); not the engine. There is no network here:
// a request finishes at once with error "offline".
namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        public string url { get; }
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public override bool keepWaiting => !isDone;

        public WWW(string url)
        {
            this.url = url;
            error = "offline";
            isDone = true;
        }

        /// <summary>Leaves the texture unchanged: no image data is ever downloaded here.</summary>
        public void LoadImageIntoTexture(Texture2D tex) { }

        /// <summary>Nothing to release: no request is ever made here.</summary>
        public void Dispose() { }
    }
}
