/// <summary>
/// What the reward panel hands out: a new spell or a crystal bonus.
/// </summary>
public enum NewSpellPanelType
{
	Spell,
	Crystal
}
