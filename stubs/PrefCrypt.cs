// Stand-in for the encrypted-prefs plug-in: it returns the PlayerPrefs value kept under the key,
// "" when there is none. No cipher is written here.
using UnityEngine;

namespace Security
{
    public static class PrefCrypt
    {
        public static string GetString(string key) => PlayerPrefs.GetString(key, "");
    }
}
