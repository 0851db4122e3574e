/*
 * The panel that offers to buy a spell scroll for crystals; SetSpell picks the scroll by the
 * scroll button's index.
 */
using UnityEngine;

public class UIBuyScrollSpellController : MonoBehaviour
{
	public void InitPanel()
	{
	}

	public void SetSpell(int buttonId)
	{
	}
}
