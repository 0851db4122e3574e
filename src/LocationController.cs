/*
 * One location in the Lobby. LobbyManager unlocks it once the player's level reaches
 * availableFromLevel, and plays its clouds when it opens; the board and labels are its children.
 */
using UnityEngine;

public class LocationController : MonoBehaviour {

	public int availableFromLevel;

	public Animator clouds;
}
