/// <summary>
/// One goal of a level: how many of a kind to clear. value counts down in play, startValue keeps
/// what the level asked for.
/// </summary>
public class TaskInfo
{
	/// <summary>
	/// Task kinds, named as the keys of the level's "tasksPerLevel". The int value is the index of
	/// the task's icon.
	/// </summary>
	public enum TaskType
	{
		green,
		yellow,
		white,
		blue,
		violet,
		red,
		level2_green,
		level2_yellow,
		level2_white,
		level2_blue,
		level2_violet,
		level2_red,
		level3,
		unique,
		locked_front,
		locked_back,
		useBoost
	}

	public TaskType taskType;
	public int value;
	public int startValue;

	public TaskInfo(TaskType taskType, int value)
	{
		this.taskType = taskType;
		this.value = value;
		this.startValue = value;
	}
}
