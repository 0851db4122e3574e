/*
 * Keeps its GameObject alive across scene loads, applying this again each time it is enabled.
 */
using UnityEngine;

public class TestGemObjectDebug : MonoBehaviour {

	void OnEnable()
	{
        DontDestroyOnLoad(transform.gameObject);
	}

	void OnDestroy()
	{
	}
}
