// Job 9: the sprite windows, popups and small popups that UIManager opens by type, tapped as a player
// would through their colliders; the Library's boosts and slots; the sprite HUDs of a level.
using System.Linq;
using System.Reflection;
using MagicAcademy.Assets.Content.Scripts.System;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the sprite UI as a player would. Helpers turn paths under UIManager into screen points
/// and feed taps, drags and frames to Player. Each test calls Boot, opens a window or popup, taps
/// through it, then checks which windows are open, what PlayerPrefs and PlayerInfoIO hold and what
/// the labels read. Open lists the names of the active Window, Popup and SmallPopup objects under
/// UIManager, and most checks compare against it. Two tests play level 1 from the run-up popup and
/// follow its two HUDs and end-of-game popups.
/// </summary>
public class WindowTests : EngineTest
{
	/// <summary>
	/// Paths are relative to UIManager's transform. Transform.Find returns null for a missing path,
	/// so a wrong path fails here with a NullReferenceException rather than at an assertion.
	/// </summary>
	static GameObject Find(string path)
	{
		return UIManager.Instance.transform.Find(path).gameObject;
	}

	static Vector2 At(GameObject target)
	{
		// The main camera turns the world position into a screen point, and the z depth is dropped
		// in the conversion to Vector2.
		return Camera.main.WorldToScreenPoint(target.transform.position);
	}

	static void Tap(string path)
	{
		Tap(Find(path));
	}

	// Holds the mouse on one object and moves it onto another over some frames, then lets go.
	static void Drag(string from, string to)
	{
		// Both end points are taken before the press. After one frame held down, ten steps at i/10
		// each get a frame, so the cursor lands exactly on b at i = 10. It then rests there five
		// frames before the release.
		Vector2 a = At(Find(from)), b = At(Find(to));
		Player.MoveMouse(a);
		Player.Press(KeyCode.Mouse0);
		Player.Run(1);
		for (int i = 1; i <= 10; i++)
		{
			Player.MoveMouse(Vector2.Lerp(a, b, i / 10f));
			Player.Run(1);
		}
		Player.Run(5);
		Player.Release(KeyCode.Mouse0);
		Player.Run(1);
	}

	// The windows, popups and small popups on screen.
	static string[] Open()
	{
		// Names come in a fixed order: windows, then popups, then small popups, so a check like {
		// "library", "SmallPopupBoostInfo" } depends on it. GetComponentsInChildren skips inactive
		// objects by default, so hidden windows are not listed.
		return UIManager.Instance.GetComponentsInChildren<Window>().Select(w => w.name)
			.Concat(UIManager.Instance.GetComponentsInChildren<Popup>().Select(p => p.name))
			.Concat(UIManager.Instance.GetComponentsInChildren<SmallPopup>().Select(s => s.name)).ToArray();
	}

	static string Label(string path)
	{
		// Reads the TextMesh on the child named "label" under the given path.
		return Find(path).transform.Find("label").GetComponent<TextMesh>().text;
	}

	static string MeshText(GameObject root, string path)
	{
		// Used for roots outside UIManager, such as the scene's HUD found through Player.Find.
		return root.transform.Find(path).GetComponent<TextMesh>().text;
	}

	static void Show(UIManager.WindowType type)
	{
		UIManager.Instance.ShowWindow(type);
		// One frame runs after opening, so the next tap or lookup sees the window that frame
		// produced.
		Player.Run(1);
	}

	static void Show(UIManager.PopupType type)
	{
		UIManager.Instance.ShowPopup(type);
		Player.Run(1);
	}

	// Picks level 1 of the Academy, already passed with two stars, on its map icon, as the player
	// does; the run-up popup then stands in for the start panel.
	static void ChooseLevel()
	{
		// Two stars on level 1 are what later make PopupRunup/starTwo show with a scale above
		// zero.
		PlayerInfoIO.SetPassedLevel(1, 2);
		Tap(Player.Find("LocationManager/LevelIcon1"));
		UI.ClosePopUp();
		Show(UIManager.PopupType.RunUp);
	}

	static void WaitForLevel()
	{
		// Waits at most 300 frames for both a GameManager and GameScene. A timeout does not fail
		// here; the assertions that follow do.
		for (int i = 0; i < 300 && (GameManager.Instance == null || Application.loadedLevelName != "GameScene"); i++) Player.Run(1);
		Player.RunSeconds(2);
	}

	[Fact]
	public void TheShopHubLeadsToTheLibraryWhereABoughtBoostIsDraggedIntoASlot()
	{
		Boot();
		PlayerInfoIO.coins = 15;
		// Owning boosts 1 to 3 before the library opens gives a selection of { 2, 3, 4 }.
		for (int i = 1; i < 4; i++) PlayerInfoIO.IncrementBoost(i);
		Show(UIManager.WindowType.shopMain);
		Tap("shopMain/buttonsShop4");
		Assert.Equal(new[] { "library" }, Open());
		Assert.Equal(new[] { 2, 3, 4 }, GameInfoKeeper.SelectedBoosts);

		// After these two taps, crystals go from 15 to 5 and boost 0 shows one in stock.
		Tap("library/scrollList/boost0/boostButton");
		Tap("library/scrollList/boost0/boostButton");
		Assert.Equal(5, PlayerPrefs.GetInt("playerCoins"));
		Assert.Equal(1, PlayerPrefs.GetInt("playerBoostCount_0"));
		Assert.Equal("In stock : 1", Label("library/scrollList/boost0/background"));

		// Dropping onto the second slot, bottomScrolls1, replaces only the middle entry: { 2, 3, 4
		// } becomes { 2, 1, 4 }.
		Drag("library/scrollList/boost0/boostScroll/cell", "library/bottomScrolls1");
		Assert.Equal(new[] { 2, 1, 4 }, GameInfoKeeper.SelectedBoosts);

		Tap("library/buttonClose");
		Assert.Equal(new[] { "shopMain" }, Open());
	}

	[Fact]
	public void EachWindowAndPopupClosesBackToTheOneThatOpenedIt()
	{
		Boot();
		Show(UIManager.PopupType.PopupSettingsLocation);
		Tap("PopupSettingsLocation/buttonsSettings1");
		Assert.Equal(new[] { "PopupLanguages" }, Open());
		Tap("PopupLanguages/buttonClose");
		Assert.Equal(new[] { "PopupSettingsLocation" }, Open());
		Tap("PopupSettingsLocation/buttonsSettings3");
		Assert.Equal(new[] { "PopupFAQ" }, Open());
		Tap("PopupFAQ/buttonClose");
		Assert.Equal(new[] { "PopupSettingsLocation" }, Open());
		Tap("PopupSettingsLocation/buttonClose");
		Assert.Empty(Open());
		// With the last popup closed, UIManager keeps no window to return to.
		Assert.Equal("", UIManager.Instance.currentPrevious);

		Show(UIManager.PopupType.RunUp);
		// The run-up popup's scroll button opens the library, and closing the library returns to
		// the run-up.
		Tap("PopupRunup/buttonScrols0");
		Assert.Equal(new[] { "library" }, Open());
		Tap("library/buttonClose");
		Assert.Equal(new[] { "PopupRunup" }, Open());
		Tap("PopupRunup/buttonClose");

		Show(UIManager.WindowType.shopMain);
		Tap("shopMain/buttonsShop2");
		Assert.Equal(new[] { "shopLives" }, Open());
		Tap("shopLives/buttonClose");
		Assert.Equal(new[] { "shopMain" }, Open());
		Tap("shopMain/buttonClose");
		Assert.Empty(Open());
	}

	[Fact]
	public void TheLibrarySellsOnlyForEnoughCrystalsAndSlotsOnlyOwnedBoosts()
	{
		Boot();
		PlayerInfoIO.coins = 100;
		Show(UIManager.WindowType.library);
		Assert.Empty(GameInfoKeeper.SelectedBoosts);

		// With 100 crystals, boost 1 is neither bought nor charged for.
		Tap("library/scrollList/boost1/boostButton");
		Assert.Equal(100, PlayerPrefs.GetInt("playerCoins"));
		Assert.Equal(0, PlayerPrefs.GetInt("playerBoostCount_1"));

		// Boost 3 costs 20 here (100 to 80) and adds entry 4 to the empty selection.
		Tap("library/scrollList/boost3/boostButton");
		Assert.Equal(80, PlayerPrefs.GetInt("playerCoins"));
		Assert.Equal(new[] { 4 }, GameInfoKeeper.SelectedBoosts);

		// Boost 4 is not owned, so dropping it leaves the selection and the slot's boost
		// unchanged.
		Drag("library/scrollList/boost4/boostScroll/cell", "library/bottomScrolls1");
		Assert.Equal(new[] { 4 }, GameInfoKeeper.SelectedBoosts);
		Assert.Null(Find("library/bottomScrolls1").GetComponent<BoostLibraryCell>().boost);

		Tap("library/scrollList/boost4/boostInfoButton");
		Assert.Equal(new[] { "library", "SmallPopupBoostInfo" }, Open());
		Assert.Equal(LanguageManager.clientLanguage.boostNameList[4], Label("SmallPopupBoostInfo/boostIcon"));
	}

	[Fact]
	public void TheShopsSellForCrystalsAndAskForMoreWhenTheyRunOut()
	{
		Boot();
		PlayerInfoIO.coins = 7;
		PlayerInfoIO.mana = 50;
		Show(UIManager.WindowType.shopMain);
		Tap("shopMain/buttonsShop3");
		// One buy turns 7 crystals into 2 and mana 50 into 60, and the coin label follows.
		Tap("shopMana/buttonsBuy0");
		Assert.Equal(60, PlayerInfoIO.mana);
		Assert.Equal(2, PlayerPrefs.GetInt("playerCoins"));
		Assert.Equal("2", Label("shopMana/coinsIcon"));

		// With only 2 crystals left, mana stays at 60 and the no-money popup opens over the shop.
		Tap("shopMana/buttonsBuy0");
		Assert.Equal(60, PlayerInfoIO.mana);
		Assert.Equal(new[] { "shopMana", "SmallPopupNoMoney" }, Open());
		Tap("SmallPopupNoMoney/buttonClose");

		Tap("shopMana/buttonClose");
		Tap("shopMain/buttonsShop1");
		Tap("shopCoins/buttonsBuy0");
		// Twenty frames pass after the coin pack tap, and the crystal count is still 2.
		Player.Run(20);
		Assert.Equal(2, PlayerPrefs.GetInt("playerCoins"));
	}

	[Fact]
	public void TheSettingsToggleMusicAndSoundAndTheLanguagesPopupSwitchesToRussian()
	{
		Boot();
		Show(UIManager.PopupType.PopupSettingsLocation);
		// Each tap flips the stored "True"/"False" string, so a second tap on music restores
		// "True".
		Tap("PopupSettingsLocation/buttonMusic");
		Tap("PopupSettingsLocation/buttonSound");
		Assert.Equal("False", PlayerPrefs.GetString("musicEnabled"));
		Assert.Equal("False", PlayerPrefs.GetString("soundEnabled"));
		Tap("PopupSettingsLocation/buttonMusic");
		Assert.Equal("True", PlayerPrefs.GetString("musicEnabled"));

		Tap("PopupSettingsLocation/buttonsSettings1");
		Tap("PopupLanguages/buttonsLanguage1");
		Assert.Equal("english", PlayerPrefs.GetString("language"));
		// The popup that stays open is relabelled at once in the new language.
		Tap("PopupLanguages/buttonsLanguage4");
		Assert.Equal("russian", PlayerPrefs.GetString("language"));
		Assert.Equal("Языки", Label("PopupLanguages/title"));

		Tap("PopupLanguages/buttonClose");
		Tap("PopupSettingsLocation/buttonsSettings3");
		Assert.Equal("Как играть", Label("PopupFAQ/title"));
		Tap("PopupFAQ/buttonNext");
		// One tap on Next moves the counter to page 2 of 8.
		Assert.Equal("2 из 8", Label("PopupFAQ/pageCounter"));
	}

	[Fact]
	public void TheHighScoreLifeRequestAndNotificationPopupsListTheFacebookFriendsOnce()
	{
		Boot();
		Show(UIManager.PopupType.PopupSettingsLocation);
		Tap("PopupSettingsLocation/buttonsSettings2");
		// The first tap leaves the settings open; only the tap after twenty frames opens the high
		// score popup.
		Assert.Equal(new[] { "PopupSettingsLocation" }, Open());
		Player.Run(20);
		Tap("PopupSettingsLocation/buttonsSettings2");
		Assert.Equal(new[] { "PopupHighScore" }, Open());
		Player.Run(60);
		var board = Find("PopupHighScore/userBorderPortraitArea/leaderBoardOutput").transform;
		// After sixty frames, the board holds three entries, and the life request list later holds
		// three and the notification list two.
		Assert.Equal(3, board.childCount);
		Assert.StartsWith("Anna", MeshText(board.GetChild(0).gameObject, "bg/Notification/label"));

		Show(UIManager.PopupType.LifeRequest);
		Player.Run(60);
		Assert.Equal(3, Find("PopupLifeRequest/userBorderMask/lifeRequestController").transform.childCount);

		Show(UIManager.PopupType.Notification);
		Player.Run(60);
		Assert.Equal(2, Find("PopupNotification/borderNotifocationMask/notification").transform.childCount);
	}

	[Fact]
	public void RunUpPlayStartsTheLevelWhereBothSpriteHudsFollowTheMoves()
	{
		Boot();
		ChooseLevel();
		Assert.Equal("Level 1", Label("PopupRunup/levelNumber"));
		// Star two is shown because ChooseLevel recorded two stars.
		Assert.True(Find("PopupRunup/starTwo").transform.localScale.x > 0f);
		Tap("PopupRunup/buttonPlay");
		WaitForLevel();
		Assert.Equal(4, PlayerInfoIO.lives);
		Assert.Empty(Open());

		// One HUD is a scene object and the other a UIManager child, and their texts differ in
		// format ("MOVES : 20" against "Moves 20").
		var hud = Player.Find("InGameUI");
		var fieldHud = Find("IngameUI");
		Assert.Equal("MOVES : 20", MeshText(hud, "moves"));
		Assert.Equal("Moves 20", MeshText(fieldHud, "textMoves"));

		// FindMoves is non-public, so it is called through reflection with the argument 1. The
		// first pair it returns gives two symbols, and tapping both spends one move, 20 to 19, on
		// both HUDs.
		var moves = typeof(Field).GetMethod("FindMoves", BindingFlags.Instance | BindingFlags.NonPublic);
		var move = ((System.Collections.Generic.List<Symbol[]>)moves.Invoke(GameManager.Instance.fieldManager._gameField, new object[] { 1 }))[0];
		Tap(move[0].gameObject);
		Tap(move[1].gameObject);
		Player.RunSeconds(3);
		Assert.Equal("MOVES : 19", MeshText(hud, "moves"));
		Assert.Equal("Moves 19", MeshText(fieldHud, "textMoves"));
		Assert.Equal("  Scores : \n " + GameManager.Instance.scoresCurrent, MeshText(hud, "currentScore"));
		Assert.Equal("" + GameManager.Instance.scoresCurrent, MeshText(fieldHud, "textScore"));
	}

	[Fact]
	public void TheEndOfGamePopupsReplayTheLevelOrGoOnToTheLocation()
	{
		Boot();
		ChooseLevel();
		Tap("PopupRunup/buttonPlay");
		WaitForLevel();

		// With no lives left, Replay opens the life request popup instead of restarting.
		PlayerInfoIO.lives = 0;
		Show(UIManager.PopupType.EndOfGameLose);
		Assert.Equal("Level failed", Label("PopupEndOfGameLose/failed"));
		Tap("PopupEndOfGameLose/buttonReplay");
		Assert.Equal(new[] { "PopupLifeRequest" }, Open());

		PlayerInfoIO.lives = 3;
		var level = GameManager.Instance;
		Show(UIManager.PopupType.EndOfGameLose);
		Tap("PopupEndOfGameLose/buttonReplay");
		WaitForLevel();
		// A different GameManager shows the level was loaded again.
		Assert.NotSame(level, GameManager.Instance);
		Assert.Empty(Open());

		Show(UIManager.PopupType.EndOfGameWin);
		// The win popup's object is named PopupEndOfGame. Continue loads Location_Academy, waited
		// for at most 300 frames plus five.
		Tap("PopupEndOfGame/buttonContinue");
		for (int i = 0; i < 300 && Application.loadedLevelName != "Location_Academy"; i++) Player.Run(1);
		Player.Run(5);
		Assert.Equal("Location_Academy", Application.loadedLevelName);
		Assert.Empty(Open());
	}
}
