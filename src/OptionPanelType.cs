/// <summary>
/// Where the options panel is opened from: the level (pause) or the location hub.
/// </summary>
public enum OptionPanelType
{
	LevelPanel,
	LocationPanel
}
