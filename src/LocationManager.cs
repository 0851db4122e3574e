/*
 * Level selection on a location: runLevelAction starts the chosen level.
 */
using System;
using UnityEngine;

public class LocationManager : MonoBehaviour {

	public static LocationManager Instance;

	public Action runLevelAction;

	void Awake()
	{
		Instance = this;
	}
}
