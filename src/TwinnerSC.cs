/*
 * Rotates the object each frame by AnglePerSecond scaled by frame time, giving a steady spin in
 * degrees per second.
 */
using UnityEngine;

public class TwinnerSC : MonoBehaviour {

	public Vector3 AnglePerSecond;

	// Update is called once per frame
	void Update () 
	{
		transform.Rotate(AnglePerSecond * Time.deltaTime);
	}
}
