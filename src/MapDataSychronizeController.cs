/*
 * Tells whether the game is connected: the purchase manager waits for isConnected before it starts
 * billing. The connection counts as up once the device has a working network.
 */
using System.Net.NetworkInformation;
using UnityEngine;

public class MapDataSychronizeController : MonoBehaviour {

	public static bool isConnected;

	void Update()
	{
		if (!isConnected)
		{
			isConnected = NetworkInterface.GetIsNetworkAvailable();
		}
	}
}
