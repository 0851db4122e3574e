/*
 * Saves the level editor's maps: each one as <persistentDataPath>/<location>/<map>.json.
 */
using System.IO;
using UnityEngine;

public static class ConstructorIO
{
	public static void SaveMapData(string json, string location, string map)
	{
		string locationFolder = Path.Combine(Application.persistentDataPath, location);
		Directory.CreateDirectory(locationFolder);
		File.WriteAllText(Path.Combine(locationFolder, map + ".json"), json);
	}
}
