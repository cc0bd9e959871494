using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Reads the files under Resources: json tables, text lines and prefabs.
/// </summary>
public static class ResourceLoad
{
	/// <summary>
	/// Resources/name.json as nested dictionaries: objects become Dictionary&lt;string, object&gt;,
	/// arrays List&lt;object&gt;, strings string, whole numbers long, other numbers double,
	/// true/false bool. Null when the file is missing.
	/// </summary>
	public static Dictionary<string, object> Json(string name)
	{
		TextAsset asset = Resources.Load<TextAsset>(name);
		if (asset == null)
		{
			return null;
		}
		using (JsonDocument document = JsonDocument.Parse(asset.text))
		{
			return toObject(document.RootElement) as Dictionary<string, object>;
		}
	}

	private static object toObject(JsonElement element)
	{
		switch (element.ValueKind)
		{
		case JsonValueKind.Object:
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			foreach (JsonProperty property in element.EnumerateObject())
			{
				dictionary[property.Name] = toObject(property.Value);
			}
			return dictionary;
		case JsonValueKind.Array:
			List<object> list = new List<object>();
			foreach (JsonElement item in element.EnumerateArray())
			{
				list.Add(toObject(item));
			}
			return list;
		case JsonValueKind.String:
			return element.GetString();
		case JsonValueKind.Number:
			long number;
			if (element.TryGetInt64(out number))
			{
				return number;
			}
			return element.GetDouble();
		case JsonValueKind.True:
			return true;
		case JsonValueKind.False:
			return false;
		}
		return null;
	}

	/// <summary>
	/// The lines of Resources/name.txt; null when the file is missing.
	/// </summary>
	public static string[] Textlines(string name)
	{
		TextAsset asset = Resources.Load<TextAsset>(name);
		if (asset == null)
		{
			return null;
		}
		return asset.text.Replace("\r\n", "\n").Split('\n');
	}

	/// <summary>
	/// A battle camera (Resources/Camera/name), instantiated: the prefab carries its Camera and
	/// BattleCamera.
	/// </summary>
	public static GameObject Camera(string name)
	{
		BattleCamera prefab = Resources.Load<BattleCamera>("Camera/" + name);
		return prefab == null ? null : Object.Instantiate(prefab.gameObject);
	}

	public static GameObject Particle(string name)
	{
		return instantiate("Particle/" + name);
	}

	private static GameObject instantiate(string path)
	{
		GameObject prefab = Resources.Load<GameObject>(path);
		return prefab == null ? null : Object.Instantiate(prefab);
	}
}
