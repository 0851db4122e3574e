/*
 * The panel that tells about a spell the player has not opened yet; SetSpell picks it by its rune
 * id.
 */
using UnityEngine;

public class UIClosedSpellInfoController : MonoBehaviour
{
	public void InitPanel()
	{
	}

	public void SetSpell(int runeId)
	{
	}
}
