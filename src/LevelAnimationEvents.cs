/*
 * ShowEndGamePopup opens the win or failure pop-up through the application container's UI
 * controller, based on GameManager's level result. It then deactivates its own GameObject;
 * SetVisibilityOff only deactivates.
 */
using UnityEngine;

public class LevelAnimationEvents : MonoBehaviour {

	/// <summary>
	/// Shows the end game popup.
	/// </summary>
	public void ShowEndGamePopup () 
	{
		if (GameManager.Instance.IsLevelWin)
		{
            MagicAcademy.Assets.Content.Scripts.System.ApplicationContainer.Instance.UIController.ShowPopUp(UIPopupTypes.WinLevel);
		}
		else
		{
            MagicAcademy.Assets.Content.Scripts.System.ApplicationContainer.Instance.UIController.ShowPopUp(UIPopupTypes.FailureLevel);
		}

		SetVisibilityOff();
	}

	/// <summary>
	/// Sets the visibility off.
	/// </summary>
	public void SetVisibilityOff()
	{
		gameObject.SetActive(false);
	}
 
}
