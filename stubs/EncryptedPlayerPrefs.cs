/*
 * Stand-in for the EncryptedPlayerPrefs plug-in: the same keys through PlayerPrefs, the values
 * stored as given.
 */
using UnityEngine;

public static class EncryptedPlayerPrefs {
	public static bool HasKey(string key) {
		return PlayerPrefs.HasKey(key);
	}

	public static int GetInt(string key) {
		return PlayerPrefs.GetInt(key);
	}

	public static void SetInt(string key, int value) {
		PlayerPrefs.SetInt(key, value);
	}

	public static string GetString(string key) {
		return PlayerPrefs.GetString(key);
	}

	public static void SetString(string key, string value) {
		PlayerPrefs.SetString(key, value);
	}
}
