/*
 * Drives the lobby map of locations. Start derives progress from PlayerPrefs and
 * PlayerInfoIO.level, labels unlocked locations, and either centres the view or plays the unlock
 * scenario. Update turns vertical swipes into steps of selectedLocationIndex and eases this
 * transform toward targetPosition, calling background.ClampPosition after moves. The unlock
 * coroutines set the static isInputLock while they move the view, and they fade the board sprites
 * of the newest unlocked location through fixed child paths.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MagicAcademy.Assets.Content.Scripts.Model.Leaderboard.Controller;

public class LobbyManager : MonoBehaviour {
	/// <summary>
	/// Index lookups below treat availableFromLevel as rising along this array.
	/// </summary>
	public LocationController[] locationsList;
	public BackgroundController background;

	public Vector3 targetPosition;
	private int selectedLocationIndex=0;
	/// <summary>
	/// Static, so one lock is shared by every instance; while it is true, Update skips everything
	/// except the M key.
	/// </summary>
	public static bool isInputLock;

	private int startPosition;


	public int[] pasedlevelsonLoc;

	void Awake(){
		
		// Recentres on the current location, with no easing, whenever the orientation changes.
		OrientationController.OnChangeOrientationEvent+=LookAtCurrentLocation;
	}
	// Use this for initialization
	void Start () {
				GameInfoKeeper.RunNext=false;
				// This counts consecutive positive levelPassed_N keys from 0 and then steps back
				// one, so when keys 0 to 2 are set the result is 2, and when none are set it is
				// -1.
				int levelPassed=0;
				while(PlayerPrefs.GetInt("levelPassed_"+levelPassed)>0){
					levelPassed++;
				}
				levelPassed--;
				
				int level = PlayerInfoIO.level;
				for(int i=0; i<locationsList.Length; i++){
					if(level >= locationsList[i].availableFromLevel){
						// The last location is skipped because its span needs the next location's
						// threshold.
						if(i+1>=locationsList.Length)break;
						//difference between passed level and current location available level
						int difPassed = levelPassed-locationsList[i].availableFromLevel;
						//difference between current location available from level and next location available from level
						int difLoc = locationsList[i+1].availableFromLevel - locationsList[i].availableFromLevel;
						// The label shows levels passed within the location over its span, capped
						// at the span: with thresholds 10 and 25, levelPassed 18 gives "8/15" and
						// 30 gives "15/15".
						if(levelPassed>=locationsList[i].availableFromLevel){
							if(difPassed>difLoc){
								difPassed=difLoc;
								locationsList[i].transform.FindChild("LocationInfoBoard").FindChild("location_enable").FindChild("label").GetComponent<TextMesh>().text = difPassed+"/"+difLoc;
							}else{
								locationsList[i].transform.FindChild("LocationInfoBoard").FindChild("location_enable").FindChild("label").GetComponent<TextMesh>().text = difPassed+"/"+difLoc;
							}
						}
					}else{
						// Locations the player's level has not reached get their whole progress
						// board hidden.
						locationsList[i].transform.FindChild("LocationInfoBoard").FindChild("location_enable").gameObject.SetActive(false);
					}
				}
				
				HideCloud();
				// After the last level of a location, the unlock scenario runs unless levelPassed
				// is already past the newest location's threshold.
				if(GameInfoKeeper.IsLastLevelOnLocation){
					if(levelPassed>locationsList[GetIndexOfLastAvaibleLocation()].availableFromLevel)
						LookAtCurrentLocation();
					else
						RunChangeLocationScenario();
				}else{
					LookAtCurrentLocation();
				}
				
				// First-level case: the newest board starts transparent with its label hidden, the
				// clouds play, and the shield fades in after 2.6 seconds.
				if(levelPassed==0){
					LocationController location =locationsList[GetIndexOfLastAvaibleLocation()];
					Color fadedColor = new Color(1,1,1,0);
					location.transform.FindChild("LocationInfoBoard").FindChild("location_enable").FindChild("Lobby_location_enable").GetComponent<SpriteRenderer>().color=fadedColor;
					location.transform.FindChild("LocationInfoBoard").FindChild("location_enable").FindChild("Lobby_location_enable_glow_01").GetComponent<SpriteRenderer>().color=fadedColor;
					location.transform.FindChild("LocationInfoBoard").FindChild("location_enable").FindChild("Lobby_location_enable_glow_02").GetComponent<SpriteRenderer>().color=fadedColor;
					location.transform.FindChild("LocationInfoBoard").FindChild("location_enable").FindChild("Lobby_location_back").GetComponent<SpriteRenderer>().color=fadedColor;
					location.transform.FindChild("LocationInfoBoard").FindChild("location_enable").FindChild("label").gameObject.SetActive(false);
					location.clouds.gameObject.SetActive(true);
					location.clouds.SetBool("play",true);
					StartCoroutine_Auto(CloudsAnimationSound());
					StartCoroutine_Auto(LocationShieldAnimation(2.6f));
				}
	}
	/// <summary>
	/// Looks at current location.
	/// </summary>
	private void LookAtCurrentLocation(){
		int level = PlayerInfoIO.level;
						LocationController currentLoc=locationsList[0];
						int availableFromLevel = locationsList[0].availableFromLevel;
						// The loop stops before the last entry, matching the swipe bound in
						// Update, so the final location is never chosen here.
						for(int i=0; i<locationsList.Length-1; i++){
							if(level >= locationsList[i].availableFromLevel){
								currentLoc = locationsList[i];
								selectedLocationIndex=i;
							}
						}
						// This jumps there with no easing, using the negated location position
						// while keeping this transform's z.
						targetPosition = -currentLoc.transform.position;
						targetPosition.z=transform.position.z;
						transform.position = targetPosition;
						background.ClampPosition();
	}



	/// <summary>
	/// The unlock scenario uses this overload to start from the location just before the newest
	/// one.
	/// </summary>
	private void LookAtCurrentLocation(int _selectet){
		int level = PlayerInfoIO.level;
		LocationController currentLoc=locationsList[0];
		int availableFromLevel = locationsList[0].availableFromLevel;
		currentLoc = locationsList[_selectet];
		selectedLocationIndex=_selectet;
		
		targetPosition = -currentLoc.transform.position;
		targetPosition.z=transform.position.z;
		transform.position = targetPosition;
		background.ClampPosition();
	}
	/// <summary>
	/// Gets the index of last avaible location.
	/// </summary>
	/// <returns>The index of last avaible location.</returns>
	public int GetIndexOfLastAvaibleLocation(){
		int level = PlayerInfoIO.level;
		int counter=0;
		// Counts the locations the level reaches and subtracts one, so thresholds 0, 10, 25 with
		// level 12 give index 1, and reaching none gives -1.
		for(int i=0; i<locationsList.Length; i++){
			if(level >= locationsList[i].availableFromLevel){
				counter++;
			}
		}
		return counter-1;
	}

	// Update is called once per frame
	void Update () {
		if(Input.GetKey(KeyCode.M)){
			HideCloud();
		}

		if (!isInputLock) {

						for (int i=0; i<locationsList.Length; i++) {
								if (BackgroundController.isDragged) {
									// Layer 2 is Unity's Ignore Raycast layer, so a drag does not
									// register as a tap on a location.
									locationsList [i].gameObject.layer = 2;
								} else {
									locationsList [i].gameObject.layer = 0;
								}
						}
				
						if (Input.GetKeyDown (KeyCode.Mouse0)) {
							startPosition = (int)Input.mousePosition.y;
			
						}
			
						if (Input.GetKeyUp (KeyCode.Mouse0)) {
			
							int delta = startPosition - (int)Input.mousePosition.y;			
			

							// A swipe must exceed 10% of the shorter screen side, which is 108
							// pixels on a 1920 by 1080 screen.
							if (Mathf.Abs (delta) > (Screen.width>Screen.height?Screen.height * 0.1f : Screen.width * 0.1f)) {
				
								// A positive delta means the pointer moved down and advances the
								// index, which stays between 0 and Length - 2.
								if (delta > 0) {
					if (selectedLocationIndex + 1 < locationsList.Length-1) {
										selectedLocationIndex++;
									
									}
								} else {
									if (selectedLocationIndex - 1 >= 0) {
										selectedLocationIndex--;
									}
								}

					LocationController targetLoc = locationsList [selectedLocationIndex];
					targetPosition = transform.position - targetLoc.transform.position;
					targetPosition.z = transform.position.z;
				
							}
			
				background.ClampPosition();
						}

						if (!Input.GetKey (KeyCode.Mouse0)) {
								// Easing runs only while the button is up and covers 10% of the
								// remaining gap per frame, so it depends on frame rate.
								transform.position = Vector3.Lerp (transform.position, targetPosition, 0.1f);
				
				
				background.ClampPosition();
						}
				}
	}
	//Looking for nearest location
	private void TargetAtNearest(){
		float sqrDistance = Mathf.Infinity;
		for(int i=0; i<locationsList.Length; i++){
			// Comparing squared distances avoids square roots, and on a tie the earlier index
			// wins.
			float dist = (Camera.main.transform.position - locationsList[i].transform.position).sqrMagnitude;
			if(dist<sqrDistance){
				sqrDistance = dist;
				targetPosition = transform.position - locationsList[i].transform.position;;
			}
		}
	}
	/// <summary>
	/// Runs the change location scenario.
	/// </summary>
	public void RunChangeLocationScenario(){
		// Start's HideCloud turned these clouds off, so they are shown again before the animation.
		locationsList[GetIndexOfLastAvaibleLocation()].transform.FindChild("clouds").gameObject.SetActive(true);
		StartCoroutine_Auto(runChangeLocationScenario());
	}
	/// <summary>
	/// Runs the change location scenario.
	/// </summary>
	/// <returns>The change location scenario.</returns>
	private IEnumerator runChangeLocationScenario(){
		isInputLock=true;
		// The board starts invisible so that LocationShieldAnimation can fade it in.
		Color fadedColor = new Color(1,1,1,0);
		locationsList[GetIndexOfLastAvaibleLocation()].transform.FindChild("LocationInfoBoard").FindChild("location_enable").FindChild("Lobby_location_enable").GetComponent<SpriteRenderer>().color=fadedColor;
		locationsList[GetIndexOfLastAvaibleLocation()].transform.FindChild("LocationInfoBoard").FindChild("location_enable").FindChild("Lobby_location_enable_glow_01").GetComponent<SpriteRenderer>().color=fadedColor;
		locationsList[GetIndexOfLastAvaibleLocation()].transform.FindChild("LocationInfoBoard").FindChild("location_enable").FindChild("Lobby_location_enable_glow_02").GetComponent<SpriteRenderer>().color=fadedColor;
		locationsList[GetIndexOfLastAvaibleLocation()].transform.FindChild("LocationInfoBoard").FindChild("location_enable").FindChild("Lobby_location_back").GetComponent<SpriteRenderer>().color=fadedColor;
		locationsList[GetIndexOfLastAvaibleLocation()].transform.FindChild("LocationInfoBoard").FindChild("location_enable").FindChild("label").gameObject.SetActive(false);
		LookAtCurrentLocation(GetIndexOfLastAvaibleLocation()-1);
		yield return new WaitForSeconds(0.4f);
		LocationController currentLocation = locationsList[GetIndexOfLastAvaibleLocation()];
		targetPosition = transform.position - currentLocation.transform.position;
		targetPosition.z=transform.position.z;
	
		currentLocation.clouds.SetBool("play",true);
		StartCoroutine_Auto(CloudsAnimationSound());
		Vector3 direction = targetPosition-transform.position;
		// The pan takes 150 equal per-frame steps, which is about 2.5 seconds at 60 frames per
		// second.
		int animationSpeed=150; 
		for(int i=0; i<animationSpeed; i++){
			transform.position += (direction/animationSpeed);
			background.ClampPosition();
			yield return null;
		}
		selectedLocationIndex=GetIndexOfLastAvaibleLocation();
		// The final snap removes step drift, and the index update makes later swipes start from
		// the shown location.
		transform.position = targetPosition;
		background.ClampPosition();
		yield return null;
		yield return new WaitForSeconds(0.3f);
		StartCoroutine_Auto(LocationShieldAnimation(0));
		// Input unlocks while the shield animation is still running.
		isInputLock=false;
		yield return null;
	}
	/// <summary>
	/// Locations the shield animation.
	/// </summary>
	/// <returns>The shield animation.</returns>
	/// <param name="_seconds">delay.</param>
	private IEnumerator LocationShieldAnimation(float _seconds){
		yield return new WaitForSeconds(_seconds);
		float glowAlphachanel = 0;
		// The glow rises by 0.04 alpha per frame, taking about 25 frames; then the ring and sound
		// start and the shield fades in by 0.05 per frame, taking about 20 frames, before the
		// label returns.
		while(glowAlphachanel<1f){
			glowAlphachanel+=0.04f;
			Color _color = new Color(1,1,1,glowAlphachanel);
			locationsList[GetIndexOfLastAvaibleLocation()].transform.FindChild("LocationInfoBoard").FindChild("location_enable").FindChild("Lobby_location_enable_glow_01").GetComponent<SpriteRenderer>().color=_color;
			locationsList[GetIndexOfLastAvaibleLocation()].transform.FindChild("LocationInfoBoard").FindChild("location_enable").FindChild("Lobby_location_enable_glow_02").GetComponent<SpriteRenderer>().color=_color;
			yield return null;
		}
		
		float shieldInfoAlphaChanel = 0;
		locationsList[GetIndexOfLastAvaibleLocation()].transform.FindChild("LocationInfoBoard").FindChild("location_enable").FindChild("glow_ring").gameObject.SetActive(true);
		SoundManager.Instance.PlayLocationTringSoundEvent();
		while(shieldInfoAlphaChanel<1f){
			shieldInfoAlphaChanel+=0.05f;
			Color _color = new Color(1,1,1,shieldInfoAlphaChanel);
			locationsList[GetIndexOfLastAvaibleLocation()].transform.FindChild("LocationInfoBoard").FindChild("location_enable").FindChild("Lobby_location_enable").GetComponent<SpriteRenderer>().color=_color;
			locationsList[GetIndexOfLastAvaibleLocation()].transform.FindChild("LocationInfoBoard").FindChild("location_enable").FindChild("Lobby_location_back").GetComponent<SpriteRenderer>().color=_color;
			yield return null;
		}
		
		locationsList[GetIndexOfLastAvaibleLocation()].transform.FindChild("LocationInfoBoard").FindChild("location_enable").FindChild("label").gameObject.SetActive(true);

	}
	/// <summary>
	/// Hides the cloud.
	/// </summary>
	public void HideCloud(){
		int level = PlayerInfoIO.level;
		// Locations the level has not reached keep their clouds.
		for(int i=0; i<locationsList.Length; i++){
			if(level >= locationsList[i].availableFromLevel){
				locationsList[i].transform.FindChild("clouds").gameObject.SetActive(false);
			}
		}
	}
	/// <summary>
	/// Clouds the animation sound.
	/// </summary>
	/// <returns>The animation sound.</returns>
	private IEnumerator CloudsAnimationSound(){
		// The choir sound starts half a second after the clouds animation is triggered.
		yield return new WaitForSeconds(0.5f);
		SoundManager.Instance.PlayLocationChoirSoundEvent();
		
	}
}
