// Stand-in for Unity's Application (UnityEngine): platform and language from settings, level loading, OpenURL and Quit recorded.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
        WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WebGLPlayer = 17, WP8Player = 18, LinuxEditor = 16
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
    }

    public static class Application
    {
        public static RuntimePlatform platform { get { return Engine.Platform; } }

        public static SystemLanguage systemLanguage
        {
            get
            {
                // Taken from the "language" setting (English by default), not from the operating
                // system as in Unity.
                return Enum.TryParse(Engine.Setting("language", "English"), true, out SystemLanguage l) ? l : SystemLanguage.English;
            }
        }

        public static bool isEditor
        {
            get { return platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.LinuxEditor; }
        }

        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        /// <summary>
        /// Always true, where Unity gives false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;

        public static void LoadLevel(string name) { Engine.LoadScene(name); }
        public static void LoadLevel(int index) { Engine.LoadScene(index); }
        public static AsyncOperation LoadLevelAsync(string name) { return Engine.LoadScene(name); }

        public static void OpenURL(string url)
        {
            // Only logs the URL; Unity opens it.
            Engine.Log.WriteLine("[OpenURL] " + url);
        }

        public static void Quit()
        {
            Engine.Log.WriteLine("[Application] Quit");
            Engine.Quit();
        }
    }
}
