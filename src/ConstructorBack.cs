/*
 * Persists across scene loads and draws a BACK button that clears orientation-change subscribers,
 * loads SplashScene, empties GameInfoKeeper.MapInput and then destroys its own object.
 */
using UnityEngine;
using MagicAcademy.Assets.Content.Scripts.System;

public class ConstructorBack : MonoBehaviour
{

	
	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	void OnGUI()
	{
		if (GUI.Button(new Rect(25, 10, 100, 50), "BACK"))
		{
			OrientationController.OnChangeOrientationEvent = null;
			Debug.Log(string.Format("[{0}][OnGUI]LoadScene(\"SplashScene\")", GetType().Name));
			ApplicationContainer.Instance.SceneManager.LoadScene("SplashScene");
            GameInfoKeeper.MapInput = string.Empty;
			Destroy(gameObject);
		}
	}
}
