/// <summary>
/// Crystal bonus of the levels that give one when they are next to play: the first level of each
/// location after the first (locations hold 20 levels). levelId[i] earns crystals[i].
/// </summary>
public static class LevelCrystalsKeeper
{
	public static int[] levelId = { 21, 41, 61, 81, 101, 121, 141 };
	public static int[] crystals = { 10, 20, 30, 40, 50, 60, 70 };
}
