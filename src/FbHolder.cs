/*
 * Wraps the Facebook SDK in one scene component, reachable through the static Instance. It
 * initialises the SDK and logs in with read permissions. It then sends parallel Graph requests for
 * the profile, invitable friends, friends with scores and the app leaderboard. Each response
 * callback rebuilds its own list and sets its own ready flag, so callers poll getReadyState or
 * getNotificationsReadyState instead of getting a callback. Score posting, life requests, handling
 * of incoming requests and their deletion all go through FB.API or FB.AppRequest. The getters hand
 * out the live lists, which are replaced, not cleared, on each reload.
 */
using UnityEngine;
using Facebook.Unity;
using System.Collections.Generic;
using Facebook.MiniJSON;
using System;
using System.Linq;


public class FbHolder : MonoBehaviour 
{
	private static Facebook.Unity.FacebookDelegate<Facebook.Unity.ILoginResult> _AuthCallbackPublish;
	public static FbHolder Instance;

	private List<FbUserInfoKeeper> friends = new List<FbUserInfoKeeper>();
	private List<FbUserInfoKeeper> invitable = new List<FbUserInfoKeeper>();
	private List<FbUserInfoKeeper> leadeboard = new List<FbUserInfoKeeper>();
	private List<FbNotificationInfoKeeper> notifications = new List<FbNotificationInfoKeeper>();
	private int avatarSize;
	
	/// <summary>
	/// Each ready flag is cleared when its request is sent and set only by a callback that
	/// succeeds; on an error response it stays false, so getReadyState stays false until the data
	/// is requested again.
	/// </summary>
	private bool isFriendsreadyReady;
	private bool isInvitableReady;
	private bool isLeaderboardReady;
	private bool isProfileReady;
	private bool isNotificationsReady;
	private bool isReady;
	private UserInfo userProfile;
	/// <summary>
	/// True while a delete started by removeNotificationByID has not yet answered.
	/// </summary>
	private bool isAwaitingForRemove;
	/// <summary>
	/// Set when FBLogin runs before the SDK is initialised, so the init callback LogIn goes on into
	/// the login dialog instead of stopping.
	/// </summary>
	private bool loginAfterInit;

	public bool isLogined
	{
		get
		{
			return FB.IsLoggedIn;
		}
	}
	void Awake()
	{
		// Each Awake overwrites the static, so Instance points at whichever FbHolder woke most
		// recently.
		Instance = this;
	}

	void Update (){
		// Pressing P posts a fixed score of 23 through SetScores.
		if(Input.GetKeyDown(KeyCode.P))
		{
			SetScores(23);
		}
	}
	
	void Start () 
	{
		Init();
	}

	/// <summary>
	/// Replaces userProfile with a fresh UserInfo on every call, so a reference taken earlier from
	/// getUserProfileData is no longer updated. LogIn is also the init callback, so the same path
	/// runs whether or not the SDK was already initialised.
	/// </summary>
	public void Init()
	{
		userProfile = new UserInfo(); 
		
		if (!FB.IsInitialized) 
		{
			FB.Init(LogIn, OnHideUnity,null);
		} 
		else 
		{
			LogIn();
		}
	}
	
	/// <summary>
	/// Loads data quietly for an existing session; otherwise it opens the login dialog only if
	/// FBLogin asked for it, so a plain Start never prompts the player.
	/// </summary>
	private void LogIn()
	{
		if (FB.IsLoggedIn)
		{
			Debug.Log("FB.IsLoggedIn");

			InitData(256);
		}
		else if (loginAfterInit)
		{
			FBLogin();
		}
		
		
	}

	public void FBLogin()
	{
		FB.ActivateApp();
		
		var perms = new List<string>(){"public_profile", "user_friends"};
		// If the SDK is not ready, the login is deferred: Init runs FB.Init with LogIn as its
		// callback, and LogIn sees loginAfterInit and calls FBLogin again.
		if (FB.IsInitialized) 
		{
			FB.LogInWithReadPermissions(perms, AuthCallback);
		}
		else
		{
			loginAfterInit = true;
			Init();
		}
	}
	
	private void OnHideUnity (bool isGameShown)
	{
		if (isGameShown)
		{
			
		}
		else 
		{
			
		}
	}
	
	/// <summary>
	/// Any login result is accepted. Data loads only if the SDK now reports a session, so a
	/// cancelled or failed login does nothing.
	/// </summary>
	private void AuthCallback (ILoginResult result)
	{

		if (FB.IsLoggedIn)
		{
			InitData(256);
		}
	}

	private void LogCallback(IResult response)
	{
	}

	/// <summary>
	/// The four requests run independently and may finish in any order. size sets the requested
	/// picture size in pixels, which is 256 on both login paths. isNotificationsReady is not
	/// touched here.
	/// </summary>
	public void InitData(int size)
	{

		isLeaderboardReady = false;
		isFriendsreadyReady = false;
		isInvitableReady = false;
		isProfileReady = false;
		avatarSize = size;

		FB.API("/me?fields=id,first_name,last_name", HttpMethod.GET, InitProfileDataCallback);
		FB.API("/me?fields=email,invitable_friends.fields(first_name,last_name,id,picture.width(" + size + ").heigth(" + size + "))", HttpMethod.GET, InitInvitableFriendList);
		FB.API("/me?fields=friends.fields(score,first_name,last_name,id,picture.width(" + size + ").heigth(" + size + "))", Facebook.Unity.HttpMethod.GET, InitFriendListresponse);
		// Uses the overload without a limit, so the whole /app/scores list is loaded.
		InitLeaderboard();
	}
	private void InitProfileDataCallback(Facebook.Unity.IGraphResult result)
	{
		if (result.Error != null)
		{
			Debug.Log("Error at getProfileData");
			return;
		};

		Dictionary<string, string> dict = Util.DeserializeJSONProfile(result.RawResult);
		
		userProfile.id = dict["id"];
		userProfile.firstName = dict["first_name"];
		userProfile.lastName = dict["last_name"];
		// The score is reset to "0" before InitScores asks for the stored one, so a player with no
		// score entry keeps "0".
		userProfile.scores = "0";
		InitScores();

		
		isProfileReady = true;
	}

	public void Feed(string contentURL, string contentTitle, string contentDescription, string photoURL)
	{
		// Both strings are parsed with Uri, so each must be an absolute URL.
		FB.ShareLink(new Uri(contentURL), contentTitle, contentDescription, new Uri(photoURL), LogCallback);
	}
	
	public void Share()
	{
		FB.ShareLink(null, string.Empty, string.Empty, null, null);
	}

	public void InviteFriends(string _message, string _title)
	{
		string message = _message;
		// Recipients are left null here; the overload below fills to with a single id.
		string[] to = null;
		List<object> filters = null;
		string[] exclude_ids = null;
		int? max_recipients = null;
		string data = string.Empty;
		string title = _title;

		Debug.Log("INVITE");
		FB.AppRequest(message, to, filters, exclude_ids, max_recipients, data, title, LogCallback);
	}
	
	public void InviteFriends(string id, string _message, string _title)
	{
		string message = _message;
		string[] to = new string[] {id};
		List<object> filters = null;
		string[] exclude_ids = null;
		int? max_recipients = null;
		string data = string.Empty;
		string title = _title;
		FB.AppRequest(message, to, filters, exclude_ids, max_recipients, data, title, LogCallback);
	}
	
	public void InitInvitableFriendList(Facebook.Unity.IGraphResult response)
	{	
		if (response.Error != null)
		{
			Debug.Log("Error at InitInvitableFriendList \n" + response.Error);
			return;
		};

		// The list is replaced, not cleared, so a reference returned earlier by
		// getInvitableFriendList keeps the old entries.
		invitable = new List<FbUserInfoKeeper>();
		List<object> jsonList = Util.DeserializeJSONFriends(response.RawResult);
		for (int i = 0; i < jsonList.Count; i++)
		{
			Dictionary<string, object> dict = jsonList[i] as Dictionary<string, object>;
			FbUserInfoKeeper newFiend = new FbUserInfoKeeper();
			newFiend.id = Convert.ToString(dict["id"]);
			newFiend.firstName = Convert.ToString(dict["first_name"]);
			newFiend.lastName = Convert.ToString(dict["last_name"]);
			string avatar = Util.DeserializePictureURLObject(dict["picture"]);
			newFiend.avatarURL = avatar;
			invitable.Add(newFiend);
		}
		isInvitableReady = true;
	}
	
	public void InitFriendsList(int avatarSize)
	{
		isFriendsreadyReady = false;

		FB.API("/me?fields=friends.fields(score,first_name,last_name,id,picture.width(" + avatarSize + ").heigth(" + avatarSize + "))", Facebook.Unity.HttpMethod.GET, InitFriendListresponse);
	}
	
	private void InitFriendListresponse(Facebook.Unity.IGraphResult response)
	{
		if (response.Error != null)
		{
			Debug.Log("Error at InitFriendList");
			return;
		}

		friends = new List<FbUserInfoKeeper>();
		List<object> jsonList = Util.DeserializeJSONFriends(response.RawResult);
		for (int i = 0; i < jsonList.Count; i++)
		{
			Dictionary<string, object> dict = jsonList[i] as Dictionary<string, object>;
			FbUserInfoKeeper newFiend = new FbUserInfoKeeper();	
			if(newFiend == null)
			{
				Debug.Log((FbUserInfoKeeper)null);
			}
			newFiend.id = Convert.ToString(dict["id"]);
			newFiend.firstName = Convert.ToString(dict["first_name"]);
			newFiend.lastName = Convert.ToString(dict["last_name"]);
			newFiend.scores = "0";
			// A friend with no score field keeps "0". When the field is present, only the first
			// entry of score.data is read: {"score":{"data":[{"score":120}]}} gives "120".
			if (dict.ContainsKey("score"))
			{
				Dictionary<string, object> sDict = dict["score"] as Dictionary<string, object>;
				List<object> data = sDict["data"] as List<object>;
				Dictionary<string, object> da = data[0] as Dictionary<string, object>;
				newFiend.scores = Convert.ToString(da["score"]);
			}
			friends.Add(newFiend);
		}
		isFriendsreadyReady = true;
	}


	/// <summary>
	/// After the POST, InitScoresCallback reads /me/scores again whatever the outcome, so
	/// userProfile.scores follows the server's value rather than the argument.
	/// </summary>
	public void SetScores(int scores)
	{
		var scoreData = new Dictionary<string, string>{{ "score", scores.ToString()}};
		FB.API("/me/scores", HttpMethod.POST, InitScoresCallback, scoreData);
	}

	public void InitScores(string usetID)
	{
		// The reply goes only to LogCallback, which ignores it.
		FB.API("/" + usetID + "/scores?fields=score", Facebook.Unity.HttpMethod.GET, LogCallback);
	}

	private void InitScoresCallback(Facebook.Unity.IResult response)
	{
		InitScores();
	}
	
	public void InitScores()
	{
		FB.API("/me/scores?fields=score", Facebook.Unity.HttpMethod.GET, UserScoresRequest);
	}
	
	private void UserScoresRequest(Facebook.Unity.IResult result)
	{
		var dict = MiniJSON.Json.Deserialize(result.RawResult) as Dictionary<string,object> ;
		List<object> scoreList = dict ["data"] as List<object>;
		// An empty data array leaves userProfile.scores unchanged.
		if(scoreList.Count > 0)
		{
			Dictionary<string, object> scoreDict = scoreList[0] as Dictionary<string, object> ;
			string score = Convert.ToString( scoreDict["score"] );
			userProfile.scores = score;
		}
	}

	public void InitLeaderboard(int userLimit)
	{
		isLeaderboardReady = false;
		leadeboard = new List<FbUserInfoKeeper>();
		// userLimit is placed inside user.limit(...) of the fields list.
		FB.API("/app/scores?fields=score,user.limit("+ userLimit +")", HttpMethod.GET, InitLeaderboardCallback);
	}
	
	public void InitLeaderboard()
	{
		isLeaderboardReady = false;
		leadeboard = new List<FbUserInfoKeeper>();
		FB.API("/app/scores", HttpMethod.GET, InitLeaderboardCallback);
	}
	
	private void InitLeaderboardCallback(Facebook.Unity.IResult response)
	{
		if (response.Error != null)
		{
			Debug.Log("Error at InitInvitableFriendList");
			return;
		}

		leadeboard = new List<FbUserInfoKeeper>();
		List<object> json_scoresRequest = Util.DeserializeScores(response.RawResult);
		for(int i = 0; i < json_scoresRequest.Count; i++)
		{
			var dict = json_scoresRequest[i] as Dictionary<string, object>;
			var _user = dict["user"] as Dictionary<string, object>;
			string scores = Convert.ToString(dict["score"]);
			
			FbUserInfoKeeper newFbUserInfoKeeper = new FbUserInfoKeeper();
			newFbUserInfoKeeper.id = Convert.ToString(_user["id"]);
			// The whole name field goes into firstName; lastName is left unset for leaderboard
			// entries.
			newFbUserInfoKeeper.firstName = Convert.ToString(_user ["name"]);
			newFbUserInfoKeeper.scores = scores;
			leadeboard.Add(newFbUserInfoKeeper);
		}
		isLeaderboardReady = true;
	}

	public bool getReadyState()
	{
		// Notifications are not part of this check; they have their own flag.
		return isFriendsreadyReady && isInvitableReady && isLeaderboardReady && isProfileReady;
	}

	public List<FbUserInfoKeeper> getFriendList()
	{
		return friends;
	}

	public List<FbUserInfoKeeper> getInvitableFriendList()
	{
		return invitable;
	}

	public List<FbUserInfoKeeper> getLeaderboardList()
	{
		return leadeboard;
	}
	public UserInfo getUserProfileData()
	{
		return userProfile;
	}

	public List<FbNotificationInfoKeeper> getNotificationList()
	{
		return notifications;
	}
	/////////NOTIFICATIONS

	public void AskForLife(string message, string objectID, string toID, string data, string title)
	{
		// Sends an ASKFOR request about objectID to one recipient. GiftRequestCallback later
		// recognises such requests by action_type "askfor" and their object id.
		FB.AppRequest(message, OGActionType.ASKFOR, objectID, new string[] { toID },  data, title, LogCallback);
	}

	public void AskForLife(string message, string objectID, string data, string title)
	{
		// With null recipients, the player picks whom to ask.
		FB.AppRequest(message, OGActionType.ASKFOR, objectID, null,  data, title, LogCallback);
	}

	public void SendLife(string message, string objectID, string toID, string data, string title)
	{
		FB.AppRequest(message, OGActionType.SEND, objectID, new string[] { toID },  data, title, LogCallback);
	}


	public void HandlePremisstions()
	{
		FB.API("/me/permissions", HttpMethod.GET, LogCallback);
	}

	public void CheckForGiftrequests()
	{
		HandlePremisstions();
		// The permissions call only logs. The notification flag stays false until
		// GiftRequestCallback has rebuilt the list.
		isNotificationsReady = false;
		FB.API("/me/apprequests?fields=id,application,to,from,data,message,action_type,object,created_time", HttpMethod.GET, GiftRequestCallback);
	}

	private void GiftRequestCallback(IGraphResult result)
	{
		Dictionary<string,object> dict = Json.Deserialize(result.RawResult) as Dictionary<string,object>;
		List<object> dataList = dict["data"] as List<object>;
		notifications = new List<FbNotificationInfoKeeper>();
		for(int i = 0; i < dataList.Count; i++)
		{
			Dictionary<string, object> notification = dataList[i] as Dictionary<string, object>;
			string notificationID = Convert.ToString(notification["id"]);

			// A request with no data field is deleted on the server at once and never reaches the
			// list. Each such delete logs its raw reply through GiftRequestConfirmCallback.
			if(!notification.ContainsKey("data"))
			{
				Debug.Log("not a gift");
				FB.API("/" + notificationID, HttpMethod.DELETE, GiftRequestConfirmCallback);
				continue;
			}
			Dictionary<string, object> from= notification["from"] as Dictionary<string, object>;
			Dictionary<string, object> _object= notification["object"] as Dictionary<string, object>;

			string objectID= Convert.ToString(_object["id"]);
			string data = Convert.ToString(notification["data"]);
			string nType = Convert.ToString(notification["action_type"]);
				string senderName = Convert.ToString(from["name"]);
				string senderId = Convert.ToString(from["id"]);
				// Only requests whose object id equals this literal are kept, and they are sorted
				// by action_type: "send" becomes NotificationType.send and "askfor" becomes
				// NotificationType.askFor. Any other object or type is skipped but stays on the
				// server.
				if(objectID == "YOUR_OG_OBJECT_ID")
				{
					if(nType == "send")
					{
						FbNotificationInfoKeeper notInfo = new FbNotificationInfoKeeper();
						notInfo.notificationId = notificationID;
						notInfo.currentType = FbNotificationInfoKeeper.NotificationType.send;
						notInfo.userId = senderId;
						notInfo.userName = senderName;
						notifications.Add(notInfo);
					}else if(nType == "askfor")
					{
						FbNotificationInfoKeeper notInfo = new FbNotificationInfoKeeper();
						notInfo.notificationId = notificationID;
						notInfo.currentType = FbNotificationInfoKeeper.NotificationType.askFor;
						notInfo.userId = senderId;
						notInfo.userName = senderName;
						notifications.Add(notInfo);
					}
				}else 
				{
				}
		}
		isNotificationsReady = true;
	}

	public bool getNotificationsReadyState()
	{
		return isNotificationsReady;
	}

	private void GiftRequestConfirmCallback(IResult result)
	{
		Debug.Log(result.RawResult);
	}


	public void removeNotificationByID(string notificationID)
	{
		// One flag covers all deletes, so it clears as soon as any pending delete answers,
		// whatever the result.
		isAwaitingForRemove = true;
		FB.API("/" + notificationID, HttpMethod.DELETE, RemoveNotificationCallback);
	}

	private void RemoveNotificationCallback(IResult result)
	{
		isAwaitingForRemove = false;
	}

	public bool getRemoveReadyState()
	{
		return !isAwaitingForRemove;
	}


	public bool IsHavePublishActions()
	{
		bool isHave = AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions");
		return isHave;
	}

	public bool IsHavePermission(string permission)
	{
		bool isHave = AccessToken.CurrentAccessToken.Permissions.Contains(permission);
		return isHave;
	}

	/// <summary>
	/// Static, so it works without an instance; the caller's delegate receives the login result.
	/// </summary>
	public static void FBLoginPublish(Facebook.Unity.FacebookDelegate<Facebook.Unity.ILoginResult> AuthCallbackPublish)
	{
		var perms = new List<string>(){"publish_actions"};
		FB.LogInWithPublishPermissions(perms, AuthCallbackPublish);
	}

	public static void FBLoginPublish()
	{
		// A do-nothing delegate, for callers that want only the permission prompt.
		Facebook.Unity.FacebookDelegate<Facebook.Unity.ILoginResult> emptyMethod = (ILoginResult result) => { return ;};
		var perms = new List<string>(){"publish_actions"};
		FB.LogInWithPublishPermissions(perms, emptyMethod);

	}
}
