// Stand-in for the Unity engine's enums (KeyCode, ForceMode, Space, RenderMode, SystemLanguage); not the engine.
namespace UnityEngine
{
    public enum KeyCode
    {
        /// <summary>
        /// Only these two keys exist here. Unity's KeyCode defines every key and uses these same
        /// two values.
        /// </summary>
        None = 0, Escape = 27
    }

    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public enum Space { World = 0, Self = 1 }

    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown
    }
}
