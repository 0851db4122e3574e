/*
 * The eight locations, named as their scenes and in map order (location index 1 to 8). Keys of
 * SystemConfig.AllLevelConfigs.
 */
namespace MagicAcademy.Assets.Content.Scripts.System
{
	public enum LevelName
	{
		Location_Academy,
		Location_Ship,
		Location_Trash,
		Location_Winter,
		Location_Mars,
		Location_Underground,
		Location_Fish,
		Location_Bridge
	}
}
