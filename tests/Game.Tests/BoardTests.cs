// Job 4: the board a level builds, the swap by drag or by two taps, FigureKeeper's figures with their
// scores and raised gems, cascades, locks, boxes, portals, bombs, the additional matrix, the hint and
// the new deal when no move is left.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BoardTests : EngineTest
{
	// A 7x7 layer, rows from the top split by '/'; fewer rows stand at the bottom and short rows are
	// filled with '.', which is the given blank. '?' is -1 (random), 'b' -5 (a bomb), digits themselves.
	static string Grid(string rows, int blank)
	{
		var r = rows.Split('/');
		Func<int, int, int> at = (x, y) =>
		{
			int i = y - 7 + r.Length;
			char c = i >= 0 && x < r[i].Length ? r[i][x] : '.';
			return c == '.' ? blank : c == '?' ? -1 : c == 'b' ? -5 : c - '0';
		};
		return "[" + string.Join(",", Enumerable.Range(0, 7).Select(x => "[" + string.Join(",", Enumerable.Range(0, 7).Select(y => at(x, y))) + "]")) + "]";
	}

	// A level of the given gems, where a blank is the special gem (-3) that never lines up, and
	// random gems of the colours marked 1 in spawns (green, yellow, white, blue, violet, red). The
	// top row spawns and the additional matrix drops special gems, unless told otherwise.
	static string Level(string gems, string levels = "", string locks = "", string backLocks = "", string boxes = "", string portalIn = "",
		string portalOut = "1111111//////", string additional = "", string tasks = "\"red\": 99", string spawns = "111111")
	{
		var colours = new[] { "green", "yellow", "white", "blue", "violet", "red" };
		return "{\"matrixInfo\": {\"matrixCellIndexes\": [" + string.Join(",", Enumerable.Repeat("[0,1,2,3,4,5,6]", 7))
			+ "], \"matrixSymbolIndexes\": " + Grid(gems, Symbol.UniqueID) + ", \"matrixSymbolLevels\": " + Grid(levels, 1)
			+ ", \"lockedSymbolsIndexes\": " + Grid(locks, 0) + ", \"backbroundBodrersIndexes\": " + Grid("", 0)
			+ ", \"portalInIndexes\": " + Grid(portalIn, 0) + ", \"portalOutIndexes\": " + Grid(portalOut, 0)
			+ ", \"backgroundLockedCellIndexes\": " + Grid(backLocks, 0) + ", \"boxIndexes\": " + Grid(boxes, 0)
			+ ", \"additionalMatrix\": " + Grid(additional, Symbol.UniqueID)
			+ "}, \"rulesPerLevel\": {\"title\": \"\", \"description\": \"\", \"stepsPerLevel\": 20, \"scoresRequired\": [100000, 200000, 300000], \"tasksPerLevel\": {"
			+ tasks + "}, \"forbiddenSymbols\": {" + string.Join(", ", colours.Select((c, i) => "\"" + c + "\": " + (spawns[i] == '1' ? "true" : "false"))) + "}}}";
	}

	// The level is saved as level 6 of the Academy where the level editor saves it; the game boots,
	// level 6 is picked and played, and the test goes on once the board is built and its first
	// 1.8 s frozen under the tutorial's mask have passed.
	void Play(string level)
	{
		Directory.CreateDirectory(Path.Combine(dataPath, "Location_Academy"));
		File.WriteAllText(Path.Combine(dataPath, "Location_Academy", "6.json"), level);
		Boot();
		for (int i = 0; i <= 5; i++) PlayerInfoIO.SetPassedLevel(i, 3);
		PlayerInfoIO.level = 5;
		Tap(Player.Find("LevelIcon6"));
		Assert.True(Player.Click(UI.startLevelPanel.transform.Find("Play").gameObject));
		Until(() => GameManager.Instance != null && GameManager.Instance.fieldManager._gameField != null);
		Player.RunSeconds(2f);
	}

	static void Until(Func<bool> condition)
	{
		for (int i = 0; i < 1000 && !condition(); i++) Player.Run(1);
	}

	static Vector2 Point(Symbol gem) { return Camera.main.WorldToScreenPoint(gem.targetPosition); }

	static GameManager Game { get { return GameManager.Instance; } }

	static Symbol At(int x, int y) { return Game.fieldManager._gameField.fieldMatrix[x][y]; }

	static int[] Ids() { return Enumerable.Range(0, 49).Select(i => At(i / 7, i % 7) == null ? 0 : At(i / 7, i % 7).id).ToArray(); }

	static int Task(TaskInfo.TaskType type) { return Game.getAdditionalLevelInfo().getTaskValue(type); }

	// The gem at (x, y) swapped that way through GameManager, as the input does; then the board settles.
	static void Swap(int x, int y, int dx, int dy)
	{
		Game.StartCoroutine(Game.SwapSymbols(new Vector2(x, y), new Vector2(dx, dy), At(x, y).id));
		Settle();
	}

	static void Settle()
	{
		Player.Run(1);
		Until(() => !Game.locked);
		Player.Run(10);
	}

	static string Text(string path) { return UI.levelPanel.transform.Find(path).GetComponent<Text>().text; }

	[Fact]
	public void ADragThatLinesGemsUpRemovesThemScoresSpendsAMoveAndRefillsAndTwoTapsThatLineNothingUpGoBack()
	{
		Play(Level("6631231/2362312/3123123/1231231/2312312/3123123/1231231", additional: "545"));
		var reds = new[] { At(0, 0), At(1, 0), At(2, 1) };

		Player.MoveMouse(Point(At(2, 1)));
		Player.Press(KeyCode.Mouse0); Player.Run(1);
		Player.MoveMouse(Point(At(2, 0))); Player.Run(2);
		Player.Release(KeyCode.Mouse0);
		Settle();

		Assert.All(reds, red => Assert.True(red == null));
		Assert.Equal(new[] { 5, 4, 5 }, new[] { At(0, 0).id, At(1, 0).id, At(2, 0).id });
		Assert.Equal(Symbol.WhiteID, At(2, 1).id);
		Assert.DoesNotContain(0, Ids());
		Assert.Equal(10 + 3 * 10, Game.scoresCurrent);
		Assert.Equal(19, Game.steps);
		Assert.Equal("40", Text("Score/Value"));
		Assert.Equal("19", Text("Moves/Value"));

		var ids = Ids();
		var left = At(3, 3);
		Tap(left.gameObject);
		Tap(At(4, 3).gameObject);
		Assert.Same(left, At(4, 3));
		Settle();
		Assert.Same(left, At(3, 3));
		Assert.Equal(ids, Ids());
		Assert.Equal(40, Game.scoresCurrent);
		Assert.Equal(19, Game.steps);
	}

	// Line 3 (10), line 4 (50, the moved gem rises to level 2), line 5 (100, it becomes a brilliant),
	// the corner of five (80, level 2) that is no line besides, two lines of three crossing; a matched
	// level 2 red blasts the square around it, a brilliant swapped with a gem takes its colour off the
	// board. Each gem destroyed scores 10, 100 or 500 by its level.
	[Theory]
	[InlineData("1121", "", 2, 6, 1, 0, 40, 1, 0, 0, 0, 1)]
	[InlineData("..1/1121", "", 2, 5, 0, 1, 50 + 3 * 10, 2, 2, 6, Symbol.GreenID, 2)]
	[InlineData("..1/11211", "", 2, 5, 0, 1, 100 + 4 * 10, 2, 2, 6, Symbol.Brilliant, 3)]
	[InlineData("..1/112/..1/..1", "", 2, 3, 0, 1, 80 + 4 * 10, 2, 2, 6, Symbol.GreenID, 2)]
	[InlineData(".1/121/.1/.1", "", 1, 3, 0, 1, 10 + 10 + 5 * 10, 1, 0, 0, 0, 1)]
	[InlineData("346/662", "2", 2, 5, 0, 1, 10 + 100 + 4 * 10, 1, 0, 0, 0, 1)]
	[InlineData("1.1.1/72.2.1", "", 0, 6, 1, 0, 500 + 2 * 10, 4, 0, 0, 0, 1)]
	public void AFigureScoresRemovesItsGemsAndRaisesTheOneItKeeps(string gems, string levels, int x, int y, int dx, int dy, int score, int gemsLeft, int keptX, int keptY, int keptId, int topLevel)
	{
		Play(Level(gems, levels));
		Swap(x, y, dx, dy);

		Assert.Equal(score, Game.scoresCurrent);
		Assert.Equal(19, Game.steps);
		var colours = Game.fieldManager._gameField.fieldMatrix.SelectMany(c => c).Where(g => g.id > 0).ToList();
		Assert.Equal(gemsLeft, colours.Count);
		Assert.Equal(topLevel, colours.Max(g => g.level));
		if (keptId != 0) Assert.Equal(new[] { keptId, topLevel }, new[] { At(keptX, keptY).id, At(keptX, keptY).level });
	}

	[Fact]
	public void GemsThatFallIntoALineGoOffInTheSameMove()
	{
		Play(Level("2/1/31/122"));
		Swap(1, 5, -1, 0);

		Assert.Equal(40 + 40, Game.scoresCurrent);
		Assert.Equal(19, Game.steps);
		Assert.Equal(new[] { Symbol.UniqueID, Symbol.WhiteID, Symbol.UniqueID }, new[] { At(0, 6).id, At(1, 6).id, At(2, 6).id });
	}

	// A locked gem is not swapped, even into a line; a match takes one lock level off a gem and leaves
	// it, a gem destroyed on a locked cell breaks the cell's lock, and the last level of each counts
	// for its task. A locked gem falls with its lock.
	[Fact]
	public void ALockedGemStaysOutOfSwapsAndAMatchUnlocksItAndBreaksTheCellLockUnderAGem()
	{
		Play(Level("..1/1121", locks: "..1/1", backLocks: ".1", tasks: "\"locked_front\": 3, \"locked_back\": 3"));
		Swap(2, 5, 0, 1);
		Assert.Equal(new[] { Symbol.GreenID, Symbol.YellowID }, new[] { At(2, 5).id, At(2, 6).id });
		Assert.Equal(new[] { 20, 0 }, new[] { Game.steps, Game.scoresCurrent });

		Swap(2, 6, 1, 0);
		Assert.Equal(10 + 2 * 10, Game.scoresCurrent);
		Assert.Equal(new[] { Symbol.GreenID, 0 }, new[] { At(0, 6).id, At(0, 6).lockLevel });
		Assert.Equal(new[] { Symbol.UniqueID, Symbol.GreenID, 1 }, new[] { At(1, 6).id, At(2, 6).id, At(2, 6).lockLevel });
		Assert.Equal(0, Game.fieldManager._gameField.backgroundMatrix[1][6].backgroundLockedCellType);
		Assert.Equal(2, Task(TaskInfo.TaskType.locked_front));
		Assert.Equal(2, Task(TaskInfo.TaskType.locked_back));
	}

	// A special gem that comes to rest on a box is collected, and the gems above fall after it.
	[Fact]
	public void ASpecialGemThatFallsOntoABoxIsCollected()
	{
		Play(Level("...4/...5/...4/......./...1/..12/...1", boxes: "...1", tasks: "\"unique\": 3"));
		Swap(2, 5, 1, 0);

		Assert.Equal(2, Task(TaskInfo.TaskType.unique));
		Assert.Equal(40 + 10, Game.scoresCurrent);
		Assert.Equal(new[] { 4, 5, 4 }, new[] { At(3, 4).id, At(3, 5).id, At(3, 6).id });
	}

	// Column 1 has no spawn cell: its top is the exit of the entry portal at the bottom of column 0.
	[Fact]
	public void GemsPassThroughAPortalToItsExit()
	{
		Play(Level("21/351/41", portalIn: "2", portalOut: "1211111//////"));
		Swap(2, 5, -1, 0);

		Assert.Equal(new[] { 2, 3, 4 }, new[] { At(1, 0).id, At(1, 1).id, At(1, 2).id });
		Assert.All(Enumerable.Range(0, 7), y => Assert.Equal(Symbol.UniqueID, At(0, y).id));
	}

	// A bomb of five moves locks its four neighbours at its fifth move and starts again.
	[Fact]
	public void ABombLocksItsNeighboursWhenItsMovesRunOut()
	{
		Play(Level(".122/.211.b./.122/.211/2122"));
		var bomb = At(5, 3).transform.Find("label").GetComponent<TextMesh>();
		Func<int[]> locks = () => new[] { At(4, 3), At(6, 3), At(5, 2), At(5, 4) }.Select(g => g.lockLevel).ToArray();
		Assert.Equal("5", bomb.text);

		for (int i = 0; i < 4; i++) Swap(0, 6, 1, 0);
		Assert.Equal(16, Game.steps);
		Assert.Equal("1", bomb.text);
		Assert.Equal(new[] { 0, 0, 0, 0 }, locks());

		Swap(0, 6, 1, 0);
		Assert.Equal(15, Game.steps);
		Assert.Equal("5", bomb.text);
		Assert.Equal(new[] { 1, 1, 1, 1 }, locks());
	}

	// The additional matrix drops in, its bottom gem first; then (or for '?') random gems of the
	// colours the level lets fall, here yellow alone.
	[Fact]
	public void TheAdditionalMatrixDropsInBeforeRandomGemsOfTheAllowedColours()
	{
		Play(Level("1/1/21////", additional: "?/4/5", spawns: "010000"));
		Swap(1, 2, -1, 0);

		Assert.Equal(new[] { Symbol.YellowID, Symbol.BlueID, Symbol.VioletID }, new[] { At(0, 0).id, At(0, 1).id, At(0, 2).id });
		Assert.Equal(40, Game.scoresCurrent);
	}

	// After a swap that goes back, three idle seconds show the one move there is by nudging its two
	// gems toward each other; the board stays as it is.
	[Fact]
	public void AfterThreeIdleSecondsTheHintNudgesTheGemsOfAMove()
	{
		Play(Level("1121"));
		var ids = Ids();
		Swap(0, 0, 1, 0);
		Func<Vector3[]> targets = () => Enumerable.Range(0, 49).Select(i => At(i / 7, i % 7).targetPosition).ToArray();
		var rest = targets();

		Player.RunSeconds(2.5f);
		Assert.Equal(rest, targets());
		Until(() => !targets().SequenceEqual(rest));
		var moved = Enumerable.Range(0, 49).Where(i => targets()[i] != rest[i]).ToArray();
		Assert.Equal(new[] { 2 * 7 + 6, 3 * 7 + 6 }, moved);
		Assert.True(At(2, 6).targetPosition.x > rest[2 * 7 + 6].x && At(3, 6).targetPosition.x < rest[3 * 7 + 6].x);
		Player.RunSeconds(1f);
		Assert.Equal(rest, targets());
		Assert.Equal(ids, Ids());
	}

	// With no move left the idle hint deals the same gems out again so that a move stands and no line:
	// only the deals with the greens at (0,6), (1,6) and (3,6) do that.
	[Fact]
	public void WithNoMoveLeftTheSameGemsAreDealtAgainSoThatAMoveStands()
	{
		Play(Level("......3//......4////12.1.1"));
		var gems = new[] { At(0, 6), At(1, 6), At(3, 6), At(5, 6), At(6, 0), At(6, 2) };
		Player.RunSeconds(2f);
		Settle();

		Assert.Equal(new[] { 1, 1, 1 }, new[] { At(0, 6).id, At(1, 6).id, At(3, 6).id });
		Assert.True(gems.ToHashSet().SetEquals(new[] { At(0, 6), At(1, 6), At(3, 6), At(5, 6), At(6, 0), At(6, 2) }));
		Assert.Equal(0, Game.scoresCurrent);
		Assert.Equal(20, Game.steps);
	}
}
