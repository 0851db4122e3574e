/*
 * Level selection on a location. The location's levels are its list in SystemConfig.AllLevelConfigs,
 * one icon each among this object's children (a collider with a ClickableComponent, in level
 * order). A tap on the icon of a level the player has reached sets GameInfoKeeper from the level's
 * JSON and opens the start panel; runLevelAction then starts that level. After a first win
 * (GameInfoKeeper.RunNext) the next level is picked as soon as the location opens.
 */
using System;
using System.Collections.Generic;
using MagicAcademy.Assets.Content.Scripts.System;
using UnityEngine;

public class LocationManager : MonoBehaviour {

	/// <summary>
	/// Levels of a location; level numbers run on over all locations in map order.
	/// </summary>
	public const int LevelsPerLocation = 20;

	public static LocationManager Instance;

	public Action runLevelAction;

	/// <summary>
	/// The location this scene shows.
	/// </summary>
	public LevelName location;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		ClickableComponent[] levelIcons = GetComponentsInChildren<ClickableComponent>(true);
		for (int i = 0; i < levelIcons.Length; i++)
		{
			int levelId = (int)location * LevelsPerLocation + i + 1;
			levelIcons[i].Action = () => SelectLevel(levelId);
		}

		if (GameInfoKeeper.RunNext)
		{
			GameInfoKeeper.RunNext = false;
			SelectLevel(GameInfoKeeper.LevelId + 1);
		}
	}

	/// <summary>
	/// Picks a level of this location by its number over all locations. A level is reached when the
	/// one before it is passed (level 0 is marked passed on the first run); other levels, and taps
	/// while a popup is open, are refused.
	/// </summary>
	public void SelectLevel(int levelId)
	{
		UIController uiController = ApplicationContainer.Instance.UIController;
		List<string> levels = ApplicationContainer.Instance.SystemConfig.AllLevelConfigs[location];
		int index = levelId - 1 - (int)location * LevelsPerLocation;
		if (uiController.OpenUI != UIPopupTypes.Default || index < 0 || index >= levels.Count || !PlayerInfoIO.IsLevelPassed(levelId - 1))
		{
			Debug.Log(string.Format("[{0}][SelectLevel]Level {1} is not available", GetType().Name, levelId));
			return;
		}

		GameInfoKeeper.LevelId = levelId;
		GameInfoKeeper.MapInput = levels[index];
		GameInfoKeeper.currentlevelInfo = FieldManager.InitGameRulesPerLevel(levels[index]);
		GameInfoKeeper.LocationName = location.ToString();
		GameInfoKeeper.MapName = (index + 1).ToString();
		GameInfoKeeper.lastLocationName = location.ToString();
		GameInfoKeeper.LocationIndex = (int)location + 1;
		GameInfoKeeper.IsLastLevelOnLocation = index == levels.Count - 1;
		GameInfoKeeper.RunTutorial = !PlayerInfoIO.IsLevelPassed(levelId);

		uiController.ShowPopUp(UIPopupTypes.StartLevel);
		runLevelAction = uiController.startLevelPanel.GetComponent<UILevelStartPanelController>().StartLevel;
	}
}
