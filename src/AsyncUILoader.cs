/*
 * Loads the interface scene picked by the level field additively in the background, keeping this
 * object alive so the coroutine keeps running, then fires the orientation event and destroys
 * itself.
 */
using UnityEngine;
using System.Collections;

public class AsyncUILoader : MonoBehaviour
{
	public LoadLevelType level;

	public enum LoadLevelType
	{
		GameField,
		Lobby,
		Location
	}

	void Start ()
	{
		switch(level)
		{
		case LoadLevelType.GameField:
			StartCoroutine(LoadSceneWithPreloader("AsyncGamefieldUIScene"));
			break;
		case LoadLevelType.Lobby:
			// Lobby and Location both load the same scene.
			StartCoroutine(LoadSceneWithPreloader("AsyncLocationUIScene"));
			break;
		case LoadLevelType.Location:
			StartCoroutine(LoadSceneWithPreloader("AsyncLocationUIScene"));
			break;
		}
	}

	public IEnumerator LoadSceneWithPreloader (string scene)
	{
		yield return null;
		yield return null;
		// Keeps this object, and the coroutine it runs, alive if another scene load happens first.
		DontDestroyOnLoad(gameObject);
		
		var loader = Application.LoadLevelAdditiveAsync(scene);
		loader.allowSceneActivation = true;		
		
		while (!loader.isDone)
		{
			yield return null;
			yield return null;
		}
		
		
		// Runs only once the load reports done, so the new interface gets the event.
		OrientationController.OnChangeOrientationEvent.Invoke();
		yield return null;
		Destroy(gameObject);
	}
}
