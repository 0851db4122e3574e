/*
 * Loads the level configs into SystemConfig.AllLevelConfigs: for each LevelName, the level JSON
 * texts of Resources "Levels/<LevelName>/1", "Levels/<LevelName>/2", ... in that order, or the ones the level
 * editor saved in their place.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections.Generic;

namespace MagicAcademy.Assets.Content.Scripts.System
{
	public class FileManager : MonoBehaviour
	{
		private const string LEVEL_CONFIG_PATH = "Levels/{0}/{1}";

		/// <summary>
		/// Levels are numbered from 1 within a location, so list index i holds level i + 1. The
		/// first missing number ends the location's list; a location without levels gets an empty
		/// list.
		/// </summary>
		public void LoadLevelsConfig()
		{
			Dictionary<LevelName, List<string>> allLevelConfigs = ApplicationContainer.Instance.SystemConfig.AllLevelConfigs;
			foreach (LevelName levelName in Enum.GetValues(typeof(LevelName)))
			{
				List<string> levelConfigs = new List<string>();
				TextAsset levelConfig = Resources.Load<TextAsset>(string.Format(LEVEL_CONFIG_PATH, levelName, 1));
				while (levelConfig != null)
				{
					// A level saved by the level editor (ConstructorIO) replaces the shipped one.
					string savedLevel = Path.Combine(Application.persistentDataPath, levelName.ToString(), levelConfigs.Count + 1 + ".json");
					levelConfigs.Add(File.Exists(savedLevel) ? File.ReadAllText(savedLevel) : levelConfig.text);
					levelConfig = Resources.Load<TextAsset>(string.Format(LEVEL_CONFIG_PATH, levelName, levelConfigs.Count + 1));
				}
				allLevelConfigs[levelName] = levelConfigs;
			}
		}
	}
}
