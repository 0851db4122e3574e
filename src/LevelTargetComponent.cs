/*
 * A level target's icon; for a "use this spell" target SpellParts show the spell's two runes.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelTargetComponent : MonoBehaviour
{
	public Image[] SpellParts = new Image[0];
}
