/*
 * Debug tool that changes a particle system's start colour from the keyboard. Releasing W steps
 * forward and A steps back through blue, green, yellow and red.
 */
using UnityEngine;

public class TestparticleSystem : MonoBehaviour {

	public ParticleSystem testPS;
	int colorIndex = 0;
	int lastColorIndex = 0;

	// Use this for initialization
	void Start () 
	{
	    if (testPS == null) 
		{
			Debug.LogError("Not set Particle System!");
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// up
		if (Input.GetKeyUp (KeyCode.W))
		{
			// The index runs from 0 to 3: W from 3 wraps to 0, and A from 0 wraps to 3.
			if(colorIndex < 3)
				colorIndex++;
			else 
				colorIndex = 0;
		}

		// down
		if (Input.GetKeyUp (KeyCode.A))
		{
			if(colorIndex > 0)
				colorIndex--;
				else 
					colorIndex = 3;
		}



		if (lastColorIndex != colorIndex)
		{
			switch (colorIndex) 
			{
			case 0:
				testPS.startColor = Color.blue;
			break;
			case 1:
				testPS.startColor = Color.green;
			break;
			case 2:
				testPS.startColor = Color.yellow;
			break;
			case 3:
				testPS.startColor = Color.red;
			break;
			}
		}
	}
}
