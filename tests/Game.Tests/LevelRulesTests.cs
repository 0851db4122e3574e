// The level's rules as FieldManager reads them from the level JSON.
using UnityEngine;
using Xunit;

public class LevelRulesTests : EngineTest
{
	/// <summary>
	/// The level holds an empty matrixInfo and one rulesPerLevel block: 25 steps, three score
	/// thresholds, tasks under the keys "Red" and "locked_back", boost id 4 and six
	/// forbiddenSymbols flags of which only white is false.
	/// </summary>
	const string Level = @"{""matrixInfo"":{},""rulesPerLevel"":{""title"":""t"",""description"":""d"",""stepsPerLevel"":25,
		""scoresRequired"":[1000,2000,3000],""tasksPerLevel"":{""Red"":12,""locked_back"":3},""useBoostWithId"":4,
		""forbiddenSymbols"":{""green"":true,""yellow"":true,""white"":false,""blue"":true,""violet"":true,""red"":true}}}";

	static FieldManager Load(string level)
	{
		// A camera tagged MainCamera is made before FieldManager is added, and MapInput is set
		// first, so the new component can find both when it starts.
		new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		GameInfoKeeper.MapInput = level;
		return new GameObject("GameManager").AddComponent<FieldManager>();
	}

	[Fact]
	public void TheLevelJsonGivesMovesScoresTasksAndColours()
	{
		LevelInfo info = Load(Level).getAdditionalLevelInfo();

		Assert.Equal(25, info.stepsPerLevel);
		Assert.Equal(new[] { 1000, 2000, 3000 }, info.scoresRequired);
		// The JSON key is "Red" but the lookup is TaskType.red, so this expects task keys to match
		// regardless of case.
		Assert.Equal(12, info.getTaskValue(TaskInfo.TaskType.red));
		Assert.Equal(3, info.getTask(TaskInfo.TaskType.locked_back).value);
		// Blue is absent from tasksPerLevel, so getTask must give null rather than a task of value
		// zero.
		Assert.Null(info.getTask(TaskInfo.TaskType.blue));
		Assert.Equal(4, info.useBoostWithId);
		Assert.False(info.forbiddenSymbols["white"]);
		Assert.True(info.forbiddenSymbols["red"]);
	}

	[Fact]
	public void ALevelWithoutRulesHasNoTasks()
	{
		// Without rulesPerLevel a LevelInfo still comes back, with an empty task list and zero
		// steps.
		LevelInfo info = Load(@"{""matrixInfo"":{}}").getAdditionalLevelInfo();

		Assert.Empty(info.tasksPrelevel);
		Assert.Equal(0, info.stepsPerLevel);
	}
}
