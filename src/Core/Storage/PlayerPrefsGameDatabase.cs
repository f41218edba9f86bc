/*
 * Implements IGameDatabase by passing each call straight to Unity's PlayerPrefs.
 */
using UnityEngine;

namespace Assets.Classes.Core.Storage
{
    /// <summary>
    /// Keys go to PlayerPrefs unchanged, so PlayerPrefs.DeleteKey removes them. A bool is kept as
    /// the int 1 or 0.
    /// </summary>
    public class PlayerPrefsGameDatabase : IGameDatabase
    {
        public bool ContainsKey(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

        public string GetString(string key)
        {
            return PlayerPrefs.GetString(key);
        }

        public void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        public int GetInt(string key)
        {
            // A missing key reads as 0, the PlayerPrefs default.
            return PlayerPrefs.GetInt(key);
        }

        public void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public bool GetBool(string key)
        {
            // Any non-zero int counts as true, so a value stored by SetInt(key, 5) reads true, and
            // a missing key reads false through GetInt's 0.
            return PlayerPrefs.GetInt(key) != 0;
        }

        public void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }
    }
}
