// Jobs 3 and 5: a level picked by its icon on the location, the start panel and Play; the level's
// tasks and moves, the win with its stars and the next level, out of moves, the failure and retry.
using System;
using System.IO;
using System.Linq;
using MagicAcademy.Assets.Content.Scripts.System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelFlowTests : EngineTest
{
	// A 7x7 board of green, yellow and white in diagonal stripes, so no line stands, with reds at (0,0),
	// (1,0) and (2,1): swapping (2,1) up lines up three reds. Blue and violet fall in, by turns.
	static string Level(int steps, string tasks, string scores)
	{
		Func<int, int, int> gem = (x, y) => x + y == 0 || x == 1 && y == 0 || x == 2 && y == 1 ? Symbol.RedID : 1 + (x + y) % 3;
		return "{\"matrixInfo\": {\"matrixCellIndexes\": " + Grid((x, y) => y) + ", \"matrixSymbolIndexes\": " + Grid(gem)
			+ ", \"additionalMatrix\": " + Grid((x, y) => (x + y) % 2 == 0 ? 5 : 4)
			+ ", \"matrixSymbolLevels\": " + Grid((x, y) => 1) + ", \"portalOutIndexes\": " + Grid((x, y) => y == 0 ? 1 : 0)
			+ string.Concat(new[] { "lockedSymbolsIndexes", "backbroundBodrersIndexes", "portalInIndexes", "backgroundLockedCellIndexes", "boxIndexes" }.Select(k => ", \"" + k + "\": " + Grid((x, y) => 0)))
			+ "}, \"rulesPerLevel\": {\"title\": \"\", \"description\": \"\", \"stepsPerLevel\": " + steps + ", \"scoresRequired\": [" + scores + "], \"tasksPerLevel\": {" + tasks
			+ "}, \"forbiddenSymbols\": {\"green\": false, \"yellow\": false, \"white\": false, \"blue\": true, \"violet\": true, \"red\": false}}}";
	}

	// Level 6 of the Academy (no tutorial) becomes the given level, saved where the level editor saves
	// it, and levels 0 to 5 are passed; the game boots, level 6 is picked and played.
	void PlayLevel6(string level, int lives = 5, int coins = 500)
	{
		Directory.CreateDirectory(Path.Combine(dataPath, "Location_Academy"));
		File.WriteAllText(Path.Combine(dataPath, "Location_Academy", "6.json"), level);
		Boot();
		for (int i = 0; i <= 5; i++) PlayerInfoIO.SetPassedLevel(i, 3);
		PlayerInfoIO.level = 5;
		PlayerInfoIO.lives = lives;
		PlayerInfoIO.coins = coins;
		Tap(Player.Find("LevelIcon6"));
		Click(UI.startLevelPanel, "Play");
		for (int i = 0; i < 300 && (UI.levelPanel == null || !UI.levelPanel.activeSelf); i++) Player.Run(1);
		Settle();
	}

	// Runs frames until the condition holds, for at most 20 s of game time.
	static void Until(Func<bool> condition)
	{
		for (int i = 0; i < 1000 && !condition(); i++) Player.Run(1);
	}

	static Symbol[][] Board { get { return GameManager.Instance.fieldManager._gameField.fieldMatrix.ToArray(); } }

	static void Settle()
	{
		Player.RunSeconds(2f);
		for (int i = 0; i < 1000 && GameManager.Instance.locked; i++) Player.Run(1);
		Player.RunSeconds(1f);
	}

	// Taps two neighbours, as the player swaps them, and waits for the board to settle.
	static void Swap(int x1, int y1, int x2, int y2)
	{
		Tap(Board[x1][y1].gameObject);
		Tap(Board[x2][y2].gameObject);
		Settle();
	}

	static int Id(int[][] ids, int x, int y) { return x < 0 || y < 0 || x >= ids.Length || y >= ids[x].Length ? -1 : ids[x][y]; }

	static bool Lines(int[][] ids, int x, int y)
	{
		int c = Id(ids, x, y);
		Func<int, int, bool> same = (dx, dy) => Id(ids, x + dx, y + dy) == c;
		return c >= 1 && c <= 6 && (same(-1, 0) && (same(-2, 0) || same(1, 0)) || same(1, 0) && same(2, 0)
			|| same(0, -1) && (same(0, -2) || same(0, 1)) || same(0, 1) && same(0, 2));
	}

	// Makes a swap that lines up three gems, as a player looking at the board would.
	static void AnyMove()
	{
		int[][] ids = Board.Select(column => column.Select(gem => gem == null ? -1 : gem.id).ToArray()).ToArray();
		for (int x = 0; x < ids.Length; x++)
			for (int y = 0; y < ids[x].Length; y++)
				foreach (var d in new[] { new[] { 1, 0 }, new[] { 0, 1 } })
				{
					int x2 = x + d[0], y2 = y + d[1];
					if (Id(ids, x2, y2) < 0 || ids[x][y] < 0) continue;
					int a = ids[x][y]; ids[x][y] = ids[x2][y2]; ids[x2][y2] = a;
					bool match = Lines(ids, x, y) || Lines(ids, x2, y2);
					ids[x2][y2] = ids[x][y]; ids[x][y] = a;
					if (match) { Swap(x, y, x2, y2); return; }
				}
		Assert.Fail("no move on the board");
	}

	static bool Shown(GameObject panel, string path) { return panel.transform.Find(path).gameObject.activeSelf; }

	[Fact]
	public void ALevelReachedIsPickedByItsIconAndPlayStartsItForALife()
	{
		Boot();
		Tap(Player.Find("LevelIcon2"));
		Assert.Equal(UIPopupTypes.Default, UI.OpenUI);
		Assert.Null(UI.startLevelPanel);

		Tap(Player.Find("LevelIcon1"));
		Assert.Equal(UIPopupTypes.StartLevel, UI.OpenUI);
		Assert.Equal("1", Text(UI.startLevelPanel, "LevelNumber"));
		Assert.Equal("600", Text(UI.startLevelPanel, "Points"));
		Assert.Equal("10", Text(UI.startLevelPanel, "Targets/Target0/Value"));
		Assert.False(Shown(UI.startLevelPanel, "Targets/Target1"));
		Assert.False(Shown(UI.startLevelPanel, "Stars/Star1"));

		Click(UI.startLevelPanel, "Play");
		Player.RunSeconds(3);
		Assert.Equal("GameScene", Application.loadedLevelName);
		Assert.Equal(4, PlayerInfoIO.lives);
		Assert.Equal(20, GameManager.Instance.steps);
		Assert.Equal(7, Board.Length);
	}

	[Fact]
	public void AWonLevelSavesItsStarsAndRaisesTheLevelAndNextOpensTheFollowingOne()
	{
		PlayLevel6(Level(3, "\"red\": 3", "1, 2, 1000000"));
		Assert.Equal(3, GameManager.Instance.steps);
		Assert.Equal(4, PlayerInfoIO.lives);

		Swap(2, 1, 2, 0);
		Until(() => UI.winLevelPanel != null && UI.winLevelPanel.activeSelf);

		Assert.True(GameManager.Instance.IsLevelWin);
		Assert.Equal(0, GameManager.Instance.steps);
		Assert.True(UI.winLevelPanel.activeSelf);
		Assert.True(Shown(UI.winLevelPanel, "Stars/Star2"));
		Assert.False(Shown(UI.winLevelPanel, "Stars/Star3"));
		Assert.Equal(2, PlayerPrefs.GetInt("levelPassed_6"));
		Assert.Equal(6, PlayerPrefs.GetInt("playerLevel"));
		Assert.Equal(5, PlayerInfoIO.lives);

		Click(UI.winLevelPanel, "Next");
		Player.RunSeconds(3);
		Assert.Equal("Location_Academy", Application.loadedLevelName);
		Assert.Equal(UIPopupTypes.StartLevel, UI.OpenUI);
		Assert.Equal("7", Text(UI.startLevelPanel, "LevelNumber"));

		Click(UI.closePanel, "");
		Tap(Player.Find("LevelIcon6"));
		Assert.True(Shown(UI.startLevelPanel, "Stars/Star2"));
		Assert.False(Shown(UI.startLevelPanel, "Stars/Star3"));
	}

	[Fact]
	public void OutOfMovesFiveMoreAreBoughtThenTheLevelFailsAndIsRetriedForALife()
	{
		PlayLevel6(Level(1, "\"red\": 50", "1, 2, 3"));
		Swap(2, 1, 2, 0);
		Assert.True(UI.endMovesPanel.activeSelf);
		Assert.Equal(0, GameManager.Instance.steps);

		Click(UI.endMovesPanel, "Buy");
		Assert.False(UI.endMovesPanel.activeSelf);
		Assert.Equal(5, GameManager.Instance.steps);
		Assert.Equal(400, PlayerInfoIO.coins);
		for (int i = 0; i < 5; i++) AnyMove();
		Assert.True(UI.endMovesPanel.activeSelf);

		Click(UI.closePanel, "");
		Until(() => UI.failureLevelPanel != null && UI.failureLevelPanel.activeSelf);
		Assert.True(UI.failureLevelPanel.activeSelf);
		Assert.False(PlayerInfoIO.IsLevelPassed(6));
		Assert.Equal(4, PlayerInfoIO.lives);

		Click(UI.failureLevelPanel, "Retry");
		Player.RunSeconds(3);
		Assert.Equal("GameScene", Application.loadedLevelName);
		Assert.Equal(1, GameManager.Instance.steps);
		Assert.Equal(3, PlayerInfoIO.lives);
	}

	[Theory]
	[InlineData("\"red\": 3", "100000, 200000, 300000")]
	[InlineData("\"red\": 3, \"green\": 50", "1, 2, 3")]
	public void ALevelIsWonOnlyWithEveryTaskDoneAndTheFirstScoreReached(string tasks, string scores)
	{
		PlayLevel6(Level(1, tasks, scores));
		Swap(2, 1, 2, 0);

		Assert.Equal(0, GameManager.Instance.getAdditionalLevelInfo().getTaskValue(TaskInfo.TaskType.red));
		Assert.False(GameManager.Instance.IsLevelWin);
		Assert.True(UI.endMovesPanel.activeSelf);
		Assert.False(PlayerInfoIO.IsLevelPassed(6));
	}

	[Fact]
	public void WithoutCrystalsNoMovesAreBoughtAndWithoutLivesTheRetryOpensTheNoLivesPanel()
	{
		PlayLevel6(Level(1, "\"red\": 50", "1, 2, 3"), 1, 50);
		Swap(2, 1, 2, 0);
		Click(UI.endMovesPanel, "Buy");
		Assert.Equal(UIPopupTypes.CrystalStore, UI.OpenUI);
		Assert.Equal(0, GameManager.Instance.steps);
		Assert.Equal(50, PlayerInfoIO.coins);

		Click(UI.closePanel, "");
		Assert.Equal(UIPopupTypes.EndMoves, UI.OpenUI);
		Click(UI.closePanel, "");
		Until(() => UI.failureLevelPanel != null && UI.failureLevelPanel.activeSelf);
		Assert.Equal(0, PlayerInfoIO.lives);

		Click(UI.failureLevelPanel, "Retry");
		Player.RunSeconds(3);
		Assert.True(UI.noLivePanel.activeSelf);
		Assert.Equal(UIPopupTypes.NoLive, UI.OpenUI);
		Assert.Equal(0, PlayerInfoIO.lives);
		Assert.Equal(0, GameManager.Instance.steps);
	}
}
