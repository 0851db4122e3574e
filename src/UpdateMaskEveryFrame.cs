/*
 * Calls update on the sibling SpriteMask every frame, fetching the component again each time.
 */
using UnityEngine;

public class UpdateMaskEveryFrame : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        GetComponent<SpriteMask>().update();
	}
}
