/*
 * Animates a lightning line by swapping its texture at random, and stretches the line from this
 * object toward a world point.
 */
using UnityEngine;

public class LightingController : MonoBehaviour {
	

	public Texture2D[]  lightingTextures;
	
	public int 	        frameRate = 2;
	int 				currentFrameCount;

	void FixedUpdate () 
	{
		
		currentFrameCount ++;
		
		// With frameRate 2, a new random texture is set on every second fixed step.
		if( currentFrameCount == frameRate )
		{
			currentFrameCount = 0;
			
			GetComponent<LineRenderer>().material.mainTexture = lightingTextures[ Random.Range(0, lightingTextures.Length) ];
		}
		
	}

	public void SetPositions(Vector3 endPosition)
	{
		if (endPosition == Vector3.zero)
			return;
		
		GetComponent<LineRenderer>().SetPosition(0, Vector3.zero);
		
		Transform temp = transform.parent;
		transform.parent = null;
		
		transform.localScale = Vector3.one;
		
		Vector3 direction = Vector3.zero;
		
		// World x and y offsets become line x and z, so going from (0,0) to (3,4) gives the end
		// point (3,0,-4).
		direction.x = -( transform.position - endPosition ).x;
		direction.z = ( transform.position - endPosition ).y;
		direction.y = 0;

		float width = Vector3.Distance(transform.position, endPosition) * 0.5f; ;
		// A distance of 5 gives 2.5, which is clamped to 1.1.
		width = Mathf.Clamp(width, 1.0f, 1.1f);
		
		GetComponent<LineRenderer>().SetPosition(1, 	direction);
		GetComponent<LineRenderer>().SetWidth(width,width);
		
		transform.parent = temp;
	}
}
