// Job 2: the location arrows and the map panel move between the locations the saved progress has
// reached and refuse the others; and every UI panel that UIController builds opens in a level.
using System;
using System.IO;
using MagicAcademy.Assets.Content.Scripts.System;
using UnityEngine;
using Xunit;

public class LocationTests : EngineTest
{
	// Runs frames until the scene is loaded and its location panel shows again.
	static void Arrive(string scene)
	{
		// At most 500 single frames; the asserts after the loop then show which condition, scene
		// name or active panel, never came true.
		for (int i = 0; i < 500 && !(Application.loadedLevelName == scene && UI.locationPanel.activeSelf); i++) Player.Run(1);
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.True(UI.locationPanel.activeSelf);
	}

	static bool Shown(string arrow)
	{
		// Find gives null for an unknown child, so a renamed arrow makes this throw instead of
		// reading as hidden.
		return UI.locationPanel.transform.Find(arrow).gameObject.activeSelf;
	}

	[Fact]
	public void ArrowsAndMapMoveBetweenReachedLocationsAndRefuseTheOthers()
	{
		// Levels 0 to 25 are marked passed and the level set to 25, so the saved progress reaches
		// Location_Ship, where boot is expected to land with no right arrow.
		for (int i = 0; i <= 25; i++) PlayerInfoIO.SetPassedLevel(i, 2);
		PlayerInfoIO.level = 25;
		Boot();
		Arrive("Location_Ship");
		Assert.True(Shown("LeftArrow"));
		Assert.False(Shown("RightArrow"));

		Click(UI.locationPanel, "LeftArrow");
		Arrive("Location_Academy");
		Assert.Equal(1, ApplicationContainer.Instance.CurrentLocation);
		Assert.False(Shown("LeftArrow"));
		Assert.True(Shown("RightArrow"));

		Click(UI.locationPanel, "MapButton");
		Assert.Equal(UIPopupTypes.Map, UI.OpenUI);
		var map = UI.mapPanel.GetComponent<UIMapPanelController>();
		// The map has eight entries and only the first two are reached by this progress.
		Assert.Equal(new[] { true, true, false, false, false, false, false, false }, map.activeObjects);
		// An unreached entry's text is drawn at half alpha.
		Assert.Equal(0.5f, map.mapObjects[2].text.color.a);

		Click(UI.mapPanel, "Location3");
		// Location3 is not reached, so after 100 frames the scene and the open map must be
		// unchanged.
		Player.Run(100);
		Assert.Equal("Location_Academy", Application.loadedLevelName);
		Assert.Equal(UIPopupTypes.Map, UI.OpenUI);

		Click(UI.mapPanel, "Location2");
		Arrive("Location_Ship");
		Assert.Equal(2, ApplicationContainer.Instance.CurrentLocation);
		Assert.False(UI.mapPanel.activeSelf);
	}

	[Fact]
	public void EveryPanelOpensInALevelWithoutAnError()
	{
		Boot();
		PlayerInfoIO.SetPassedLevel(5, 3);
		LocationManager.Instance.SelectLevel(6);
		Click(UI.startLevelPanel, "Play");
		for (int i = 0; i < 500 && (UI.levelPanel == null || !UI.levelPanel.activeSelf); i++) Player.Run(1);
		Player.RunSeconds(3);

		var log = new StringWriter();
		var console = Console.Out;
		// Console output goes into a StringWriter so errors logged while the panels open can be
		// searched afterwards; the finally puts the old writer back even when an assert throws.
		Console.SetOut(log);
		try
		{
			foreach (UIPopupTypes type in Enum.GetValues(typeof(UIPopupTypes)))
			{
				// Default stands for no popup, so it is not shown.
				if (type == UIPopupTypes.Default) continue;
				UI.ShowPopUp(type);
				Player.Run(2);
				// Location and Level leave OpenUI at Default; each other type must become the open
				// popup.
				Assert.Equal(type == UIPopupTypes.Location || type == UIPopupTypes.Level ? UIPopupTypes.Default : type, UI.OpenUI);
				UI.HideAllPopUp();
			}
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Equal("GameScene", Application.loadedLevelName);
		Assert.DoesNotContain("Exception", log.ToString());
		Assert.DoesNotContain("Error", log.ToString());
	}
}
