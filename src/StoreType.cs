/// <summary>
/// The goods the store panel sells.
/// </summary>
public enum StoreType
{
	Crystal,
	Mana,
	Live
}
