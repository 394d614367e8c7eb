// Stand-in for Unity's platform services (Screen, Input, Application, PlayerPrefs, Resources and
// its assets, GUI): a 1080 × 1920 screen, keys pressed by the host, files in persistentDataPath
// and in the Resources folder beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width
        {
            get { return 1080; }
        }

        public static int height
        {
            get { return 1920; }
        }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keyDown == key;
        }
    }

    public enum SystemLanguage { ChineseSimplified, English, Unknown }

    public static class Application
    {
        // What this stand-in writes in place of a screenshot: a blank 1 × 1 PNG.
        static readonly byte[] blankImage = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=");

        // From the LANG environment variable.
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? string.Empty;
                return lang.StartsWith("zh") ? SystemLanguage.ChineseSimplified : lang.StartsWith("en") ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }

        // The PERSISTENT_DATA_PATH environment variable points it at another folder.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.Combine(AppContext.BaseDirectory, "PersistentData");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit()
        {
            foreach (MonoBehaviour behaviour in Engine.Behaviours())
            {
                Engine.Send(behaviour, "OnApplicationQuit");
            }
            Engine.quit = true;
        }

        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(Path.Combine(persistentDataPath, filename), blankImage);
        }
    }

    /// <summary>
    /// Kept in a file in persistentDataPath, one "key, tab, value" line each.
    /// </summary>
    public static class PlayerPrefs
    {
        static string file;
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values()
        {
            string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
            if (path != file)
            {
                file = path;
                values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
            }
            return values;
        }

        static void Set(string key, string value)
        {
            Values()[key] = value;
            File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value));
        }

        public static int GetInt(string key)
        {
            return Values().TryGetValue(key, out string value) ? int.Parse(value) : 0;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value.ToString());
        }

        public static string GetString(string key)
        {
            return Values().TryGetValue(key, out string value) ? value : string.Empty;
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Sprite : Object
    {
    }

    public class Font : Object
    {
    }

    /// <summary>
    /// Loads NAME.txt as a TextAsset and NAME.png as a Sprite from the Resources folder beside the
    /// program; null when there is none.
    /// </summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (systemTypeInstance != typeof(Sprite) && File.Exists(file + ".txt"))
            {
                return new TextAsset { name = path, text = File.ReadAllText(file + ".txt") };
            }
            if (systemTypeInstance != typeof(TextAsset) && File.Exists(file + ".png"))
            {
                return new Sprite { name = path };
            }
            return null;
        }
    }

    /// <summary>
    /// A button is true in the OnGUI pass after the host clicks its label.
    /// </summary>
    public static class GUI
    {
        public static bool Button(Rect position, string text)
        {
            Engine.guiLabels.Add(text);
            return Engine.guiClick == text;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    // The scripts import this namespace; nothing in it is called.
    public static class SceneManager
    {
    }
}
