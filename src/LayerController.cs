using UnityEngine;

public class LayerController : MonoBehaviour {

	public int sortingOrder = 1;
	// Use this for initialization

	void Start () {
		// Applied once at Start, so later edits to sortingOrder have no effect.
		GetComponent<Renderer>().sortingOrder = sortingOrder;
	}
}
