// Stand-in for Anti-Cheat Toolkit's CodeStage.AntiCheat.ObscuredTypes: the values are kept plain
// (no memory obscuring) and ObscuredPrefs keeps them in PlayerPrefs.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes {

    public struct ObscuredInt {
        readonly int value;

        ObscuredInt(int value) { this.value = value; }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt value) { return value.value; }
    }

    public struct ObscuredFloat {
        readonly float value;

        ObscuredFloat(float value) { this.value = value; }

        public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
        public static implicit operator float(ObscuredFloat value) { return value.value; }
        public static ObscuredFloat operator ++(ObscuredFloat a) { return a.value + 1; }
    }

    public struct ObscuredBool {
        readonly bool value;

        ObscuredBool(bool value) { this.value = value; }

        public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
        public static implicit operator bool(ObscuredBool value) { return value.value; }
    }

    /// <summary>
    /// The real ObscuredPrefs encrypts keys and values before they reach PlayerPrefs; here both are
    /// stored readable under the given key.
    /// </summary>
    public static class ObscuredPrefs {
        public static int GetInt(string key, int defaultValue) { return PlayerPrefs.GetInt(key, defaultValue); }
        public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
        public static float GetFloat(string key, float defaultValue) { return PlayerPrefs.GetFloat(key, defaultValue); }
        public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }
        public static bool GetBool(string key, bool defaultValue) { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1; }
        public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
        public static void Save() { PlayerPrefs.Save(); }
    }
}
