// Stand-in for CodeStage Anti-Cheat Toolkit's ObscuredPrefs: stores through PlayerPrefs, plainly
// (GetString answers "" and GetInt 0 for a missing key).
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        public static bool HasKey(string key) => PlayerPrefs.HasKey(key);
        public static int GetInt(string key) => PlayerPrefs.GetInt(key, 0);
        public static void SetInt(string key, int value) => PlayerPrefs.SetInt(key, value);
        public static string GetString(string key) => PlayerPrefs.GetString(key, "");
        public static void SetString(string key, string value) => PlayerPrefs.SetString(key, value);
    }
}
