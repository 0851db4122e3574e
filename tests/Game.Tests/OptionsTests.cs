// Job 10: the settings and pause panel, the language picker, the how-to-play and spellbook pages, the Escape key.
using MagicAcademy.Assets.Content.Scripts.System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OptionsTests : EngineTest
{
	// A drag of the mouse from one x to another across the middle of the screen.
	static void Swipe(float fromX, float toX)
	{
		// The press is at fromX and the release at toX, one frame apart; a drag from 600 to 100
		// turns a page forward and one from 100 to 600 turns it back.
		Player.MoveMouse(new Vector2(fromX, 640));
		Player.Press(KeyCode.Mouse0);
		Player.Run(1);
		Player.MoveMouse(new Vector2(toX, 660));
		Player.Release(KeyCode.Mouse0);
		Player.Run(1);
	}

	static void Key(KeyCode key)
	{
		// The press and the release fall on separate frames, so the key is seen going down once
		// and coming up once.
		Player.Press(key);
		Player.Run(1);
		Player.Release(key);
		Player.Run(1);
	}

	[Fact]
	public void SettingsKeepSoundMusicAndLanguageAndTheGuidesPageByButtonAndSwipe()
	{
		Boot();
		Click(UI.locationPanel, "SettingsButton");
		// Pressing SoundOn and MusicOn switches each off; later the Off buttons show and the prefs
		// hold "False" for sound.
		Click(UI.optionsPanel, "SoundOn");
		Click(UI.optionsPanel, "MusicOn");
		Click(UI.optionsPanel, "LanguagesButton");
		Click(UI.ChangeLanguagePanel, "RussianButton");
		Assert.Equal("Русский", Text(UI.ChangeLanguagePanel, "RussianButton/Text"));
		// Picking Russian relabels the location panel's button at once, not only the picker.
		Assert.Equal("Настройки", Text(UI.locationPanel, "SettingsButton/Text"));
		Click(UI.closePanel, "");
		Assert.Equal("Настройки", Text(UI.optionsPanel, "Title"));

		Click(UI.optionsPanel, "HowToPlayButton");
		Assert.Equal("Как играть", Text(UI.howToPlayPanel, "Title"));
		Swipe(600, 100);
		// One forward swipe reaches page 2, and the description is the list's entry at index 1.
		Assert.Equal("2", Text(UI.howToPlayPanel, "Page"));
		Assert.Equal(LanguageManager.clientLanguage.HowToPlayDescriptionsList[1], Text(UI.howToPlayPanel, "Description"));
		Click(UI.howToPlayPanel, "Next");
		Swipe(100, 600);
		// Next goes to page 3 and the backward swipe returns to 2, so button and swipe each move
		// one page.
		Assert.Equal("2", Text(UI.howToPlayPanel, "Page"));
		Click(UI.closePanel, "");

		// The sounds and language chosen before the restart must still hold after it.
		Restart();
		var sounds = SoundManager.Instance;
		// The button sound is stopped first, so with sound off its isPlaying staying false shows
		// the click played nothing.
		sounds.buttonSoundEvent.Stop();
		Click(UI.locationPanel, "SpellBookButton");
		Assert.False(sounds.buttonSoundEvent.isPlaying);
		Assert.False(sounds.lobbySoundTrack.isPlaying);
		Assert.Equal("Книга заклинаний", Text(UI.spellbookPanel, "Title"));
		Click(UI.spellbookPanel, "Pages/Page3");
		Swipe(600, 100);
		// Page3 starts at boost 6 and a forward swipe shows page 4 starting at boost 9, so each
		// page holds three spells; Prev then goes back to index 6.
		Assert.Equal(LanguageManager.clientLanguage.boostNameList[9], Text(UI.spellbookPanel, "Spell0/Name"));
		Assert.Equal("20", Text(UI.spellbookPanel, "Spell0/Cost"));
		Click(UI.spellbookPanel, "Prev");
		Assert.Equal(LanguageManager.clientLanguage.boostNameList[6], Text(UI.spellbookPanel, "Spell0/Name"));
		Click(UI.closePanel, "");

		Click(UI.locationPanel, "SettingsButton");
		Assert.True(UI.optionsPanel.transform.Find("SoundOff").gameObject.activeSelf);
		Assert.True(UI.optionsPanel.transform.Find("MusicOff").gameObject.activeSelf);
		// MusicOff turns music back on and starts the lobby track, and both flags are stored as
		// the strings "True" and "False".
		Click(UI.optionsPanel, "MusicOff");
		Assert.True(sounds.lobbySoundTrack.isPlaying);
		Assert.Equal("True", PlayerPrefs.GetString("musicEnabled"));
		Assert.Equal("False", PlayerPrefs.GetString("soundEnabled"));
	}

	// Picks level 10 (no tutorial) on the location, as a player who passed level 9, and plays it.
	static void StartLevel()
	{
		// The pass of level 9 is written straight to its prefs key so that level 10 can be
		// selected.
		PlayerPrefs.SetInt("levelPassed_9", 1);
		LocationManager.Instance.SelectLevel(10);
		Click(UI.startLevelPanel, "Play");
		Player.RunSeconds(3);
	}

	[Fact]
	public void EscapePausesALevelThatRestartsForALifeAndExitsToTheLocation()
	{
		Boot();
		StartLevel();
		Assert.Equal(4, PlayerInfoIO.lives);
		var music = SoundManager.Instance.gamefieldSoundTrack;
		Assert.True(music.isPlaying);

		Key(KeyCode.Escape);
		Assert.Equal(UIPopupTypes.Pause, UI.OpenUI);
		// Inside a level the options panel is titled Pause and hides the language button.
		Assert.Equal("Pause", Text(UI.optionsPanel, "Title"));
		Assert.False(UI.optionsPanel.transform.Find("LanguagesButton").gameObject.activeSelf);
		// Pausing mutes the level music by setting its volume to 0.
		Assert.Equal(0f, music.volume);
		Click(UI.optionsPanel, "RestartButton");
		Player.RunSeconds(3);
		Assert.Equal("GameScene", Application.loadedLevelName);
		// The restart costs one life, 4 to 3, and puts the music volume back to 1.
		Assert.Equal(3, PlayerInfoIO.lives);
		Assert.Equal(1f, music.volume);
		Assert.True(UI.levelPanel.activeSelf);

		Key(KeyCode.Escape);
		Click(UI.optionsPanel, "MusicOn");
		// Music switched off in the pause stops the gamefield track, not just its volume.
		Assert.False(music.isPlaying);
		Click(UI.optionsPanel, "ExitButton");
		Player.RunSeconds(3);
		Assert.Equal("Location_Academy", Application.loadedLevelName);
		Assert.True(UI.locationPanel.activeSelf);
		// Escape on the location with no panel open is what asks the application to quit.
		Assert.False(Player.QuitRequested);
		Key(KeyCode.Escape);
		Assert.True(Player.QuitRequested);
	}

	[Fact]
	public void RestartWithoutLivesOpensTheNoLivesPanelAndItsCloseLeavesTheLevel()
	{
		Boot();
		StartLevel();
		// Lives are emptied after the level is running, so the restart is what meets zero lives.
		PlayerInfoIO.lives = 0;
		Key(KeyCode.Escape);
		Click(UI.optionsPanel, "RestartButton");
		Player.RunSeconds(3);
		Assert.Equal("GameScene", Application.loadedLevelName);
		Assert.Equal(UIPopupTypes.NoLive, UI.OpenUI);
		Assert.True(UI.noLivePanel.activeSelf);

		Click(UI.closePanel, "");
		Player.RunSeconds(3);
		Assert.Equal("Location_Academy", Application.loadedLevelName);
		// Closing the no-lives panel leaves for the Academy location and takes no life below zero.
		Assert.Equal(0, PlayerInfoIO.lives);
	}

	[Fact]
	public void TheGuidesStayOnTheirFirstAndLastPages()
	{
		Boot();
		Click(UI.locationPanel, "SettingsButton");
		Click(UI.optionsPanel, "HowToPlayButton");
		var guide = UI.howToPlayPanel.GetComponent<UIHowToPlayPanelController>();
		Swipe(100, 600);
		// On page 1 a backward swipe and Prev both leave the page at 1.
		Click(UI.howToPlayPanel, "Prev");
		Assert.Equal("1", Text(UI.howToPlayPanel, "Page"));
		Click(UI.howToPlayPanel, "Pages/Page8");
		Click(UI.howToPlayPanel, "Next");
		Swipe(600, 100);
		// Page8 jumps to the last page, and Next and a forward swipe both leave it there.
		Assert.Equal("8", Text(UI.howToPlayPanel, "Page"));
		// The pagination buttons count from zero, so page 8 lights button 7 and button 0 shows the
		// passive sprite.
		Assert.Same(guide.ActiveButtonImage, guide.PaginationButtons[7].sprite);
		Assert.Same(guide.PassiveButtonImage, guide.PaginationButtons[0].sprite);
		Click(UI.closePanel, "");

		Click(UI.locationPanel, "SpellBookButton");
		var book = UI.spellbookPanel.GetComponent<UISpellbookPanelController>();
		Swipe(100, 600);
		Assert.Equal(LanguageManager.clientLanguage.boostNameList[0], Text(UI.spellbookPanel, "Spell0/Name"));
		// On the first page the Prev image takes the default disabled colour.
		Assert.Equal(ColorBlock.defaultColorBlock.disabledColor, book.PrevButtonImage.color);
		Click(UI.spellbookPanel, "Pages/Page7");
		Click(UI.spellbookPanel, "Next");
		Swipe(600, 100);
		// Page 7 is the last, holding boosts 18 to 20, so Spell2 there is index 20, unlocked at
		// level 100.
		Assert.Equal(LanguageManager.clientLanguage.boostNameList[20], Text(UI.spellbookPanel, "Spell2/Name"));
		Assert.Equal("100", Text(UI.spellbookPanel, "Spell2/Level"));
		Assert.Equal(ColorBlock.defaultColorBlock.disabledColor, book.NextButtonImage.color);
		Assert.Equal(ColorBlock.defaultColorBlock.normalColor, book.PrevButtonImage.color);
	}

	[Fact]
	public void AnUnknownLanguageKeepsTheTextsShown()
	{
		Boot();
		Click(UI.locationPanel, "SettingsButton");
		Click(UI.optionsPanel, "LanguagesButton");
		Click(UI.ChangeLanguagePanel, "RussianButton");

		PlayerInfoIO.language = "german";
		// After an unknown language is set and Init runs, closing the picker must still show the
		// Russian texts.
		LanguageManager.Init();
		Click(UI.closePanel, "");

		Assert.Equal("Настройки", Text(UI.optionsPanel, "Title"));
		Assert.Equal("Языки", Text(UI.optionsPanel, "LanguagesButton/Text"));
	}
}
