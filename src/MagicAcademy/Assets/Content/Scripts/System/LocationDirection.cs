/*
 * The arrow pressed on the location panel: the location before or after the current one.
 */
namespace MagicAcademy.Assets.Content.Scripts.System
{
	public enum LocationDirection
	{
		Left,
		Right
	}
}
