using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// The save store kept across scenes: string values readable as soon as they are set, written to
/// lasting storage (the engine's PlayerPrefs, one entry) by Save and read back when it wakes.
/// </summary>
public class DataManager : MonoBehaviour
{
	public static DataManager Instance;

	public int selectedUserID;

	const string storageKey = "DataManager";
	Dictionary<string, string> values = new Dictionary<string, string>();
	bool busy;

	void Awake()
	{
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
		Load();
	}

	public bool Load()
	{
		busy = true;
		try
		{
			values = Stored();
		}
		catch (JsonException)
		{
			return false;
		}
		finally
		{
			busy = false;
		}
		ApplyLoadedValues();
		return true;
	}

	/// <summary>
	/// Hands the loaded settings to the code that applies them; also run after each scene load,
	/// since the volume rows live in the menu scene.
	/// </summary>
	void ApplyLoadedValues()
	{
		foreach (VolumeAdjuster adjuster in Resources.FindObjectsOfTypeAll<VolumeAdjuster>())
			adjuster.RefreshVolumes();
		TitleSafeAdjuster.receivedNewValue = true;
		TitleSafeAdjust.receivedNewValue = true;
		if (HasKey("LocalizationLanguage"))
			LocalizationManager.language = values["LocalizationLanguage"];
	}

	void OnLevelWasLoaded(int level)
	{
		ApplyLoadedValues();
	}

	public bool Idle()
	{
		return !busy;
	}

	public string GetString(string key, string defaultValue)
	{
		string value;
		return values.TryGetValue(key, out value) ? value : defaultValue;
	}

	public void SetString(string key, string value)
	{
		values[key] = value;
	}

	public bool HasKey(string key)
	{
		return values.ContainsKey(key);
	}

	public void DeleteKey(string key)
	{
		values.Remove(key);
	}

	public void Save()
	{
		Write(new Dictionary<string, string>(values));
	}

	/// <summary>
	/// Writes only the given keys; a listed key no longer held is removed from storage.
	/// </summary>
	public void Save(List<string> keys)
	{
		Dictionary<string, string> stored = Stored();
		foreach (string key in keys)
		{
			if (values.ContainsKey(key))
				stored[key] = values[key];
			else
				stored.Remove(key);
		}
		Write(stored);
	}

	Dictionary<string, string> Stored()
	{
		string saved = PlayerPrefs.GetString(storageKey, string.Empty);
		return saved == string.Empty ? new Dictionary<string, string>() : JsonConvert.DeserializeObject<Dictionary<string, string>>(saved);
	}

	void Write(Dictionary<string, string> data)
	{
		// Nothing is written while the player chose to play without saving.
		if (ProfileManager.playingWithoutSaving)
			return;
		busy = true;
		PlayerPrefs.SetString(storageKey, JsonConvert.SerializeObject(data));
		PlayerPrefs.Save();
		busy = false;
		if (ProfileManager.Instance != null && ProfileManager.Instance.saveBlade != null)
			ProfileManager.Instance.saveBlade.SetVisible(false);
	}
}
