/*
 * Saves the level editor's maps: each one as <persistentDataPath>/<location>/<map>.json, which FileManager
 * reads in place of the shipped level <map> of that location. The level configs are read again at once,
 * so the running game plays the saved map.
 */
using System.IO;
using MagicAcademy.Assets.Content.Scripts.System;
using UnityEngine;

public static class ConstructorIO
{
	public static void SaveMapData(string json, string location, string map)
	{
		string locationFolder = Path.Combine(Application.persistentDataPath, location);
		Directory.CreateDirectory(locationFolder);
		File.WriteAllText(Path.Combine(locationFolder, map + ".json"), json);

		FileManager fileManager = new GameObject().AddComponent<FileManager>();
		fileManager.LoadLevelsConfig();
		Object.Destroy(fileManager.gameObject);
	}
}
