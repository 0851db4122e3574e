/*
 * Moves the object along MoveAxis at Speed units per second from its starting local position,
 * adding a sine offset along CurveAxis. With the defaults it drifts 0.5 along x each second and
 * bobs ±0.5 on y.
 */
using UnityEngine;

public class SineCurveSC : MonoBehaviour {

	public float Speed = 0.5f;
	public float Frequency = 20.0f;
	public float Amplitude = 0.5f;
	public float Phase = 0.0f;
	public Vector3 CurveAxis = new Vector3(0,1,0);
	public Vector3 MoveAxis = new Vector3(1,0,0);
	private Vector3 pos;
	
	void Start () 
	{
		pos = transform.localPosition;
	}
 
	void Update () 
	{
		pos += MoveAxis * Time.deltaTime * Speed;
		
		transform.localPosition = pos + CurveAxis * Mathf.Sin (Time.time*Frequency + Phase) * Amplitude;
	}
}
