// Stand-in for the Unity engine's media and scene components (Texture2D, Sprite, TextAsset, AudioClip, AudioSource,
// AudioListener, Camera, TrailRenderer); not the engine. They hold their values; no sound is played and nothing is drawn.
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// The rect and pivot are ignored and the sprite only takes the texture's name, whereas
        /// Unity builds the sprite from that region of the texture around that pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture?.name ?? "" };
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
        public override string ToString() => text;
    }

    public class AudioClip : Object
    {
        public AudioClip() { }
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f, panStereo;

        public void Play()
        {
            if (!isActiveAndEnabled) { Debug.Log("AudioSource: can not play a disabled audio source"); return; }
            if (clip == null) return;
            Debug.Log("AudioSource: play " + clip.name);
        }

        public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1f);
        public void PlayOneShot(AudioClip c, float volumeScale)
        {
            if (c == null) { Debug.Log("AudioSource: PlayOneShot was called with a null AudioClip"); return; }
            if (!isActiveAndEnabled) { Debug.Log("AudioSource: can not play a disabled audio source"); return; }
            Debug.Log("AudioSource: play " + c.name);
        }

        public void Stop() { }
    }

    public class AudioListener : Behaviour { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
    }

    public class Renderer : Component { }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;
    }
}
