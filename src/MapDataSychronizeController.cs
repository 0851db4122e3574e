/*
 * Synchronises the player's map data; the purchase manager waits for isConnected before it starts
 * billing.
 */
using UnityEngine;

public class MapDataSychronizeController : MonoBehaviour {

	public static bool isConnected;
}
