/// <summary>
/// The uGUI popups UIController opens and closes. Default means no popup is open; the others
/// follow the order UIController lists their prefabs in, and each casts to its own int key.
/// </summary>
public enum UIPopupTypes
{
	Default,
	LevelTargetsPanel,
	ClosedSpellInfo,
	NoLive,
	BuyScrollSpell,
	HowToPlay,
	NewSpell,
	Sale,
	OnlyCloseButton,
	Tutorial,
	DailyBonus,
	EndMoves,
	SpellBook,
	Map,
	Option,
	CrystalStore,
	ManaStore,
	LiveStore,
	StartLevel,
	WinLevel,
	FailureLevel,
	Location,
	Level,
	Pause,
	ChangeLanguage
}
