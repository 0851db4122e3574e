/*
 * Builds a scrollable two-column board of up to 20 user entries from FbHolder data. InitBoard
 * stores the target rect and the list choice, then starts the Init coroutine. Init waits for
 * FbHolder to exist and be ready, picks the list and calls Draw. Draw lays out each slot, and
 * DrawCurrent instantiates and fills one prefab per slot, recording it in currentPrefubList.
 * SwitchText and ClampListPosition work on those recorded entries and on startPosition and
 * ListHeight, so they only do anything after Draw has run.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class LeadersBoardController : MonoBehaviour 
{
	public enum FacebookUserLists { none,Friends,InvitableFriends,LeaderBoardList, SelfUser};
	public List<FbUserInfoKeeper> friends = new List<FbUserInfoKeeper>();
	public List<FbUserInfoKeeper> invitable = new List<FbUserInfoKeeper>();
	public List<FbUserInfoKeeper> leaderboard = new List<FbUserInfoKeeper>();
	public List<FbUserInfoKeeper> selectedList = new List<FbUserInfoKeeper>();
	/// <summary>
	/// Instantiated entry roots in draw order. Draw destroys and clears them before rebuilding, and
	/// the scroll methods read the first and last of them to get the list height.
	/// </summary>
	public List<Transform> currentPrefubList = new List<Transform>();
	
	public Rect boardRect;
	public UserInfo userProfile;
	/// <summary>
	/// Vertical distance between the first and last entry backgrounds; this is the scroll range
	/// ClampListPosition uses.
	/// </summary>
	float ListHeight;
	/// <summary>
	/// World y of this board right after the last Draw, used as the lower scroll limit.
	/// </summary>
	float startPosition;
	
	public Rect rect;
	
	FacebookUserLists currentList;
	
	//PREFAB
	public Transform LeaderBoardPrefab;
	
	SpriteMask mask;
	
	void OnEnable()
	{
	}
	
	void Awake()
	{
		// Requires a SpriteMask on the parent, because Draw calls it after every rebuild.
		mask = transform.parent.GetComponent<SpriteMask>();
	}
	
	
	/// <summary>
	/// Loads the data asynchronously; Draw then replaces the previously drawn entries.
	/// </summary>
	public void InitBoard(Rect _boardRect, FacebookUserLists listName)
	{
		boardRect = _boardRect;
		currentList = listName;
		
		// Each call starts a new coroutine; a previous one that is still waiting keeps running.
		StartCoroutine(Init());
	}
	
	IEnumerator Init()
	{
        
		// Polls once per frame until FbHolder has an instance. Without a login the coroutine ends
		// here and nothing is drawn.
		while(FbHolder.Instance == null)
		{
			yield return null;
		}

        if (FbHolder.Instance.isLogined == false) yield break;

		// Requests the data, then waits for both readiness flags before reading any list.
		FbHolder.Instance.InitLeaderboard();
		
		//while not sync
		while(FbHolder.Instance.getRemoveReadyState() == false)
		{
			yield return null;
		}
		
		while(FbHolder.Instance.getReadyState() == false)
		{
			yield return null;
		}
		
		friends = FbHolder.Instance.getFriendList();
		invitable = FbHolder.Instance.getInvitableFriendList();
		leaderboard = FbHolder.Instance.getLeaderboardList();
		userProfile = FbHolder.Instance.getUserProfileData();
		
		
		// Chooses the list to draw; none leaves selectedList as it was. SelfUser builds a
		// one-entry list from the profile fields.
		switch(currentList)
		{
		case FacebookUserLists.Friends:
				selectedList = friends;
			break;
		case FacebookUserLists.InvitableFriends:
				selectedList = invitable;
			break;
		case FacebookUserLists.LeaderBoardList:
				selectedList = leaderboard;
			break;
		case FacebookUserLists.SelfUser:
				FbUserInfoKeeper user = new FbUserInfoKeeper();
				user.id = userProfile.id;
				user.firstName = userProfile.firstName;
				user.lastName = userProfile.lastName;
				user.scores = userProfile.scores;
				user.avatarURL = userProfile.avatarURL;
				
				selectedList.Clear();
				selectedList.Add(user);
			break;
		}
		
		Draw();
	}
	
	
	void Draw()
	{
		// Destroys the previously drawn entries first so a redraw never stacks them, even when two
		// loads overlap.
		for(int index = 0; index < currentPrefubList.Count; index++)
		{
			GameObject.Destroy(currentPrefubList[index].gameObject);
		}
		
		currentPrefubList.Clear();
		
		// At most 20 entries, which is 10 rows of two.
		int maxLenth = Mathf.Clamp(selectedList.Count,0,20);
		
		for(int index = 0; index < maxLenth; index++ )
		{
			// Even indexes fill the left column and odd indexes the right one, sharing the row of
			// index-1. Example with yMin 0 and height 1000: indexes 0 and 1 sit at y 50 and
			// indexes 2 and 3 at y 240. Each box is 195 tall, and x starts at 4% or 51% of the
			// width.
			if(index % 2 == 0)
			{
				float tmp = boardRect.yMin + boardRect.height*0.05F + boardRect.height * 0.095F * index;
				Rect userBgRect = new Rect(
					boardRect.xMin + boardRect.width * 0.04F, 
					tmp,
					boardRect.width * 0.45F,
					boardRect.height * 0.195F
					);
				
				DrawCurrent(userBgRect,index);
			
			}
			else
			{
				float tmp = boardRect.yMin + boardRect.height*0.05F + boardRect.height * 0.095F *(index - 1);
				Rect userBgRect = new Rect(
					boardRect.xMin + boardRect.width * 0.51F, 
					tmp,
					boardRect.width * 0.45F,
					boardRect.height * 0.195F
					);
				
				DrawCurrent(userBgRect,index);
			}
		}
		
		mask.update();
		// Recorded after layout so that ClampListPosition scrolls relative to the position the
		// entries were drawn at.
		startPosition = transform.position.y;
		
		if(currentPrefubList.Count > 0)
		{
			// Signed here; ClampListPosition recomputes it as an absolute value.
			ListHeight = currentPrefubList[currentPrefubList.Count - 1].transform.FindChild("bg").position.y - currentPrefubList[0].transform.FindChild("bg").position.y;
		}
		else
		{
			ListHeight = 0;
		}
	
	}
	
	void DrawCurrent(Rect _userBgRect,int _index)
	{
        if (selectedList.Count < _index)
        {
            return;
        }

		// Each entry is a fresh prefab parented to this board, so it moves when the board scrolls.
		Transform currentUserPrefab = (GameObject.Instantiate(LeaderBoardPrefab , Vector3.zero, Quaternion.identity)) as Transform;
		currentUserPrefab.parent = transform;
		
		// Place User background as Rect in leaderboard
		Transform userBg = currentUserPrefab.transform.FindChild("bg");
		// The background fills the slot at z 0, while the icon below uses z -1.
		SpriteToRect.Convert(_userBgRect,0,userBg);
		
		//ICON
		Transform userIcon = currentUserPrefab.transform.FindChild("icon");
		// Square icon half the slot height, inset by 10% of the width and 20% of the height; its
		// label shows the 1-based rank.
		SpriteToRect.Convert(new Rect(
			_userBgRect.xMin + _userBgRect.width * 0.1F, 
			_userBgRect.yMin + _userBgRect.height * 0.2F,
			_userBgRect.height * 0.5F,
			_userBgRect.height * 0.5F
			),-1,userIcon);
		
		userIcon.transform.FindChild("label").GetComponent<TextMesh>().text = ""+(_index + 1);
		//END ICON

		//Additional info (name and scores)
		Rect userRect = new Rect(
			_userBgRect.xMin + _userBgRect.width * 0.18F, 
			_userBgRect.yMin + _userBgRect.height * 0.1F,
			_userBgRect.height * 0.7F,
			_userBgRect.height * 0.7F
			);
		
		// A new UserInfo is added on every draw to the Notification child of the background, and
		// it copies the fields of the entry at this index.
		UserInfo userInfo = userBg.transform.FindChild("Notification").gameObject.AddComponent<UserInfo>();
		
		userInfo.enabled = true;
		userInfo.id = selectedList[_index].id;
		userInfo.firstName = selectedList[_index].firstName;
		userInfo.lastName = selectedList[_index].lastName;
		userInfo.scores = selectedList[_index].scores;
		userInfo.avatarURL = selectedList[_index].avatarURL;
		
		// Starts at zero scale. The getPicture callback reapplies the font materials and
		// repositions and resizes the name label.
		userInfo.transform.localScale = Vector3.zero;
		userIcon.transform.GetChild(0).localScale = Vector3.zero;
		
		userInfo.getPicture(delegate() 
		                    { 
			Material userIconTextMaterial = userIcon.transform.FindChild("label").GetComponent<TextMesh>().font.material;
			userIcon.transform.FindChild("label").GetComponent<Renderer>().material = userIconTextMaterial;
			
			Material userNameTextMaterial = userBg.transform.FindChild("Notification").transform.FindChild("label").GetComponent<TextMesh>().font.material;
			userBg.transform.FindChild("Notification").transform.FindChild("label").GetComponent<Renderer>().material = userNameTextMaterial;
			
			userIcon.transform.FindChild("label").localScale = Vector3.one;
			
			userBg.transform.FindChild("Notification").transform.FindChild("label").GetComponent<TextMesh>().characterSize = 0.075F;
				  userBg.transform.FindChild("Notification").transform.FindChild("label").GetComponent<TextMesh>().fontSize = 25;
			userBg.transform.FindChild("Notification").transform.FindChild("label").localPosition = 
				new Vector3(
					0.47F, 0.33F,-0.1F
					);
			
			
			userBg.transform.FindChild("Notification").localPosition = 
				new Vector3(-3.5F, 0.25F, -0.1F);
			
				} );
		
		// The button comes from the same Notification object that the UserInfo was added to.
		SpriteButton userBtn = (userInfo.transform as Transform).GetComponent<SpriteButton>();
		userInfo.button = userBtn;
		
		userInfo.AllowOverrideData();
        userInfo.SetEvent(delegate() { Debug.Log("click"); });

		userInfo.transform.localScale = Vector3.zero;
		// Square click area of 70% of the slot height, offset by 18% of the width and 10% of the
		// height.
		userInfo.buttonRect = userRect;

        string _name = selectedList[_index].firstName;
        //keep the text before the first space
        for (int i = 0; i < _name.Length; i++)
        {

            if (_name[i] == ' ')
            {
                _name = _name.Remove(i);
            }
        }
        // Shows the first name and, on the next line, the score in a larger rich-text size.
        userInfo.transform.FindChild("label").GetComponent<TextMesh>().text = _name + "\n <size=35>" + userInfo.scores + "</size>";
		
		currentPrefubList.Add(currentUserPrefab);
	}
	
	public void SwitchText(float _yMin, float _yMax)
	{
		// Clamps first so that visibility is judged at the final position.
		ClampListPosition();
		
		for(int index = 0; index < currentPrefubList.Count; index++)
		{
			
			Transform user = currentPrefubList[index].transform.FindChild("bg").FindChild("Notification").transform.FindChild("label").transform;
			Transform icon = currentPrefubList[index].transform.FindChild("icon").transform.FindChild("label").transform;
			
			// Labels whose world y falls outside [_yMin, _yMax] are hidden together with their
			// rank label; the backgrounds stay visible.
			if(user.position.y < _yMin || user.position.y > _yMax)
			{
				user.gameObject.SetActive(false);
				icon.gameObject.SetActive(false);
			}
			else
			{
				user.gameObject.SetActive(true);
				icon.gameObject.SetActive(true);
			}
		}
	}
	
	public void ClampListPosition()
	{
		if(currentPrefubList.Count > 0)
		{
			ListHeight = Mathf.Abs(currentPrefubList[currentPrefubList.Count-1].transform.FindChild("bg").position.y - currentPrefubList[0].transform.FindChild("bg").position.y);
			// Keeps y between startPosition and startPosition + ListHeight and resets x to 0.
			// Example: with a start of 2 and a height of 6, y 9 becomes 8 and y 1 becomes 2.
			transform.position = new Vector3(0.0F,Mathf.Clamp(transform.position.y, startPosition, ListHeight + startPosition),transform.position.z);
		}
		
	}
	
}
