// Job 6: runes formed by matches and cast with mana, spells and scrolls (selective, random, random
// change), buying a scroll, a locked spell's info and the new spell panel, through the level panel.
using System;
using System.Linq;
using MagicAcademy.Assets.Content.Scripts.System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SpellTests : EngineTest
{
	// A 7x7 board of three colours in diagonal stripes, so no line stands, with two moves that each
	// line up three gems of the colour c: (2,0) with (2,1) at the top, (6,5) with (6,6) at the bottom.
	// Blue and violet fall in, by turns down a column and across, and a blue pair may stand at (1,3)
	// and (2,3).
	static string Level(int c, string tasks, int useBoostWithId, bool bluePair)
	{
		// The three stripe colours are the ids of 1, 2, 3 and 6 other than c; for c 3 they are 1,
		// 2 and 6.
		int[] stripes = new[] { 1, 2, 3, 6 }.Where(k => k != c).Take(3).ToArray();
		// These cells hold c. Swapping (2,0) with (2,1) puts c beside (0,0) and (1,0) on row 0,
		// and swapping (6,5) with (6,6) puts c beside (4,6) and (5,6) on row 6.
		int[][] moves = { new[] { 0, 0 }, new[] { 1, 0 }, new[] { 2, 1 }, new[] { 4, 6 }, new[] { 5, 6 }, new[] { 6, 5 } };
		// Off the move cells a gem takes stripes[(x+y)%3]; neighbours in a row or column differ by
		// one in x+y, so three in a line never share a stripe. For (3,3), (3+3)%3 is 0 and it
		// takes stripes[0].
		Func<int, int, int> gem = (x, y) => moves.Any(m => m[0] == x && m[1] == y) ? c : bluePair && y == 3 && (x == 1 || x == 2) ? 4 : stripes[(x + y) % 3];
		// Each layer comes from Grid with a function of the cell: cells are indexed by y, the
		// additional matrix alternates 5 and 4 in a checker pattern, portals out sit on row 0, and
		// five layers are all zero.
		return "{\"matrixInfo\": {\"matrixCellIndexes\": " + Grid((x, y) => y) + ", \"matrixSymbolIndexes\": " + Grid(gem)
			+ ", \"additionalMatrix\": " + Grid((x, y) => (x + y) % 2 == 0 ? 5 : 4)
			+ ", \"matrixSymbolLevels\": " + Grid((x, y) => 1) + ", \"portalOutIndexes\": " + Grid((x, y) => y == 0 ? 1 : 0)
			+ string.Concat(new[] { "lockedSymbolsIndexes", "backbroundBodrersIndexes", "portalInIndexes", "backgroundLockedCellIndexes", "boxIndexes" }.Select(k => ", \"" + k + "\": " + Grid((x, y) => 0)))
			+ "}, \"rulesPerLevel\": {\"title\": \"\", \"description\": \"\", \"stepsPerLevel\": 20, \"scoresRequired\": [5000, 6000, 7000], \"tasksPerLevel\": {" + tasks + "}, \"useBoostWithId\": " + useBoostWithId
			+ ", \"forbiddenSymbols\": {\"green\": false, \"yellow\": false, \"white\": false, \"blue\": true, \"violet\": true, \"red\": false}}}";
	}

	// Sets GameInfoKeeper as the level selection does and loads GameScene with the level panel.
	static void StartLevel(int c, TaskInfo.TaskType task = TaskInfo.TaskType.green, int useBoostWithId = 0, bool bluePair = false)
	{
		GameInfoKeeper.LevelId = 30;
		GameInfoKeeper.MapInput = Level(c, "\"" + task + "\": 50", useBoostWithId, bluePair);
		var info = new LevelInfo { stepsPerLevel = 20, scoresRequired = new[] { 5000, 6000, 7000 }, useBoostWithId = useBoostWithId };
		info.AddTask(task, 50);
		// The same steps, scores and single task of 50 go into both the JSON and currentlevelInfo,
		// so the two sources of the rules agree.
		GameInfoKeeper.currentlevelInfo = info;
		UI.ShowLevelUI = true;
		ApplicationContainer.Instance.SceneManager.LoadScene("GameScene");
		// At most 300 frames until the level panel exists and is active, then two seconds for the
		// board to appear.
		for (int i = 0; i < 300 && (UI.levelPanel == null || !UI.levelPanel.activeSelf); i++) Player.Run(1);
		Player.RunSeconds(2);
	}

	/// <summary>
	/// The live field matrix is indexed by column x, then row y.
	/// </summary>
	static Symbol Gem(int x, int y) { return GameManager.Instance.fieldManager._gameField.fieldMatrix[x][y]; }

	static void Tap(Vector3 point)
	{
		Player.MoveMouse(point);
		Player.Press(KeyCode.Mouse0); Player.Run(1);
		Player.Release(KeyCode.Mouse0); Player.Run(1);
	}

	static void Settle()
	{
		Player.RunSeconds(1.2f);
		// After 1.2 seconds, frames run while GameManager is locked, at most 1000, so cascades end
		// before the next step.
		for (int i = 0; i < 1000 && GameManager.Instance.locked; i++) Player.Run(1);
	}

	// Taps two neighbours, as the player swaps them.
	static void Swap(int x1, int y1, int x2, int y2)
	{
		Tap(Gem(x1, y1).gameObject);
		// Both taps go through the mouse at each gem's object, the first choosing it and the
		// second its neighbour.
		Tap(Gem(x2, y2).gameObject);
		Settle();
	}

	static void FormRune()
	{
		Swap(2, 0, 2, 1);
		// Two matches of c form the rune; its id follows c, 1 for c 3 and 5 for c 1.
		Swap(6, 5, 6, 6);
	}

	static GameObject Panel(string path) { return UI.levelPanel.transform.Find(path).gameObject; }

	static void Click(GameObject button)
	{
		Assert.True(Player.Click(button));
		Player.Run(20);
	}

	[Fact]
	public void TwoWhiteMatchesFormARuneThatIsCastWithManaOnThePickedGem()
	{
		Boot();
		// Player level 4 keeps the rune unlocked; at the default level it asks for level 5.
		PlayerInfoIO.level = 4;
		StartLevel(3);
		FormRune();
		Assert.Equal(1, GameManager.Instance.getCurrentRuneID());
		Assert.Equal("10", Text(UI.levelPanel, "Spell/ManaCost"));
		Assert.False(Panel("Spell/Lock").activeSelf);

		// A second press cancels the pick, free of charge.
		Click(Panel("Spell"));
		Assert.True(GameManager.Instance.isWaitingForCellToSelect);
		Click(Panel("Spell"));
		Assert.False(GameManager.Instance.isWaitingForCellToSelect);
		// A cancelled pick leaves mana at its starting 99.
		Assert.Equal(99, GameManager.Instance.mana);

		Click(Panel("Spell"));
		Assert.True(GameManager.Instance.isWaitingForCellToSelect);
		int score = GameManager.Instance.scoresCurrent;
		Symbol green = Gem(3, 3);
		// (3,3) holds stripes[0], the green id when c is 3.
		Assert.Equal(Symbol.GreenID, green.id);
		Tap(green.gameObject);
		Settle();

		// Unity's equality makes a destroyed Symbol compare equal to null, so this shows the gem
		// was burnt.
		Assert.True(green == null);
		Assert.True(GameManager.Instance.scoresCurrent > score);
		Assert.Equal("1", Text(UI.levelPanel, "Targets/Target0/Current"));
		Assert.Equal(-1, GameManager.Instance.getCurrentRuneID());
		Assert.Equal("89", Text(UI.levelPanel, "Mana/Value"));
		Assert.Equal(89, PlayerInfoIO.mana);
		// The cast costs 10 mana, 99 to 89, written to PlayerInfoIO as well, and takes no boost 0
		// scroll.
		Assert.Equal(0, PlayerPrefs.GetInt("playerBoostCount_0"));
	}

	[Fact]
	public void ARandomScrollBurnsTheWholeColumnOfARandomGemAndCountsItsTasks()
	{
		Boot();
		// One of boost 20 is given so that the Use button of Scroll2 shows.
		PlayerInfoIO.IncrementBoost(20);
		StartLevel(3, TaskInfo.TaskType.red);
		// Each column is copied before the cast, so burnt gems stay referenced and compare null
		// afterwards.
		var before = GameManager.Instance.fieldManager._gameField.fieldMatrix.Select(column => column.ToArray()).ToArray();
		// Reds per column are counted in advance; the red task must then equal the count of the
		// one burnt column.
		int[] reds = before.Select(column => column.Count(gem => gem.id == Symbol.RedID)).ToArray();

		Click(Panel("Scrolls/Scroll2/Use"));
		Settle();

		var burnt = Enumerable.Range(0, 7).Where(x => before[x].All(gem => gem == null)).ToArray();
		Assert.Single(burnt);
		// Exactly one column is all destroyed and every gem of the other six survives.
		Assert.All(Enumerable.Range(0, 7).Except(burnt), x => Assert.All(before[x], gem => Assert.False(gem == null)));
		Assert.Equal(reds[burnt[0]].ToString(), Text(UI.levelPanel, "Targets/Target0/Current"));
		Assert.Equal(0, PlayerPrefs.GetInt("playerBoostCount_20"));
		// The last scroll is used up, its count drops to 0 and its Use button hides.
		Assert.False(Panel("Scrolls/Scroll2/Use").activeSelf);
	}

	[Fact]
	public void ARandomChangeRuneRecoloursAGemIntoALineThatGoesOff()
	{
		Boot();
		PlayerInfoIO.level = 4;
		// With c 1 the rune is the random change, and the blue pair at (1,3) and (2,3) gives the
		// recoloured gem a line to join.
		StartLevel(1, bluePair: true);
		FormRune();
		Assert.Equal(5, GameManager.Instance.getCurrentRuneID());
		int score = GameManager.Instance.scoresCurrent;

		Click(Panel("Spell"));
		// The random change needs no pick, so the cast starts at once.
		Assert.False(GameManager.Instance.isWaitingForCellToSelect);
		Settle();

		Assert.True(GameManager.Instance.scoresCurrent > score);
		Assert.Equal(-1, GameManager.Instance.getCurrentRuneID());
		Assert.Equal(89, PlayerInfoIO.mana);
	}

	[Fact]
	public void TheSwapScrollSwapsTwoPickedGemsAndIsUsedOnce()
	{
		Boot();
		PlayerInfoIO.IncrementBoost(5);
		StartLevel(3);
		// (0,6) and (3,3) are not neighbours; the swap scroll takes any two gems.
		Symbol first = Gem(0, 6), second = Gem(3, 3);

		Click(Panel("Scrolls/Scroll1/Use"));
		Tap(first.gameObject);
		Tap(second.gameObject);
		Settle();

		Assert.Same(second, Gem(0, 6));
		Assert.Same(first, Gem(3, 3));
		Assert.Equal(0, PlayerPrefs.GetInt("playerBoostCount_5"));
		Assert.False(GameManager.Instance.isWaitingForCellToSelect);
	}

	[Fact]
	public void AScrollIsBoughtForCrystalsOrRefusedAndUsedOnceUnlessCancelled()
	{
		Boot();
		StartLevel(3);
		int coins = PlayerInfoIO.coins;

		Click(Panel("Scrolls/Scroll0/Buy"));
		Assert.Equal(UIPopupTypes.BuyScrollSpell, UI.OpenUI);
		Assert.Equal(LanguageManager.clientLanguage.boostNameList[0], Text(UI.buyScrollSpell, "Name"));
		Assert.Equal("50", Text(UI.buyScrollSpell, "Price"));
		Click(UI.buyScrollSpell.transform.Find("Button").gameObject);
		Assert.Equal(UIPopupTypes.Default, UI.OpenUI);
		// Buying Scroll0 costs 50 coins, closes the popup and gives one scroll, so its Use button
		// shows.
		Assert.Equal(coins - 50, PlayerInfoIO.coins);
		Assert.Equal(1, PlayerPrefs.GetInt("playerBoostCount_0"));
		Assert.True(Panel("Scrolls/Scroll0/Use").activeSelf);

		// A second press cancels the pick and keeps the scroll.
		Click(Panel("Scrolls/Scroll0/Use"));
		Assert.True(GameManager.Instance.isWaitingForCellToSelect);
		Click(Panel("Scrolls/Scroll0/Use"));
		Assert.False(GameManager.Instance.isWaitingForCellToSelect);
		Assert.Equal(1, PlayerPrefs.GetInt("playerBoostCount_0"));

		// The sprite HUD's scroll button takes the same scroll once, when its gem is picked.
		Tap(UIManager.Instance.transform.Find("IngameUI/scrollsButton0").gameObject);
		Assert.True(GameManager.Instance.isWaitingForCellToSelect);
		Symbol gem = Gem(3, 3);
		Tap(gem.gameObject);
		Settle();
		// The picked gem is burnt and the one scroll bought is used up.
		Assert.True(gem == null);
		Assert.Equal(0, PlayerPrefs.GetInt("playerBoostCount_0"));

		PlayerInfoIO.coins = 60;
		Click(Panel("Scrolls/Scroll1/Buy"));
		Assert.Equal(UIPopupTypes.CrystalStore, UI.OpenUI);
		// With only 60 coins Scroll1 opens the crystal store, and nothing is charged or given.
		Assert.Equal(60, PlayerInfoIO.coins);
		Assert.Equal(0, PlayerPrefs.GetInt("playerBoostCount_5"));
	}

	[Fact]
	public void ARuneIsNotCastWithoutEnoughMana()
	{
		Boot();
		PlayerInfoIO.level = 4;
		// Mana 5 is below the rune's cost of 10.
		PlayerInfoIO.mana = 5;
		StartLevel(3);
		FormRune();

		Click(Panel("Spell"));
		Assert.Equal(UIPopupTypes.ManaStore, UI.OpenUI);
		UI.ClosePopUp();
		// TryRune(true) still refuses, leaving the rune and the mana as they were.
		Assert.False(GameManager.Instance.TryRune(true));
		Assert.False(GameManager.Instance.isWaitingForCellToSelect);
		Assert.Equal(1, GameManager.Instance.getCurrentRuneID());
		Assert.Equal(5, GameManager.Instance.mana);
	}

	[Fact]
	public void ARuneAboveThePlayersLevelIsLockedAndShowsTheSpellsInfo()
	{
		Boot();
		StartLevel(3);
		FormRune();
		Assert.True(Panel("Spell/Lock").activeSelf);

		Click(Panel("Spell"));
		Assert.Equal(UIPopupTypes.ClosedSpellInfo, UI.OpenUI);
		Assert.Equal(LanguageManager.clientLanguage.boostNameList[0], Text(UI.ClosedSpellInfoPanel, "Name"));
		// At the default player level the rune asks for level 5.
		Assert.Equal(LanguageManager.clientLanguage.RunUpLevel + " 5", Text(UI.ClosedSpellInfoPanel, "Level"));
		Assert.Equal(LanguageManager.clientLanguage.LockedBoostMessage, Text(UI.ClosedSpellInfoPanel, "Message"));
		UI.ClosePopUp();
		Assert.False(GameManager.Instance.TryRune(true));
		Assert.False(GameManager.Instance.isWaitingForCellToSelect);
		// Neither the locked press nor TryRune spends mana, which stays at 99.
		Assert.Equal(99, GameManager.Instance.mana);
	}

	[Fact]
	public void TheUseSpellTargetOpensTheNewSpellPanel()
	{
		Boot();
		// A useBoost task with useBoostWithId 1 makes the target a spell icon with every part
		// shown.
		StartLevel(3, TaskInfo.TaskType.useBoost, 1);
		GameObject icon = Panel("Targets/Target0/Icon");
		Assert.True(icon.GetComponent<LevelTargetComponent>().SpellParts.All(part => part.gameObject.activeSelf));

		Tap(icon);
		Assert.Equal(UIPopupTypes.NewSpell, UI.OpenUI);
		Assert.True(UI.newSpellPanel.activeSelf);
		// Id 1 is shown under the name at boostNameList index 0.
		Assert.Equal(LanguageManager.clientLanguage.boostNameList[0], Text(UI.newSpellPanel, "Name"));
		Click(UI.newSpellPanel.transform.Find("Button").gameObject);
		Assert.False(UI.newSpellPanel.activeSelf);
		Assert.Equal(UIPopupTypes.Default, UI.OpenUI);
	}
}
