/*
 * The panel where the player picks the game's language.
 */
using UnityEngine;

public class UICnageLanguageController : MonoBehaviour
{
	public void InitPanel()
	{
	}
}
