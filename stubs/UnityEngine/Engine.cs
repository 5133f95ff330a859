// Stand-in for Unity's engine services: Application, Time, Screen, Debug, Resources (read from
// Assets/Resources in the working directory), PlayerPrefs (kept in a file there) and the asset
// types, whose art is blank: a texture, clip or font is only its name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch,
        English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic,
        Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese,
        Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, Unknown
    }

    public static class Application
    {
        /// <summary>
        /// The machine's UI language: the English name of its neutral culture, such as German for
        /// de_DE; Unknown where no value has that name.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string name = CultureInfo.GetCultureInfo(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName).EnglishName;
                SystemLanguage language;
                return Enum.TryParse(name, out language) ? language : SystemLanguage.Unknown;
            }
        }

        /// <summary>
        /// Scene names match ignoring case; the load happens at the end of the frame.
        /// </summary>
        public static void LoadLevel(string name)
        {
            PlayerLoop.requestScene(name, null);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation operation = new AsyncOperation();
            PlayerLoop.requestScene(name, operation);
            return operation;
        }

        /// <summary>
        /// Ends the program after this frame.
        /// </summary>
        public static void Quit()
        {
            PlayerLoop.s_IsQuitRequested = true;
        }
    }

    public static class Time
    {
        public static float deltaTime { get { return 0.02f; } }
        public static float fixedDeltaTime { get { return 0.02f; } }
    }

    public static class Screen
    {
        public static int width { get { return 800; } }
        public static int height { get { return 600; } }
    }

    public static class Debug
    {
#if DEBUG
        public static bool isDebugBuild { get { return true; } }
#else
        public static bool isDebugBuild { get { return false; } }
#endif

        public static void Log(object message)
        {
            PlayerLoop.write(Convert.ToString(message));
        }

        public static void LogWarning(object message)
        {
            PlayerLoop.write("Warning: " + message);
        }

        public static void LogError(object message)
        {
            PlayerLoop.write("Error: " + message);
        }
    }

    public static class Resources
    {
        private const string c_Folder = "Assets/Resources/";
        private static readonly string[] c_TextExtensions = { ".txt", ".xml", ".json", ".bytes" };

        /// <summary>
        /// A text file under Assets/Resources is a TextAsset, read anew on each load; a prefab
        /// comes from the prefab table; anything else (art) is missing.
        /// </summary>
        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type type)
        {
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                foreach (string extension in c_TextExtensions)
                {
                    if (File.Exists(c_Folder + path + extension))
                    {
                        TextAsset asset = new TextAsset();
                        asset.name = Path.GetFileName(path);
                        asset.text = File.ReadAllText(c_Folder + path + extension);
                        return asset;
                    }
                }
            }
            if (type.IsAssignableFrom(typeof(GameObject)))
            {
                return Scenes.prefab(path);
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }
    }

    /// <summary>
    /// Values kept in PlayerPrefs.txt in the working directory, written on every change, so they
    /// survive a restart.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string c_File = "PlayerPrefs.txt";
        private static Dictionary<string, string> s_Values;

        private static Dictionary<string, string> values()
        {
            if (s_Values == null)
            {
                s_Values = new Dictionary<string, string>();
                if (File.Exists(c_File))
                {
                    foreach (string line in File.ReadAllLines(c_File))
                    {
                        int tab = line.IndexOf('\t');
                        s_Values[line.Substring(0, tab)] = line.Substring(tab + 1);
                    }
                }
            }
            return s_Values;
        }

        internal static void reload()
        {
            s_Values = null;
        }

        private static void set(string key, string value)
        {
            values()[key] = value;
            save();
        }

        private static void save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in s_Values)
            {
                lines.Add(pair.Key + "\t" + pair.Value);
            }
            File.WriteAllLines(c_File, lines);
        }

        public static bool HasKey(string key)
        {
            return values().ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (values().Remove(key))
            {
                save();
            }
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            string value;
            int number;
            return values().TryGetValue(key, out value) && int.TryParse(value, out number) ? number : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            set(key, value.ToString());
        }

        /// <summary>
        /// A missing key reads as "".
        /// </summary>
        public static string GetString(string key)
        {
            string value;
            return values().TryGetValue(key, out value) ? value : "";
        }

        /// <summary>
        /// Null is stored as "".
        /// </summary>
        public static void SetString(string key, string value)
        {
            set(key, value == null ? "" : value.Replace("\n", " "));
        }
    }

    #region assets

    public class TextAsset : Object
    {
        public string text;
    }

    public class Texture : Object
    {
    }

    /// <summary>
    /// Pixels are not kept: nothing is drawn.
    /// </summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
        }

        public void SetPixel(int x, int y, Color color)
        {
        }

        public void SetPixels(Color[] colors)
        {
        }

        public void Apply()
        {
        }
    }

    public class Material : Object
    {
    }

    public class Font : Object
    {
    }

    public class AudioClip : Object
    {
    }

    #endregion
}
