/*
 * Restarts Prefab by deactivating and reactivating it every TimeToRespawn seconds; with the
 * default of 0 it restarts every frame.
 */
using UnityEngine;

public class PrefabStateSwitcher : MonoBehaviour 
{
	public GameObject Prefab;
	public float TimeToRespawn = 0f;

	private float _pastTime;

	// Update is called once per frame
	void Update ()
	{
		_pastTime += Time.deltaTime; 

		if(_pastTime >= TimeToRespawn)
		{
			Prefab.SetActive(false);
			Prefab.SetActive(true);
			_pastTime = 0f;
		}
	}

}
