/*
 * Keeps the child TextMesh named label from stretching, and repeats this on enable, after a short
 * delay and on each orientation change.
 */
using UnityEngine;

public class LabelResizeController : MonoBehaviour {
	TextMesh label;
	private void OnEnable() {
		Invoke("ReSizeLabel", 0.025f);
		ReSizeLabel();
	}
	
	void Start () {		
		Invoke("ReSizeLabel", 0.025f);
		OrientationController.OnChangeOrientationEvent += this.ReSizeLabel;
	}
	
	public void ReSizeLabel() {
		if (transform.FindChild("label")) {
			label = transform.FindChild ("label").GetComponent<TextMesh> ();	
			// Unparenting keeps its world scale, so x here is world width.
			label.transform.parent = null;
			label.transform.localScale = new Vector3 (label.transform.localScale.x, label.transform.localScale.x, 1f);
			label.transform.parent = transform;		
		}
	}
}
