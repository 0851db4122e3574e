/*
 * Holds one player's Graph id, names, score and avatar, and turns a downloaded picture into a
 * square sprite that is handed to this component's button. The avatar comes either from a Graph
 * picture request (getPicture) or from a plain URL download (LoadInvitableUserAvatar). Both paths
 * end in InitAvatar, which crops the image, builds the sprite, sets up the button and then fires
 * the optional ready callback.
 */
using UnityEngine;
using System.Collections;
using Facebook.MiniJSON;
using System.Collections.Generic;
using System;


public class UserInfo : SpriteWidgetController 
{
	public string id;
	public string firstName;
	public string lastName;
	public string avatarURL;
	public Sprite avatarSprite = null;
	public Texture avatarTexture;
	public Rect buttonRect;
	public string scores;
	
	System.Action avatarIsReadyEvent;

	/// <summary>
	/// float.MaxValue means "not set", and InitAvatar then passes -5 in its place.
	/// </summary>
	public float delph = float.MaxValue;

	void Start () 
	{
	}

	public void SendScoresRequest()
	{
		Facebook.Unity.FB.API("/" + id + "/scores?fields=score", Facebook.Unity.HttpMethod.GET, SendScoresCallback);
	}

	private void SendScoresCallback(Facebook.Unity.IResult response)
	{
		List<object> json_scoresRequest = Util.DeserializeScores(response.RawResult);
		Debug.Log(response.RawResult + " " + json_scoresRequest.Count);
		// An empty score list leaves scores as it was.
		if(json_scoresRequest.Count == 0)
		{
			return;
		}
		var dict = json_scoresRequest[0] as Dictionary<string, object>;
		scores = Convert.ToString(dict["score"]);					
		Debug.Log(response.RawResult);
	}
	
	private System.Collections.IEnumerator InitEventWithDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		SetEvent(delegate {Invite("message", "title");});
	}

	public void Invite(string message, string title)
	{
		FbHolder.Instance.InviteFriends(id, message, title);
	}

	public void getPicture()
	{
		Facebook.Unity.FB.API(Util.GetPictureURL(id, 64, 64), Facebook.Unity.HttpMethod.GET, getPictureCallBack );
	}

	public void getPicture(System.Action callback)
	{
		Facebook.Unity.FB.API(Util.GetPictureURL(id, 64, 64), Facebook.Unity.HttpMethod.GET, getPictureCallBack );
		// The callback is stored after the request is sent and runs at the end of InitAvatar. The
		// overload without a callback keeps whatever was stored before.
		avatarIsReadyEvent = callback;
	}
	
	public void LoadInvitableUserAvatar()
	{
		StartCoroutine(LoadAvatarByUrl(avatarURL));
	}

	public IEnumerator LoadAvatarByUrl(string url)
	{
		WWW www = new WWW(url);
		yield return www;
		InitAvatar(www.texture);
	}

	
	private void getPictureCallBack(Facebook.Unity.IGraphResult result)
	{
		if (result.Error != null) 
		{
			Debug.Log("Error at getProfilePicture \n" + result.Error + "\n" + result.RawResult);
			return;
		}
		InitAvatar(result.Texture);	
	}

	private void InitAvatar(Texture2D avatar)
	{
// Crops to the largest square starting at pixel (0,0), the bottom-left corner in Unity texture
// coordinates: a 200×150 picture gives 150×150 taken from columns 0 to 149.
;		int baseR = avatar.width < avatar.height ? avatar.width : avatar.height;
		int height = baseR;
		int width = baseR;

		Texture2D fixedAvatar = new Texture2D(height, width, TextureFormat.RGB24, false);
		for(int i = 0 ; i < height;i ++)
		{
			for(int j = 0; j < width; j ++)
			{
				fixedAvatar.SetPixel(j, i, avatar.GetPixel(j, i));
			}
		}
		fixedAvatar.Apply();
		avatarTexture = fixedAvatar;
		avatarSprite = Sprite.Create(fixedAvatar, new Rect(0,0,avatarTexture.width,avatarTexture.height), new Vector2(0.5F,0.5F));

		// The reply can arrive after the object is destroyed. Unity's overloaded equality makes a
		// destroyed this compare equal to null, so button setup and the callback are skipped.
		if(this == null) return;
		button = this.GetComponent<SpriteButton>();
		AllowOverrideData();
		InitButton(avatarSprite, avatarSprite, avatarSprite, avatarSprite, buttonRect, delph == float.MaxValue?-5 : delph);
		if(avatarIsReadyEvent != null)
			avatarIsReadyEvent();

	
	}

	/// <summary>
	/// Builds a round mask: a pixel is copied when its distance from (cx, cy) is within r and made
	/// clear otherwise. Index i maps to row x = i / w and column y = i - x*w, so with w = 64, i =
	/// 70 gives x = 1, y = 6. c[i] lines up only when the source is w pixels wide.
	/// </summary>
	private Texture2D CalculateTexture(int h, int w, float r, float cx, float cy, Texture2D sourceTex)
	{
		Color[] c = sourceTex.GetPixels(0, 0, sourceTex.width, sourceTex.height);
		
		Texture2D dtex = new Texture2D(h,w);
		for(int i=0; i<h*w; i++){
			int x = Mathf.FloorToInt((i/w));
			int y = Mathf.FloorToInt(i-x*w);
			
			if((cx-y)*(cx-y) + (cy-x)*(cy-x) <= r*r){
				dtex.SetPixel(y,x, c[i]);
			}else{
				dtex.SetPixel(y,x, Color.clear	);
			}
		}
		dtex.Apply();
		return dtex;
	}
}
