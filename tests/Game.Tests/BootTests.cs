// Job 1: the boot through ApplicationContainer, on a first run and with saved progress.
using MagicAcademy.Assets.Content.Scripts.System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BootTests : EngineTest
{
	[Fact]
	public void AFirstRunOpensTheAcademyWithTheLocationPanelAndItsCounts()
	{
		Boot();

		Assert.Equal("Location_Academy", Application.loadedLevelName);
		Assert.Equal(1, ApplicationContainer.Instance.CurrentLocation);
		var panel = UI.locationPanel.GetComponent<UILocationPanelController>();
		Assert.Equal(PlayerInfoIO.coins.ToString(), panel.crystalText.text);
		Assert.Equal("5", panel.liveText.text);
		Assert.Equal("99", panel.manaText.text);
		Assert.Equal(1, PlayerPrefs.GetInt("levelPassed_0"));
	}

	[Fact]
	public void SavedProgressOpensTheSavedLocation()
	{
		Boot();
		PlayerInfoIO.level = 25;
		Restart();

		Assert.Equal("Location_Ship", Application.loadedLevelName);
		Assert.Equal(2, ApplicationContainer.Instance.CurrentLocation);
		Assert.True(UI.locationPanel.activeSelf);
	}
}
