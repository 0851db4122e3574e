/*
 * Adds nothing to SpriteButton and works only as a separate component type with the same behavior.
 */
using UnityEngine;

public class SpriteToggleButton : SpriteButton
{

}
