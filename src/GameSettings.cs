/*
 * Stores game settings as a list of string key/value pairs, so every typed getter and setter goes
 * through text. Keys come from a GameSettingType name or a raw string. Set adds an entry the first
 * time a key is used, and reading a missing key gives an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class KeyPairValue_String
{
	public string key;
	public string value;

	public KeyPairValue_String(string key, string value)
	{
		this.key = key;
		this.value = value;
		// A null value is stored as an empty string.
		if (string.IsNullOrEmpty(this.value)) this.value = "";
	}
}

// 游戏的所有配置数据
[Serializable]
public class GameSettings : ILocalData
{
	public List<KeyPairValue_String> localSettings = new List<KeyPairValue_String>();
	public void OnReset()
	{
		
	}
	KeyPairValue_String GetSetting(string key)
	{
		// If a key appears more than once, the first matching entry is used; an absent key gives
		// null.
		return localSettings.FirstOrDefault(x => x.key == key);
	}

	public void Set(GameSettingType key, string value)
	{
		Set(key.ToString(), value);
	}

	public void Set(string key, string value)
	{
		var setting = GetSetting(key);
		if (setting == null)
		{
			setting = new KeyPairValue_String(key, "");
			localSettings.Add(setting);
		}
		setting.value = value ?? "";
	}



	public string Get(GameSettingType key)
	{
		return Get(key.ToString());
	}

	public string Get(string key)
	{
		var setting = GetSetting(key);
		if (setting != null) return setting.value.ToString();
		return "";
	}

	public string GetString(GameSettingType key)
	{
		return Get(key);
	}

	public void SetString(GameSettingType key, string value)
	{
		Set(key, value);
	}

	public bool GetBool(GameSettingType key, bool defulatValue)
	{
		var val = Get(key);
		// A missing or empty value returns the caller's default. Any other text except exactly
		// "TRUE", including "true", reads as false.
		if (string.IsNullOrEmpty(val)) return defulatValue;
		return val == "TRUE";
	}

	public void SetBool(GameSettingType key, bool value)
	{
		Set(key, value ? "TRUE" : "FALSE");
	}

	public bool GetFloat(GameSettingType key, out float value)
	{
		// Returns false and sets value to 0 when the text is missing or is not a number; this
		// parse and SetFloat's ToString both use the current culture.
		return float.TryParse(Get(key), out value);
	}

	public void SetFloat(GameSettingType key, float value)
	{
		Set(key, value.ToString());
	}
}
