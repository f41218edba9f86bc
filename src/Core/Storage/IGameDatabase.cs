/*
 * Key-value storage for strings, ints and bools, with a key test; PlayerPrefsGameDatabase
 * implements it over PlayerPrefs.
 */
namespace Assets.Classes.Core.Storage
{
    public interface IGameDatabase
    {
        bool ContainsKey(string key);
        string GetString(string key);
        void SetString(string key, string value);
        int GetInt(string key);
        void SetInt(string key, int value);
        bool GetBool(string key);
        void SetBool(string key, bool value);
    }
}
