/*
 * Spins child transforms, each around one randomly chosen axis and direction, at 200 degrees per
 * second. Start gives each transform a mode from 0 to 5: modes 0–2 turn negatively about x, y or
 * z, and modes 3–5 turn positively about the same axes. The root's own transform comes first from
 * GetComponentsInChildren, so index 0 is skipped and only descendants spin.
 */
using UnityEngine;
using UnityEngine.UI;

public class RotationAroundAxis : MonoBehaviour 
{
	Transform[] _stones;
	float[] _currentRotation;
	int[] _shift;
	int shift;
	
	float _spin_speed = 200f; // Множитель скорости вращения

	// Use this for initialization
	void Start () 
	{
		_stones = GetComponentsInChildren<Transform>();
		_currentRotation = new float[_stones.Length];
		_shift = new int[_stones.Length];
		for ( int index = 0; index < _shift.Length; index++ )
		{
			// Random.Range with integer bounds excludes the maximum, so the values run from 0 to
			// 5, one for each mode in RotateObjects.
			_shift[index] = Random.Range(0, 6);
			Debug.Log(_shift[index]);
		}
	}	
	
	// Update is called once per frame
	void Update () 
	{
		if(_stones.Length > 0)
			RotateObjects();
	}
	
	void RotateObjects() 
	{
		for(int i = 1; i < _stones.Length; i++)
		{			
			Vector3 rotation = Vector3.zero;
			
			switch (_shift[i]) 
			{
			case 0:
				// rot [x+] left	
				GetCurreentRotation(ref _currentRotation[i], true);
				rotation = new Vector3(_currentRotation[i],0,0);
				break;	
			case 1:
				GetCurreentRotation(ref _currentRotation[i], true);
				rotation = new Vector3(0,_currentRotation[i],0);
				break;	
			case 2:
				GetCurreentRotation(ref _currentRotation[i], true);
				rotation = new Vector3(0,0,_currentRotation[i]);
				break;
			case 3:
				GetCurreentRotation(ref _currentRotation[i], false);
				rotation = new Vector3(_currentRotation[i],0,0);
				break;
			case 4:
				GetCurreentRotation(ref _currentRotation[i], false);
				rotation = new Vector3(0,_currentRotation[i],0);
				break;			
			case 5:
				GetCurreentRotation(ref _currentRotation[i], false);
				rotation = new Vector3(0,0,_currentRotation[i]);
				break;
			}
			
			// This sets the world rotation, replacing any rotation the child had, with the angle
			// placed on a single axis.
			if(_stones[i] != null)
				_stones[i].rotation = Quaternion.Euler(rotation.x, rotation.y, rotation.z);

		}
	}

    /// <summary>
    /// The angle changes by 200 × deltaTime each frame, about 3.33 degrees at 60 fps. The % 360
    /// keeps it within (−360, 360), and its sign follows the direction.
    /// </summary>
    void GetCurreentRotation(ref float currentRotation, bool left)
	{
		if(left)
			currentRotation -= _spin_speed * Time.deltaTime;
		else
		 	currentRotation += _spin_speed * Time.deltaTime;

		currentRotation = currentRotation % 360;
	}
}
