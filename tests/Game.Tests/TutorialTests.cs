// Job 12: the scripted tutorial of an Academy level, stage by stage, from the level's start.
using MagicAcademy.Assets.Content.Scripts.System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests : EngineTest
{
	static string Text() { return UI.tutorialPanel.transform.Find("Text").GetComponent<Text>().text; }

	static System.Collections.Generic.List<string> Lines(int level)
	{
		return level == 1 ? LanguageManager.clientLanguage.TutorialOneDescriptionsList : LanguageManager.clientLanguage.TutorialElevenDescriptionsList;
	}

	static Symbol Gem(int x, int y) { return GameManager.Instance.fieldManager._gameField.fieldMatrix[x][y]; }

	// Taps the gem at (x2, y2), then the one at (x, y) that moves there, and waits for the board to settle.
	static void Swap(int x, int y, int x2, int y2)
	{
		Tap(Gem(x2, y2).gameObject);
		Tap(Gem(x, y).gameObject);
		Player.RunSeconds(1.5f);
		for (int i = 0; i < 1000 && GameManager.Instance.locked; i++) Player.Run(1);
		Player.RunSeconds(1f);
	}

	// Runs frames until the level's tutorial shows its first stage.
	static void UntilTutorial()
	{
		for (int i = 0; i < 1000 && (TutorialManager.Instance == null || !TutorialManager.Instance.isRunningTutorialScenario); i++) Player.Run(1);
		Player.RunSeconds(1);
	}

	// Levels before n are passed; level n of the Academy is picked on the location and played.
	void StartLevel(int n)
	{
		Boot();
		for (int i = 0; i < n; i++) PlayerInfoIO.SetPassedLevel(i, 3);
		PlayerInfoIO.level = n - 1;
		Tap(Player.Find("LevelIcon" + n));
		Click(UI.startLevelPanel, "Play");
		UntilTutorial();
	}

	[Fact]
	public void LevelOnesTutorialIsPlayedStageByStageAndTheLevelGoesOn()
	{
		StartLevel(1);
		Assert.Equal(UIPopupTypes.Tutorial, UI.OpenUI);
		Assert.Equal(Lines(1)[0], Text());
		Assert.Equal(4, TutorialManager.Instance.GetComponent<SpriteMask>().maskedObjects.Count);

		Swap(3, 3, 2, 3);
		Assert.Equal(Lines(1)[1], Text());
		Assert.Equal(19, GameManager.Instance.steps);
		Assert.Equal("3", UI.levelPanel.transform.Find("Targets/Target0/Current").GetComponent<Text>().text);

		Swap(3, 5, 4, 5);
		Assert.Equal(Lines(1)[2], Text());
		Assert.True(UI.tutorialPanel.transform.Find("Arrow").gameObject.activeSelf);

		Click(UI.tutorialPanel, "Skip");
		Assert.False(TutorialManager.Instance.isRunningTutorialScenario);
		Assert.False(UI.tutorialPanel.activeSelf);
		Assert.Equal(UIPopupTypes.Default, UI.OpenUI);
		// Free play: a gem the lesson never pointed at moves and matches.
		Swap(6, 3, 5, 3);
		Assert.Equal(17, GameManager.Instance.steps);
	}

	[Fact]
	public void DuringAStageOnlyItsGemMovesAndOnlyTheWayItShows()
	{
		StartLevel(1);
		Symbol pointed = Gem(3, 3);
		// Down would line up three reds in free play, and (3, 5) is the next stage's gem.
		Swap(3, 3, 3, 4);
		Swap(3, 5, 4, 5);

		Assert.Same(pointed, Gem(3, 3));
		Assert.Equal(Symbol.RedID, Gem(3, 5).id);
		Assert.Equal(20, GameManager.Instance.steps);
		Assert.Equal(Lines(1)[0], Text());
	}

	[Fact]
	public void SkipStopsTheTutorialAndARestartRunsItAgain()
	{
		StartLevel(11);
		Swap(5, 4, 5, 3);
		// The last stage waits for Skip: its gems are shown, none moves.
		Assert.Equal(Lines(11)[1], Text());
		Swap(1, 2, 1, 3);
		Assert.Equal(24, GameManager.Instance.steps);

		Click(UI.tutorialPanel, "Skip");
		Swap(1, 2, 1, 3);
		Assert.Equal(23, GameManager.Instance.steps);
		Assert.Equal(UIPopupTypes.Default, UI.OpenUI);

		Click(UI.levelPanel, "Pause");
		Click(UI.optionsPanel, "RestartButton");
		UntilTutorial();
		Assert.Equal(Lines(11)[0], Text());
		Swap(5, 4, 5, 3);
		Assert.Equal(Lines(11)[1], Text());
	}
}
