// Stand-in for the PlayerPrefsX plug-in: arrays kept in PlayerPrefs, here as JSON text, so strings
// holding any character come back unchanged. A missing key reads as an empty array.
using UnityEngine;
using System.Text.Json;

public static class PlayerPrefsX {

	public static string[] GetStringArray (string key) {
		return PlayerPrefs.HasKey(key) ? JsonSerializer.Deserialize<string[]>(PlayerPrefs.GetString(key)) : new string[0];
	}

	public static bool SetStringArray (string key, string[] values) {
		PlayerPrefs.SetString(key, JsonSerializer.Serialize(values));
		return true;
	}

	public static int[] GetIntArray (string key) {
		return PlayerPrefs.HasKey(key) ? JsonSerializer.Deserialize<int[]>(PlayerPrefs.GetString(key)) : new int[0];
	}

	public static bool SetIntArray (string key, int[] values) {
		PlayerPrefs.SetString(key, JsonSerializer.Serialize(values));
		return true;
	}
}
