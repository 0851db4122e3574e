/*
 * Swaps this object's SpriteRenderer sprite by index into one of two sprite arrays.
 */
using UnityEngine;

public class IconController : MonoBehaviour {
    public Sprite[] BoostIconList;
	public Sprite empty;
	public  Sprite[] IconList;

	public void SetIcon(int _iconId){
		if(IconList!=null){
			transform.GetComponent<SpriteRenderer>().sprite = IconList[_iconId];
		}
	}
    public void SetBoostIcon(int _iconId)
    {
        if (IconList != null)
        {
            // Boost ids start at 1, so id 1 maps to BoostIconList[0].
            transform.GetComponent<SpriteRenderer>().sprite = BoostIconList[_iconId-1];
        }
    }
	public Sprite getSelectedIcon(int _iconId){
		return IconList[_iconId];

	}
	/// <summary>
	/// Restores the first entry of IconList.
	/// </summary>
	public void Reset(){
		transform.GetComponent<SpriteRenderer>().sprite = IconList[0];
	}
}
