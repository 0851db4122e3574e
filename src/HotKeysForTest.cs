/*
 * Debug helper: pressing Space wipes all PlayerPrefs data, which includes the levelPassed keys
 * that LobbyManager reads.
 */
using UnityEngine;

public class HotKeysForTest : MonoBehaviour {

	public UIManager.WindowType A_WindowTypeToDraw;
	public UIManager.SmallPopupType D_smallPopupTypeToDraw;
	public UIManager.PopupType S_popupTypeToDraw;
	private static  System.Action pt;

	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Space)){
			
			PlayerPrefs.DeleteAll();
		}
	}
}
