/*
 * Shows a crystal count on a flag icon and plays a fade-out in which the flag grows, rises and
 * turns transparent before it is deactivated.
 */
using UnityEngine;
using System.Collections;

public class CrystalsFlagController : MonoBehaviour {

	public int crystalsCount;
	public SpriteRenderer flagIcon;
	public TextMesh label;
	public void SetCrystalsCount(int crystals){
		this.crystalsCount = crystals;
		this.label.text = crystals.ToString();
		// The label text is updated but the label stays hidden after this call.
		label.gameObject.SetActive(false);
	}

	
	public void PlayHideFlagAnimation(){
		StartCoroutine_Auto(HideFlagAnimation());
	}
	
	private IEnumerator HideFlagAnimation(){

		float sizeStep =0.005f;
		float alphaStep = 0.01f;
		float moveUpStep = 0.005f;
		float stepDuration = 0.005f;
		if(flagIcon.gameObject.active){
			// Alpha drops by 0.01 per step, so from full opacity the loop runs about 101 steps,
			// each waiting at least one frame.
			while(flagIcon.color.a>=0){
				label.color -= new Color(0,0,0,alphaStep);
				flagIcon.color -= new Color(0,0,0,alphaStep);
				flagIcon.transform.localScale += new Vector3(sizeStep,sizeStep,0);
				flagIcon.transform.position += new Vector3(0,moveUpStep,0);
				yield return new WaitForSeconds(stepDuration);
			}
			flagIcon.gameObject.SetActive(false);
		}
		yield return null;
	}
}
