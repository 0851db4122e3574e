using System.Collections.Generic;

/// <summary>
/// Rules of one level, as the level's "rulesPerLevel" gives them: moves, the three star scores,
/// the tasks, the spell a useBoost task asks for and the colours of the spawn.
/// </summary>
public class LevelInfo
{
	public string title = string.Empty;
	public string description = string.Empty;
	public int stepsPerLevel;
	public int[] scoresRequired = new int[3];
	public List<TaskInfo> tasksPrelevel = new List<TaskInfo>();
	public int useBoostWithId;
	public Dictionary<string, bool> forbiddenSymbols = new Dictionary<string, bool>();

	/// <summary>
	/// Sets the count of a task kind: a kind already listed takes the new count, a new kind goes
	/// to the end of the list, and a count of 0 or less takes the kind out (the level setup passes
	/// 0 for every field left empty).
	/// </summary>
	public void AddTask(TaskInfo.TaskType taskType, int value)
	{
		TaskInfo task = getTask(taskType);
		if (value <= 0)
		{
			tasksPrelevel.Remove(task);
		}
		else if (task != null)
		{
			task.value = value;
			task.startValue = value;
		}
		else
		{
			tasksPrelevel.Add(new TaskInfo(taskType, value));
		}
	}

	/// <summary>
	/// The task of this kind, or null when the level has none.
	/// </summary>
	public TaskInfo getTask(TaskInfo.TaskType taskType)
	{
		return tasksPrelevel.Find(task => task.taskType == taskType);
	}

	/// <summary>
	/// The count still asked for this kind, 0 when the level has no such task.
	/// </summary>
	public int getTaskValue(TaskInfo.TaskType taskType)
	{
		TaskInfo task = getTask(taskType);
		return task != null ? task.value : 0;
	}
}
