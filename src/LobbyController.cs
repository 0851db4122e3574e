/*
 * Wires the lobby button so a click logs and loads the location for the currently loaded level
 * index, but only when the background is not being dragged.
 */
using UnityEngine;

public class LobbyController : MonoBehaviour {
	public SpriteWidgetController button;
	// Use this for initialization
	void Start () {
		button.InitButton(button.inactive, button.hover, button.locked, button.active,()=>{if (!BackgroundController.isDragged) {Debug.Log (string.Format ("[{0}][Start]LoadScene(\"Location\")", GetType ().Name));
                Singleton<MagicAcademy.Assets.Content.Scripts.System.ApplicationContainer>.Instance.LoadLocation(Singleton<MagicAcademy.Assets.Content.Scripts.System.ApplicationContainer>.Instance.GetIndexOfLoadedLevel());
		}});
	}
	

}
