using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The game's persistent store over PlayerPrefs. It keeps the list of its own keys (PlayerPrefs
/// cannot list them), so GetData can gather the progress table that Client uploads: "lvl<N>" =
/// "status,score" for each level and "bost<i>" = count for each boost, as Client.LoadData reads it
/// back.
/// </summary>
public static class PlayerPrefsX
{
	const string keysKey = "PlayerPrefsX_keys";
	static HashSet<string> keys;

	public static void Init()
	{
		keys = new HashSet<string>();
		foreach (string key in PlayerPrefs.GetString(keysKey, "").Split('\n'))
			if (key.Length > 0) keys.Add(key);
	}

	static void Remember(string key)
	{
		if (keys == null) Init();
		if (keys.Add(key)) PlayerPrefs.SetString(keysKey, string.Join("\n", new List<string>(keys).ToArray()));
	}

	/// <summary>
	/// The progress to upload; null when no level or boost has been stored yet.
	/// </summary>
	public static Hashtable GetData()
	{
		if (keys == null) Init();
		Hashtable data = new Hashtable();
		foreach (string key in keys)
		{
			int num;
			if (key.StartsWith("level") && int.TryParse(key.Substring(5), out num))
				data["lvl" + num] = GetInt(key, -1) + "," + GetInt("score" + num, 0);
			else if (key.StartsWith("countBosts") && int.TryParse(key.Substring(10), out num))
				data["bost" + num] = GetInt(key, 0).ToString();
		}
		return data.Count > 0 ? data : null;
	}

	public static int GetInt(string key, int defaultValue) { return PlayerPrefs.GetInt(key, defaultValue); }
	public static void SetInt(string key, int value) { Remember(key); PlayerPrefs.SetInt(key, value); }
	public static string GetString(string key) { return PlayerPrefs.GetString(key, string.Empty); }
	public static string GetString(string key, string defaultValue) { return PlayerPrefs.GetString(key, defaultValue); }
	public static void SetString(string key, string value) { Remember(key); PlayerPrefs.SetString(key, value); }
	public static float GetFloat(string key, float defaultValue) { return PlayerPrefs.GetFloat(key, defaultValue); }
	public static void SetFloat(string key, float value) { Remember(key); PlayerPrefs.SetFloat(key, value); }
	public static bool GetBool(string key, bool defaultValue) { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1; }
	public static void SetBool(string key, bool value) { Remember(key); PlayerPrefs.SetInt(key, value ? 1 : 0); }
	public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }

	public static void DeleteAll()
	{
		PlayerPrefs.DeleteAll();
		keys = new HashSet<string>();
	}

	public static void Save()
	{
		PlayerPrefs.Save();
	}
}
