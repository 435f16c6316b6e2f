// Stand-in for the phone that a Unity player runs on: Time, Input, Application, PlayerPrefs, Debug,
// Unity's Android bridge (AndroidJavaClass/AndroidJavaObject) and the inspector's attributes.
// The host sets the input and steps time; prefs live in a file under persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Class)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    public static class Time {
        public static float time, deltaTime, timeScale = 1;
    }

    public enum KeyCode { Escape = 27 }

    public static class Input {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        /// <summary>Set by the host: the pointer in screen pixels, and whether button 0 is held.</summary>
        public static Vector3 mousePosition;
        public static bool mouseHeld;

        /// <summary>Set by the host: the key goes down for this frame.</summary>
        public static void PressKey(KeyCode key) { pressed.Add(key); }

        internal static void Clear() { pressed.Clear(); }

        /// <summary>
        /// Stays true until Clear, while Unity resets it after each frame.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }

        /// <summary>
        /// Any button other than 0 gives false here; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
    }

    public enum SystemLanguage { Chinese, English, ChineseSimplified, ChineseTraditional, Unknown }

    public static class Application {
        /// <summary>
        /// Always false here; Unity gives true while running in the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }

        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DrawACircle");

        /// <summary>Stand-in only: set by Quit, for the host to stop.</summary>
        public static bool quitRequested;

        /// <summary>
        /// Read from the host's UI culture: "zh-TW" gives ChineseTraditional, "fr-FR" Unknown;
        /// Unity reads the device language and has members for many more.
        /// </summary>
        public static SystemLanguage systemLanguage {
            get {
                string culture = CultureInfo.CurrentUICulture.Name;
                if (culture.StartsWith("zh")) {
                    return culture.Contains("Hant") || culture.EndsWith("TW") || culture.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                }
                return culture.StartsWith("en") ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }

        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

        /// <summary>
        /// Only sets the flag; Unity's Quit shuts the player down.
        /// </summary>
        public static void Quit() { quitRequested = true; }
    }

    public static class PlayerPrefs {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Values {
            get {
                if (values == null || loadedFrom != FilePath) {
                    loadedFrom = FilePath;
                    values = File.Exists(FilePath)
                        ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        /// <summary>Stand-in only: the next read comes from the file again, as after a relaunch.</summary>
        internal static void Forget() { values = null; }

        public static int GetInt(string key, int defaultValue = 0) {
            return Values.TryGetValue(key, out string v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0) {
            return Values.TryGetValue(key, out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }

        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }

        /// <summary>
        /// Writes the whole file on every Set, where Unity keeps changes in memory until Save or
        /// quit.
        /// </summary>
        static void Set(string key, string value) {
            Values[key] = value;
            Save();
        }

        public static void Save() {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public static class Debug {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    /// <summary>A Java object on the phone: it remembers what is put into it; startActivity logs the intent.</summary>
    public class AndroidJavaObject {
        readonly string className;
        readonly List<string> content = new List<string>();

        public AndroidJavaObject(string className, params object[] args) {
            this.className = className;
            content.AddRange(args.Select(a => a.ToString()));
        }

        /// <summary>
        /// Records the call and returns this object cast to T, not a result from Java as Unity's
        /// bridge does.
        /// </summary>
        public T Call<T>(string methodName, params object[] args) {
            content.Add(methodName + " " + string.Join(" = ", args));
            return (T)(object)this;
        }

        public void Call(string methodName, params object[] args) {
            if (methodName == "startActivity") Debug.Log("startActivity " + args[0]);
            else Call<AndroidJavaObject>(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args) {
            return (T)(object)new AndroidJavaObject(className + "." + methodName, args);
        }

        public T GetStatic<T>(string fieldName) {
            return (T)(typeof(T) == typeof(string) ? fieldName : (object)new AndroidJavaObject(className + "." + fieldName));
        }

        public override string ToString() { return className + " { " + string.Join("; ", content) + " }"; }
    }

    public class AndroidJavaClass : AndroidJavaObject {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
