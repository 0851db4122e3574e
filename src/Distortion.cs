/*
 * Gives the object's material a grab-pass distortion shader textured with distortionMap, then
 * every frame, in edit mode too, pushes Intensity and fixed scroll values into the shader's
 * vectors.
 */
using UnityEngine;
 
[ExecuteInEditMode]
public class Distortion : MonoBehaviour
{
	public Texture2D distortionMap;
	
	public float Intensity = 1;
	
	private void Awake()
	{
		Renderer _renderer = GetComponent<Renderer>();
		_renderer.material.shader = Shader.Find("Custom/GrabPass Distortion");
		_renderer.material.mainTexture = distortionMap;
	}
	
	private void Update()
	{
		Renderer _renderer = GetComponent<Renderer>();
		
		// Only x and y change; z and w keep the material's own values.
		Vector4 _distanceFadeVector = _renderer.material.GetVector("_DistanceFade");
		_distanceFadeVector.x = 1;
		_distanceFadeVector.y = Intensity;
		_renderer.material.SetVector("_DistanceFade", _distanceFadeVector);
		
		Vector4 _intensityAndScrollVector = _renderer.material.GetVector("_IntensityAndScrolling");
		_intensityAndScrollVector.x = 0.1f;
		_intensityAndScrollVector.y = 0.1f;
		_intensityAndScrollVector.z = 0;
		_intensityAndScrollVector.w = 0;
		_renderer.material.SetVector("_IntensityAndScrolling", _intensityAndScrollVector);
	}
}
