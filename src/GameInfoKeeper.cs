/// <summary>
/// Session state of the level being played: set when a level is chosen on the map, read by the
/// game scene, its panels and the end-of-level flow. Nothing here is saved.
/// </summary>
public static class GameInfoKeeper
{
	#region Level

	/// <summary>
	/// Number of the chosen level, counted over all locations.
	/// </summary>
	public static int LevelId;

	/// <summary>
	/// The level's JSON, from which FieldManager builds the board and its rules.
	/// </summary>
	public static string MapInput = string.Empty;

	/// <summary>
	/// The level's rules as the map read them; its tasks keep the counts the level asks for.
	/// </summary>
	public static LevelInfo currentlevelInfo;

	/// <summary>
	/// Name of the location of the level, used in analytics events and by the level editor.
	/// </summary>
	public static string LocationName = string.Empty;

	/// <summary>
	/// Index of the level in its location, as text.
	/// </summary>
	public static string MapName = string.Empty;

	/// <summary>
	/// Scene the game returns to when the level is left.
	/// </summary>
	public static string lastLocationName = string.Empty;

	/// <summary>
	/// Index of the location; picks the game field's background.
	/// </summary>
	public static int LocationIndex;

	public static bool IsLastLevelOnLocation;

	public static bool RunTutorial;

	/// <summary>
	/// Set when a first win should go on to the next level.
	/// </summary>
	public static bool RunNext;

	#endregion

	#region Spells

	/// <summary>
	/// Boost ids (from 1) taken into the level.
	/// </summary>
	public static int[] SelectedBoosts = new int[0];

	/// <summary>
	/// Scroll slot (0 to 2) the player chose to buy.
	/// </summary>
	public static int BuySpellIndex;

	#endregion

	#region Counters

	public static int AttemptPerLevel;
	public static float timePerLevelSpent;
	public static int crystalPerLevelSpent;
	public static int manaPerLevelSpent;
	public static int stepsPerLevelSpent;

	#endregion
}
