/*
 * Forwards app lifecycle events to the Supersonic agent: Start reports start and app-started once,
 * and each OnApplicationPause reports pause or resume, logging every call.
 */
using UnityEngine;

public class AnalitycsManager : MonoBehaviour {

	
	// Use this for initialization
	void Start () {
        Supersonic.Agent.start();
		Debug.Log("Supersonic.Agent.start() Rise");
		Supersonic.Agent.reportAppStarted();
		Debug.Log("Supersonic.Agent.reportAppStarted() Rise");
	}
	

	void OnApplicationPause(bool isPaused) {
		if(isPaused) {

			Supersonic.Agent.onPause();
			Debug.Log("Supersonic.Agent.onPause() Rise");

		} else {
			
			Supersonic.Agent.onResume();
			Debug.Log("Supersonic.Agent.onResume() Rise");
		}
	}
}
