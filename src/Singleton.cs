/*
 * On the first read, Instance finds the scene's T and caches it. If there is none, it creates a
 * GameObject named after the type and attaches a T.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (T)FindObjectOfType(typeof(T));
				if (FindObjectsOfType(typeof(T)).Length > 1)
				{
					return _instance;
				}
				if (_instance == null)
				{
					var singleton = new GameObject();
					_instance = singleton.AddComponent<T>();
					singleton.name = typeof(T).ToString();
				}
			}
			return _instance;
		}
	}
}
