// Stand-in for the Unity engine's web request (UnityEngine.WWW); not the engine. There is no network here:
// a request finishes at once; http(s) and other remote urls end with error "offline", file:// urls read the file.
using System;
using System.IO;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        public string url { get; }
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
        /// <summary>No image decoding here: always null.</summary>
        public Texture2D texture => null;
        public override bool keepWaiting => !isDone;

        public WWW(string url)
        {
            this.url = url;
            if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                string path = url.Substring(7);
                if (File.Exists(path)) bytes = File.ReadAllBytes(path);
                else error = "file not found";
            }
            else error = "offline";
            isDone = true;
        }

        /// <summary>Leaves the texture unchanged: no image data is ever downloaded here.</summary>
        public void LoadImageIntoTexture(Texture2D tex) { }
    }
}
