// Stand-in for the Unity engine: Application (data folder, system language, URLs, quit, level loading)
using System;
using System.IO;

namespace UnityEngine
{
    // The languages the game asks for; any other is Unknown.
    public enum SystemLanguage
    {
        Chinese, English, French, German, Korean, Polish, Spanish, Unknown
    }

    public static class Application
    {
        private static string dataPath;

        // Raised by Quit; the host stops its frame loop on it.
        public static event Action quitting;

        // GAME_DATA_PATH or <current dir>/persistent; setting it moves the device data (PlayerPrefs reload from there).
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    string env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                    dataPath = string.IsNullOrEmpty(env) ? Path.Combine(Directory.GetCurrentDirectory(), "persistent") : env;
                }
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set
            {
                dataPath = value;
                PlayerPrefs.Reload();
            }
        }

        // From LC_ALL, then LANG ("fr_FR.UTF-8" is French); English when neither names a language.
        public static SystemLanguage systemLanguage
        {
            get
            {
                string locale = Environment.GetEnvironmentVariable("LC_ALL");
                if (string.IsNullOrEmpty(locale))
                {
                    locale = Environment.GetEnvironmentVariable("LANG");
                }
                if (string.IsNullOrEmpty(locale) || locale == "C" || locale.StartsWith("C.") || locale == "POSIX")
                {
                    return SystemLanguage.English;
                }
                string code = locale.Split('_', '.', '@', '-')[0].ToLowerInvariant();
                switch (code)
                {
                    case "zh": return SystemLanguage.Chinese;
                    case "en": return SystemLanguage.English;
                    case "fr": return SystemLanguage.French;
                    case "de": return SystemLanguage.German;
                    case "ko": return SystemLanguage.Korean;
                    case "pl": return SystemLanguage.Polish;
                    case "es": return SystemLanguage.Spanish;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        public static void OpenURL(string url)
        {
            Console.Out.WriteLine("OpenURL: " + url);
        }

        // As on the device: the scripts hear OnApplicationQuit, PlayerPrefs are written, then the
        // host is told to stop.
        public static void Quit()
        {
            Console.Out.WriteLine("Application.Quit");
            World.Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
            quitting?.Invoke();
        }

        public static void LoadLevel(string name)
        {
            EngineHost.LoadSceneAtEndOfFrame(name);
        }
    }
}
