/*
 * Stores and reads whole-number game values in PlayerPrefs by key, and a key never saved reads as
 * 0.
 */
using UnityEngine;

namespace Manager.Model
{
    public class DataManager
    {
        public static void SaveGame(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public static int GetGame(string key)
        {
            return PlayerPrefs.GetInt(key);
        }
    }
}
