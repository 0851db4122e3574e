/*
 * On Start, loads a language container from XML/russian and logs every entry of its TutorialTen,
 * TutorialThirteen and TutorialFourteen description lists, then its boost descriptions, one
 * Debug.Log line per entry.
 */
using UnityEngine;

public class ItemLoader : MonoBehaviour 
{
    public const string path = "items";

	void Start () 
	{
        var container = LanguageContainer.Load("XML/russian");
		
		for (var i = 0; i < container.TutorialTenDescriptionsList.Count; i++)
		{
			Debug.Log(container.TutorialTenDescriptionsList[i]);
		}
		
		for (var i = 0; i < container.TutorialThirteenDescriptionsList.Count; i++)
		{
			Debug.Log(container.TutorialThirteenDescriptionsList[i]);
		}
		
		for (var i = 0; i < container.TutorialFourteenDescriptionsList.Count; i++)
		{
			Debug.Log(container.TutorialFourteenDescriptionsList[i]);
		}
		
		for (var i = 0; i < container.BoostDescriptionsList.Count; i++)
		{
			Debug.Log(container.BoostDescriptionsList[i]);
		}
	}
}
