/*
 * Builds a row, a column or a two-column grid of user entries from a prefab, and fills each entry
 * from one of four data sources copied from FbHolder. DrawLeaderboard stores the layout settings.
 * On the first call it starts loadFacebookData and draws only if FbHolder is already ready. In
 * that case the coroutine runs to completion before its first yield, so the lists are filled
 * before Draw reads them. Later calls only reposition existing items through RefreshLeaderboard.
 * setArrangementType writes the shared iconRect for one index, and the caller reads it right
 * after.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LeaderboardController : MonoBehaviour {
	/// <summary>
	/// Each type picks the list Draw reads, and none draws nothing; with arrangement none,
	/// setArrangementType leaves iconRect as it was.
	/// </summary>
	public enum leaderBoardType {none, friends, invitable, leaderboard, userProfile}
	public enum arrangementType {none, horizontal, vertical, horizontalInTwoColumn}
	public leaderBoardType currentleaderBoardType;
	public arrangementType currentArrangementType;
	
	public Transform facebookUserPrefab;
	public int maxUsers;
	public Rect leaderboardRect;
	public List<Transform> leaderboardItems;	
	public float userIconWidth;
	public float offset;
	/// <summary>
	/// Scratch layout for the item being placed; it is overwritten per index and copied into each
	/// UserInfo.
	/// </summary>
	Rect iconRect;
	float positionDisplase;
	bool isDrawed;
	
	public float columnOffset;
	
	public List<FbUserInfoKeeper> friends = new List<FbUserInfoKeeper>();
	public List<FbUserInfoKeeper> invitable = new List<FbUserInfoKeeper>();
	public List<FbUserInfoKeeper> leaderboard = new List<FbUserInfoKeeper>();
    public UserInfo userProfile;
	
	public void setLeaderboardRect(Rect leaderboard){
		leaderboardRect = leaderboard;
	}
	
	/// <summary>
	/// Every call overwrites all layout fields, so a refresh with new values moves existing items.
	/// </summary>
	public void DrawLeaderboard(int _maxUsers, leaderBoardType type, arrangementType _arrangementType, Rect _leaderboardRect, float _offset, float _columnOffset, float _iconSize){
       
		currentArrangementType = _arrangementType;
		leaderboardRect = _leaderboardRect;
		userIconWidth = _iconSize;
		offset = _offset;
		columnOffset = _columnOffset;
		currentleaderBoardType = type;
		maxUsers = _maxUsers;
		// No items means nothing was drawn yet, including after ClearLeaderBoardList.
		if(leaderboardItems.Count == 0){
			init();
			if(FbHolder.Instance != null&&FbHolder.Instance.getReadyState() == true&&isDrawed == false){
				Draw();
			}
		}
		else{			  
			RefreshLeaderboard();
		}
	}
	
	/// <summary>
	/// Walks items by index so each gets the same slot as when drawn, then re-enables its UserInfo
	/// and rebuilds its button with the avatar sprite in all four states.
	/// </summary>
	public void RefreshLeaderboard(){
		for(int i=0; i<leaderboardItems.Count; i++) {
			setArrangementType(currentArrangementType, i);
			UserInfo information = leaderboardItems[i].transform.GetComponent<UserInfo>();
			information.enabled = true;
			information.AllowOverrideData();			
			if(information.button != null)	information.InitButton(information.avatarSprite, information.avatarSprite, information.avatarSprite, information.avatarSprite, iconRect, -5f, delegate() {
				Debug.Log("+");
			});
		}
	}
	
	/// <summary>
	/// Applies fixed local offsets: name at (2, 0.8), score at (2, 0), and the score font at 96.
	/// </summary>
	public void SetTextPositionRight(){
		for(int i=0; i<leaderboardItems.Count; i++) {
			leaderboardItems[i].transform.FindChild("label").localPosition = new Vector3(2f, 0.8f, 0);
			leaderboardItems[i].transform.FindChild("label_score").localPosition = new Vector3(2f, 0f, 0);
			leaderboardItems[i].transform.FindChild("label_score").GetComponent<TextMesh>().fontSize = 96;
		}
	}
	
	void Draw(){
		switch(currentleaderBoardType){
		case leaderBoardType.userProfile:
		{
            // The profile is a single entry, so it always takes slot 0; its score only goes into
            // the label text, not the UserInfo.
            setArrangementType(currentArrangementType, 0);
			Transform user = Instantiate(facebookUserPrefab, Vector3.zero, Quaternion.identity) as Transform;
            user.parent = transform;
            UserInfo information = user.gameObject.AddComponent<UserInfo>();
            information.enabled = true;

            information.buttonRect = iconRect;	
            information.id = userProfile.id;
            information.avatarURL = userProfile.avatarURL;
            information.firstName = userProfile.firstName;
            information.lastName = userProfile.lastName;

            information.getPicture();

            user.transform.FindChild("label").GetComponent<TextMesh>().text = "" + userProfile.firstName;
            user.transform.FindChild("label_score").GetComponent<TextMesh>().text = "" + userProfile.scores;

            leaderboardItems.Add(user);
            break;
		}
		case leaderBoardType.friends:
			// Sorted by score, highest first, before slots are assigned.
			friends = SortArray(friends);
			// Clamps to the list size, for example maxUsers 10 with 4 friends draws 4.
			if(maxUsers >= friends.Count) maxUsers = friends.Count;
			
			for(int i=0; i<maxUsers; i++) {
				if(friends[i] != null){
					setArrangementType(currentArrangementType, i);
					Transform user = Instantiate(facebookUserPrefab, Vector3.zero, Quaternion.identity) as Transform;
					user.parent = transform;
					
					UserInfo information = user.gameObject.AddComponent<UserInfo>();
					
					information.enabled = true;
					
					information.buttonRect = iconRect;	
					information.id = friends[i].id;
					information.avatarURL = friends[i].avatarURL;
				    information.firstName = friends[i].firstName;
					information.lastName = friends[i].lastName;
					information.scores = friends[i].scores;
					
					information.getPicture();
	
					user.transform.FindChild("label").GetComponent<TextMesh>().text = "" + friends[i].firstName;
					user.transform.FindChild("label_score").GetComponent<TextMesh>().text = "" + friends[i].scores;	

					leaderboardItems.Add(user);
				}else{
					Debug.Log("friends[i] == null");
				}
			}
			break;
		// Invitable users are drawn in list order without sorting, and their avatars load through
		// a separate method.
		case leaderBoardType.invitable:
			
			if(maxUsers >= invitable.Count) maxUsers = invitable.Count;
			
			for(int i=0; i<maxUsers; i++) {
				Debug.Log("draw");
				setArrangementType(currentArrangementType, i);
				Transform user = Instantiate(facebookUserPrefab, Vector3.zero, Quaternion.identity) as Transform;
				user.parent = transform;
				
				UserInfo information = user.gameObject.AddComponent<UserInfo>();
				
				information.enabled = true;
				
				information.buttonRect = iconRect;	
				information.id = invitable[i].id;
				information.avatarURL = invitable[i].avatarURL;
			    information.firstName = invitable[i].firstName;
				information.lastName = invitable[i].lastName;

				information.LoadInvitableUserAvatar();

				user.transform.FindChild("label").GetComponent<TextMesh>().text = "" + invitable[i].firstName;
				user.transform.FindChild("label_score").GetComponent<TextMesh>().text = "" + invitable[i].scores;	

				leaderboardItems.Add(user);
			}
			break;
        case leaderBoardType.leaderboard:
            if (maxUsers >= leaderboard.Count)
                maxUsers = leaderboard.Count;

            for (int i = 0; i < maxUsers; i++)
            {
                if (leaderboard.Count < i)
                {
                    return;
                }
                setArrangementType(currentArrangementType, i);
                Transform user = Instantiate(facebookUserPrefab, Vector3.zero, Quaternion.identity) as Transform;
                user.parent = transform;

                UserInfo information = user.gameObject.AddComponent<UserInfo>();

                information.enabled = true;

                information.buttonRect = iconRect;
                information.id = leaderboard[i].id;
                information.avatarURL = leaderboard[i].avatarURL;
                information.firstName = leaderboard[i].firstName;
                information.lastName = leaderboard[i].lastName;

                information.getPicture();
                information.scores = leaderboard[i].scores;

                // Keeps only the first word, including its trailing space, so "Ann Lee" becomes
                // "Ann ".
                string temp = leaderboard[i].firstName;
                char[] myCharArray = temp.ToCharArray();
                string tempString = string.Empty;
                for (int j = 0; j < myCharArray.Length; j++)
                {
                    tempString += myCharArray[j];
                    if (myCharArray[j] == ' ')
                    {
                        break;
                    }
                }

                temp = tempString;
                user.transform.FindChild("label").GetComponent<TextMesh>().text = temp;
                // Scores are assigned straight to the text here, so they are strings, which
                // SortArray parses as integers.
                user.transform.FindChild("label_score").GetComponent<TextMesh>().text = leaderboard[i].scores;
                leaderboardItems.Add(user);

                Debug.Log("leaderboard[i].avatarURL - " + leaderboard[i].avatarURL);
            }
			break;
		}
		// Set even when a list was empty and no item was added.
		isDrawed = true;		
	}
	
	public void init(){
		isDrawed = false;
		// The coroutine only starts on an active object; otherwise the lists keep whatever they
		// held.
		if(gameObject.active) StartCoroutine(loadFacebookData());	
	}
	
	/// <summary>
	/// Polls once per frame until FbHolder exists, gives up if not logged in, waits for readiness,
	/// and then replaces all four data fields at once.
	/// </summary>
	private IEnumerator loadFacebookData()
	{		
		while(FbHolder.Instance == null) yield return null;
        if (FbHolder.Instance.isLogined == false)
        {
			yield break;
		}

		while(FbHolder.Instance.getReadyState() == false) yield return null;

        friends = FbHolder.Instance.getFriendList();
        invitable = FbHolder.Instance.getInvitableFriendList();
        userProfile = FbHolder.Instance.getUserProfileData(); 
        leaderboard = FbHolder.Instance.getLeaderboardList();
	}
	
	/// <summary>
	/// For index i with offset 50 and yMin 10, horizontal places x at xMin + 50i, and vertical
	/// places y at 10 + 50i. For two columns, even i sits at xMin, and odd i sits at xMin +
	/// columnOffset on the same row as i−1: i=2 and i=3 both get y 110.
	/// </summary>
	public void setArrangementType(arrangementType _type, int displaseIndex){
		switch(_type){
		case arrangementType.horizontal:		
			positionDisplase = leaderboardRect.xMin + offset*displaseIndex;
			iconRect = new Rect(positionDisplase, leaderboardRect.yMin, userIconWidth, userIconWidth );
			break;
		case arrangementType.horizontalInTwoColumn:		
			if(displaseIndex%2==0){			
				positionDisplase = leaderboardRect.yMin + offset*displaseIndex;
				iconRect = new Rect(leaderboardRect.xMin, positionDisplase, userIconWidth, userIconWidth );		
			}else{
				positionDisplase = leaderboardRect.yMin + offset*(displaseIndex-1);
				iconRect = new Rect(leaderboardRect.xMin+columnOffset, positionDisplase, userIconWidth, userIconWidth );		
			}
			break;	
		case arrangementType.vertical:		
			positionDisplase = leaderboardRect.yMin + offset*displaseIndex;
			iconRect = new Rect(leaderboardRect.xMin, positionDisplase, userIconWidth, userIconWidth );		
			break;
		}
	}
	
	/// <summary>
	/// Destroys the GameObjects before clearing the list, so no drawn item is left behind.
	/// </summary>
	public void ClearLeaderBoardList(){
		for(int i=0; i<leaderboardItems.Count; i++) {
			Destroy(leaderboardItems[i].gameObject);
		}		
		leaderboardItems.Clear();	
	}
	
	
	
	/// <summary>
	/// Swaps in place on the passed list, so the caller's list is reordered as well. A score string
	/// that isn't numeric makes Convert.ToInt32 throw.
	/// </summary>
	public static List<FbUserInfoKeeper>  SortArray(List<FbUserInfoKeeper> array) {
		
		List<FbUserInfoKeeper> tempList = new List<FbUserInfoKeeper>();
		for(int x=0;x<array.Count;x++){
			if(array[x]==null){
				Debug.Log("Sorting error");
				array.RemoveAt(x);
			}else{
				// Comparing x against every y and swapping when x is larger yields descending
				// order. For example, [3,7,5] becomes [7,3,5] at x=1 and [7,5,3] at x=2.
				for(int y=0;y<array.Count;y++){
					if(System.Convert.ToInt32(array[x].scores) > System.Convert.ToInt32(array[y].scores)){
						FbUserInfoKeeper ob = array[x];
						array[x] = array[y];
						array[y] = ob;
					}
				}
			}
		}
		
		// The returned list is a separate List holding the same entries.
		for(int i=0;i<array.Count;i++){
			tempList.Add(array[i]);
		}
		return tempList;
	}
}
