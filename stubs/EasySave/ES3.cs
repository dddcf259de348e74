// Stand-in for Easy Save 3: keys and values kept as JSON in one file under
// Application.persistentDataPath, so a later run reads what an earlier one saved.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class ES3
{
	static string FilePath { get { return Path.Combine(Application.persistentDataPath, "SaveFile.es3"); } }

	static Dictionary<string, JsonElement> Keys()
	{
		return File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
	}

	public static void Save<T>(string key, T value)
	{
		var keys = Keys();
		keys[key] = JsonSerializer.SerializeToElement(value);
		File.WriteAllText(FilePath, JsonSerializer.Serialize(keys));
	}

	public static T Load<T>(string key, T defaultValue)
	{
		return Keys().TryGetValue(key, out var v) ? v.Deserialize<T>() : defaultValue;
	}

	public static bool KeyExists(string key) { return Keys().ContainsKey(key); }
}
