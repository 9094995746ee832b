/*
 * Connects the game to Facebook and to the game's own server. Start sets the JSON header, keeps
 * the object across scenes and initialises the Facebook SDK; OnInitComplete then logs in
 * automatically if an earlier login was saved. A successful login stores the access token, which
 * every server request sends in the "facebook" field, and GetFriendsAndMe loads the player and
 * friends into FacebookData. Leaderboard and gift methods build JSON bodies and post them through
 * the Request coroutine, which hands the raw response text and error to a callback. Sharing,
 * invites and gift notifications go through Facebook dialogs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Facebook.Unity;
using System.Linq;
using SimpleJSON;

public class SocialNetManager : MonoBehaviour {
	
	private const string TEST_TOKEN_AlEX_ALEX = "TEST_ACCESS_TOKEN_PLACEHOLDER_1";
	private const string TEST_TOKEN_SELRONIA = "TEST_ACCESS_TOKEN_PLACEHOLDER_2";
	private const string BASE_URL = "https://game-server.example/";

	public const string KEY_FOR_SAVE_YOUR_POS_IN_LB = "KEY_FOR_SAVE_YOUR_POS_IN_LB";
	public const string KEY_FOR_SAVE_GIFTS = "KEY_FOR_SAVE_GIFTS413";
	private const string SHARE_IMAGE__FUSE_KEY_URL = "FB_share_image_url";
	public const string OPENGRAPH_IMAGE_FUSE_KEY_URL = "FB_open_graph_image_url";
	private const string FB_APP_URL = "https://www.facebook.com/games/?app_id=YOUR_FACEBOOK_APP_ID";

	/// <summary>
	/// Replaced with a new object each time the auth response is parsed.
	/// </summary>
	public facebookData FacebookData = new facebookData();
	public bool IsLogin = false;
	/// <summary>
	/// Set true only after the auth response has been parsed into FacebookData.
	/// </summary>
	public bool CompletedLoadData = false;
	/// <summary>
	/// The value "invite" makes a successful login open the invite dialog. It is cleared on a
	/// failed login, on logout and after the invite.
	/// </summary>
	public string ActionKeyAfterLogin = string.Empty;
	/// <summary>
	/// Message name broadcast once friend data is loaded, then cleared so it fires only once.
	/// </summary>
	public string ActionKeyAfterGetUsers = string.Empty;
	private LANTELIN_OpenGraphStories _openGraphStories;
	/// <summary>
	/// Filled in Start, so a Request started before Start would send no Content-Type header.
	/// </summary>
	private Dictionary<string,string> _headers = new Dictionary<string, string>();
	private const string PATH_AUTH = "auth";
	private const string PATH_LEADERBOARD = "score";
	private const string PATH_ASK = "request";
	private const string PATH_GIFT = "gift";
	private const string PATH_GET_OR_CLOSE_GIFTS = "updates";
	private const string IS_LOGIN_TO_FB_WITH_CONSEQUECE_KEY = "IS_LOGIN_TO_FB_WITH_CONSEQUECE";
	/// <summary>
	/// Static, so it stays true across instances. CheckForAutomaticLogIn does nothing until
	/// OnInitComplete sets it.
	/// </summary>
	private static bool _isInit = false;
	/// <summary>
	/// Set by GetToken after a successful login. Requests made before then send no valid token.
	/// </summary>
	private string _token;
	public bool CanGift = false;

	private static bool _isLoginManually = false;
	/// <summary>
	/// Write-only. It persists the flag as "True" or "False" in PlayerPrefs, and IsLoggedInManually
	/// reads it back.
	/// </summary>
	public static bool IsLoginManually
	{
		set{
		_isLoginManually = value;
		PlayerPrefs.SetString(IS_LOGIN_TO_FB_WITH_CONSEQUECE_KEY, _isLoginManually.ToString());}
	}

	public static SocialNetManager GetSocialNetManager()
	{
		return ObjectsManager.SocialNetManager;
	}

	public static bool IsLoggedInManually()
	{
		string logged= PlayerPrefs.GetString(IS_LOGIN_TO_FB_WITH_CONSEQUECE_KEY);
		// TryParse yields false for a missing or unparsable string, so a fresh install counts as
		// never logged in.
		bool.TryParse(logged, out _isLoginManually);
		return _isLoginManually;
	}

	void Awake()
	{
		CompletedLoadData = false;
		// Registered in Awake so the static helpers that go through ObjectsManager find this
		// instance before Start runs.
		ObjectsManager.SocialNetManager = this;
	}
	
	// Use this for initialization
	void Start () {
		_headers.Add("Content-Type", "application/json");
		_openGraphStories = GetComponent<LANTELIN_OpenGraphStories>();
		// Keeps the login state, token and friend data across scene loads.
		DontDestroyOnLoad(gameObject);
		FbInitilise();
	}

	/// <summary>
	/// Logs in silently only after SDK init, when an earlier manual login was saved, and when
	/// Facebook is not already logged in. OnInitComplete calls it.
	/// </summary>
	public static void CheckForAutomaticLogIn()
	{
		if ( !_isInit )
		{
			return;
		}

		if(!IsLoggedInManually())
		{
			return;
		}
		if (FB.IsLoggedIn)
		{
			return;
		}

		ObjectsManager.SocialNetManager.FbLogin(true);
		
	}

	private void GetToken()
	{
		_token = AccessToken.CurrentAccessToken.TokenString;
	}

	public void FbInitilise()
	{
		if(!_isInit){
			FB.Init(OnInitComplete, null, null);
		}
	}

	void OnInitComplete()
	{
		_isInit = true;
		FB.ActivateApp();
		CheckForAutomaticLogIn();
	}
	/// <summary>
	/// Manual calls log in only when FuseSDK reports a connection, and otherwise open the
	/// need-connection window. Automatic calls skip that check.
	/// </summary>
	public	void FbLogin(bool callFromAutomatic = false)
	{
		Mlog.Log("Start FB login");
		List<string> perms = new List<string>()
		{
			// Basic info
			"public_profile", 
			"email", 
			// User relationships
			"user_friends",
		};
		if (!callFromAutomatic)
		{
			if (FuseSDK.Connected())
			{
				FB.LogInWithReadPermissions(perms, LoginCallback);
			}
			else if (!callFromAutomatic)
			{
				ObjectsManager.UiManager.CreateNeedConnectionWindow();
			}
			
		}
		else
		{
			FB.LogInWithReadPermissions(perms, LoginCallback);
		}

	}

	/// <summary>
	/// Users who never logged in first see the consequences prefab instead of the login dialog.
	/// </summary>
	public static void TryConnectToFb()
	{
		if(!IsLoggedInManually())
		{
			FBConsequencesManager.InstancePrefab();
		}
		else
		{
			ObjectsManager.SocialNetManager.FbLogin();
		}
	}
	
	public void FbLogOut()
	{
		// Clearing the saved flag stops the automatic login on the next start.
		IsLoginManually = false;
		if(FB.IsLoggedIn)
			FB.LogOut();
		IsLogin = false;
		ObjectsManager.RaltaRixController.TrackLogEventToFb(0);
		ActionKeyAfterLogin = String.Empty;
		ActionKeyAfterGetUsers = string.Empty;
	}

	/// <summary>
	/// On success, IsLogin and the token must be set before GetFriendsAndMe, because it returns
	/// early without IsLogin and sends the token. A level not yet sent to Open Graph is published
	/// here. The saved first-login key also stops ShowFBLoginWindowController from showing its
	/// window.
	/// </summary>
	void LoginCallback(IResult result)
	{
		if (FB.IsLoggedIn)
		{
			IsLogin = true;
			IsLoginManually = true;
			ObjectsManager.HasOffersController.TrackRegistrationFb();
			FuseAnaliticsTrackController.TrackConnectToFb();
			ObjectsManager.RaltaRixController.TrackLogEventToFb(1);
			GetToken();
			if(SavesManager.LoadValueAsInt(MainController.lastCompletedLevelSendenToOGSKey)==0)
				PassingLevelToOpenGraph(SavesManager.LoadValueAsInt(MainController.lastCompletedLevelForOpenGraphKey));
			SavesManager.SaveParameter(ConnectToFBWindow.keySaveFirstFBLogin, 1);
			GetFriendsAndMe();
			if(ActionKeyAfterLogin == "invite")
			{
				SimpleInviteFriends();
			}
		}
		else
		{
			ActionKeyAfterLogin = String.Empty;
		}
	}

	/// <summary>
	/// Posts the token to the auth path and parses the player, the gift flag and each friend from
	/// the response's data object. On an error, FacebookData and CompletedLoadData are left as they
	/// were.
	/// </summary>
	public void GetFriendsAndMe()
	{
		if (!IsLogin)
		{
			return;
		}

		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField( "facebook", _token );
		StartCoroutine(Request(PATH_AUTH, json, (response, error) => 
		                       {
			
			if( error != null )
			{
				return;
			}
			JSONNode rr = JSON.Parse(response);

			Mlog.Log(rr["status"]);
			Mlog.Log(rr);

			FacebookData = new facebookData();
			FacebookData.Me = new userData();
			FacebookData.Me.FbId = (string) rr["data"]["id"];
			FacebookData.Me.Name = (string) rr["data"]["name"];
			FacebookData.Me.PictureUrl = (string) rr["data"]["avatar"];
			FacebookData.Me.MaxLevel = rr["data"]["level"].AsInt;

			CanGift = rr["data"]["isCanGift"].AsBool;

			FacebookData.FriendsList = new List<userData>();
			Mlog.Log(rr["data"]["friends"].Count);
			for(int i =0; i < rr["data"]["friends"].Count; i++)
			{
				JSONClass ClResult = rr["data"]["friends"][i].AsObject;
				userData ud = new userData();

				ud.FbId = (string) ClResult["id"];
				ud.Name = (string) ClResult["name"];
				ud.PictureUrl = (string) ClResult["avatar"];
				ud.MaxLevel = ClResult["level"].AsInt;

				Mlog.Log(ud.Name);
				Mlog.Log(ud.MaxLevel);
				FacebookData.FriendsList.Add(ud);
			}
			CompletedLoadData = true;

			// Broadcast happens only after the data is in place, so listeners can read
			// FacebookData.
			if(ActionKeyAfterGetUsers != String.Empty)
			{
				Messenger.Broadcast(ActionKeyAfterGetUsers);
			}
			ActionKeyAfterGetUsers = String.Empty;

			// When gifting is allowed, the gifts availability controller is told, if one exists.
			if (CanGift)
			{
                if (ObjectsManager.GiftsavailabilityControllerl != null)
				    ObjectsManager.GiftsavailabilityControllerl.GiftAvaliable();
			}

			// Friend levels are pushed to the map only after the friend list is rebuilt.
			GetFriendsPositions();
		}, "getFriends"));

	}
	
	/// <summary>
	/// Sends a score for each level and asks for one level's ranking, limited to limit entries, in
	/// the same request. The callback receives the raw response text and the error.
	/// </summary>
	public void UpdateLeaderBoard( Dictionary<int, int> socoreForLevels, int level, int limit, Action<string,string> callBack  )
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField( "facebook", _token );

		JSONObject scoreArray = new JSONObject(JSONObject.Type.ARRAY);

		foreach(var pair in socoreForLevels)
		{
			JSONObject jsonForEach = new JSONObject(JSONObject.Type.OBJECT);
			jsonForEach.AddField("level", pair.Key);
			jsonForEach.AddField(PATH_LEADERBOARD, pair.Value);
			scoreArray.Add(jsonForEach);
		}
		json.AddField(PATH_LEADERBOARD, scoreArray);


		JSONObject resultJson = new JSONObject(JSONObject.Type.ARRAY);
		resultJson.AddField("level",level);
		resultJson.AddField("limit", limit);
		json.AddField("result",resultJson);
		StartCoroutine( Request(PATH_LEADERBOARD, json, callBack, "update LB") );
	}

	/// <summary>
	/// Same request shape as UpdateLeaderBoard without scores, so it only reads the ranking.
	/// </summary>
	public void GetLeaderBoard( int level, int limit, Action<string,string> callBack  )
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField( "facebook", _token );

		JSONObject resultJson = new JSONObject(JSONObject.Type.ARRAY);
		resultJson.AddField("level",level);
		resultJson.AddField("limit", limit);
		json.AddField("result",resultJson);
		StartCoroutine( Request(PATH_LEADERBOARD, json, callBack, "get LB") );
	}

	/// <summary>
	/// Posts scores without a callback, so its result and any error are ignored.
	/// </summary>
	public void WriteLeaderBoard(Dictionary<int,int> leaderBoardData)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField( "facebook", _token );

		JSONObject scoreArray = new JSONObject(JSONObject.Type.ARRAY);
		
		foreach(var pair in leaderBoardData)
		{
			JSONObject jsonForEach = new JSONObject(JSONObject.Type.OBJECT);
			jsonForEach.AddField("level", pair.Key);
			jsonForEach.AddField(PATH_LEADERBOARD, pair.Value);
			scoreArray.Add(jsonForEach);
		}
		
		json.AddField(PATH_LEADERBOARD, scoreArray);
		StartCoroutine( Request(PATH_LEADERBOARD, json,null, "write LB") );

	}

	/// <summary>
	/// On success, runs the callback, sends a Facebook notification to the receivers and marks
	/// gifting as used. On an error, nothing happens, so callBack never runs.
	/// </summary>
	public void SendGift(string[] to, string itemId, int rang, Action callBack)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject receivers = new JSONObject(JSONObject.Type.ARRAY);

		foreach(var receiver in to)
		{
			receivers.Add(receiver);
		}
		json.AddField( "facebook", _token );
		json.AddField("to", receivers );
		json.AddField(PATH_GIFT, itemId);
        json.AddField("rang", rang);
		StartCoroutine( Request(PATH_GIFT, json, (resp, error) => 
		    {
	                if (error != null)
	                {
	                    return;
	                }

	                callBack();
					SendNotificationAboutGift(to.ToList());

					CanGift = false;
					ObjectsManager.GiftsavailabilityControllerl.GiftSended();
		}, "send Gift"));
	}

	/// <summary>
	/// The callback runs even when the request fails. Notifications go out only when the server
	/// status is "ok".
	/// </summary>
	public void AskGift(string[] to, Action callBack)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject receivers = new JSONObject(JSONObject.Type.ARRAY);
		
		foreach(var receiver in to)
		{
			receivers.Add(receiver);
		}
		json.AddField( "facebook", _token );
		json.AddField("to", receivers );
		StartCoroutine( Request(PATH_ASK, json, (resp, error) => 
		                       {
		JSONNode rr = JSON.Parse(resp);
				if(rr != null && rr["status"] == "ok")
					SendNotificationAboutGift(to.ToList());
			
			callBack();
		}, "Ask Gift"));
	}

	/// <summary>
	/// Does nothing when logged out. On success, it converts the data's gifts and requests arrays
	/// into two lists for the callback; on an error the callback is never called.
	/// </summary>
	public void  GetGifts( Action<List<giftItem>, List<GiftRequestItem>> giftsCb)
	{
		if (!IsLogin)
		{
			return;
		}
		
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField( "facebook", _token );
		StartCoroutine(Request(PATH_GET_OR_CLOSE_GIFTS, json, (resp, error) => 
		{
		
		if( error != null )
		{
			return;
		}
		
		JSONNode rr = JSON.Parse(resp);
		
		Mlog.Log(resp);
		
		List<giftItem> giftsList = new List<giftItem>();
		List<GiftRequestItem> requestsList = new List<GiftRequestItem>();
		
		JSONArray giftsArray = rr["data"]["gifts"].AsArray;
		JSONArray requestsArray = rr["data"]["requests"].AsArray;
		for(int i =0; i < giftsArray.Count; i++)
		{
			giftItem gi = new giftItem();
			gi.BoostName =  (string)giftsArray[i][PATH_GIFT];
			gi.SenderRang = giftsArray[i]["rang"].AsInt;
			gi.giftID = (string)giftsArray[i]["id"];
			gi.SenderName =  (string)giftsArray[i]["from"]["name"];
			gi.SenderPictureUrl = (string)giftsArray[i]["from"]["avatar"];
			giftsList.Add(gi);
		}
		
		for(int i =0; i < requestsArray.Count; i++)
		{
			GiftRequestItem gi = new GiftRequestItem();
			gi.SenderName =  (string)requestsArray[i]["from"]["name"];
			gi.giftID = (string)requestsArray[i]["id"];
			Mlog.Log("asl id: " + gi.giftID);
			gi.SenderPictureUrl =  (string)requestsArray[i]["from"]["avatar"];
			requestsList.Add(gi);
		}
		
		giftsCb.Invoke(giftsList,requestsList);
		}, "GetGifts"));
	}
	
	/// <summary>
	/// Uses the same path as GetGifts. With ids, it adds an "accept" array; with null ids, it sends
	/// only the token.
	/// </summary>
	public void CloseGifts(string[] ids, Action callBack=null)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField( "facebook", _token );
		if(ids!=null)
		{
			JSONObject giftsId = new JSONObject(JSONObject.Type.ARRAY);
			foreach(var id in ids)
			{
				giftsId.Add(id);
			}
			json.AddField("accept", giftsId );
		}

		StartCoroutine(Request(PATH_GET_OR_CLOSE_GIFTS, json, (resp, error) => 
		                  {
			if(error!=null)
				return;

			if(callBack!=null)
				callBack();
		}, "Close Gifts"));

	}

	/// <summary>
	/// Any other shareType posts nothing. The image URL comes from a FuseSDK configuration value,
	/// and new Uri throws if that value is not a valid absolute URI.
	/// </summary>
	public void FbShare(string shareType, string nameForShare = "")
	{
		string captLevelShare ="Fb_LevelCompleted_Share_Tag";
		string descriptionLevelShare="Fb_LevelCompleted_Share_Text";		


		string captPassFriendShare ="Fb_PassFriend_Share_Tag";
		string descriptionPassFriendShare1="Fb_PassFriend_Share_Text1";
		string descriptionPassFriendShare2="Fb_PassFriend_Share_Text2";

		string caption = string.Empty;
		string description = string.Empty;

		switch (shareType)
		{
		case "levelCompleted":
		{
			caption = Language.Get(captLevelShare);
			description = FacebookData.Me.Name+" "+Language.Get(descriptionLevelShare);

			FB.FeedShare(
				string.Empty,
				null, caption,
				string.Empty,
				description,
				new Uri(FuseSDK.GetGameConfigurationValue(SHARE_IMAGE__FUSE_KEY_URL)),
				string.Empty);

			break;
		}
		case "passFriendShare":
		{
			// The variable names are swapped here, but the tag text still goes in the caption slot
			// and the composed sentence in the description slot, as in levelCompleted.
			description = Language.Get(captPassFriendShare);
			caption =Language.Get(descriptionPassFriendShare1)+" "+nameForShare+" "+Language.Get(descriptionPassFriendShare2);

			FB.FeedShare(
				string.Empty,
				null, description,
				string.Empty,
				caption,
				new Uri(FuseSDK.GetGameConfigurationValue(SHARE_IMAGE__FUSE_KEY_URL)),
				string.Empty);

			break;
		}
		}


	}

	/// <summary>
	/// Maps each level to the first friend found at it, skipping levels of 0 or below. Example:
	/// friends at levels 5, 5 and 8 give {5: first friend, 8: third friend}.
	/// </summary>
	public void GetFriendsPositions()
	{
		var friendsTopList = new Dictionary<int,string>();
        foreach(var item in FacebookData.FriendsList)
		{
			if(!friendsTopList.ContainsKey(item.MaxLevel)&&item.MaxLevel>0)
            friendsTopList.Add(item.MaxLevel,item.FbId);
		}
		if (MapResizer.Instance != null)
		    MapResizer.Instance.ApplyFriendsLevels(friendsTopList);
	}


	public void SimpleInviteFriends()
	{
		string inviteNameKey = "Fb_Invite_Friends_Text";
		List<object> filters = new List<object>();
		// Limits the invite dialog to friends who do not use the app.
		string filter = "app_non_users";
		filters.Add(filter);
		
		FB.AppRequest(
			Language.Get(inviteNameKey), 
			null, 
			filters,
			null,
			null,
			string.Empty, 
			string.Empty, 
			null
			);
		// Cleared so the invite is not opened again on the next login.
		ActionKeyAfterLogin = string.Empty;
	}

	/// <summary>
	/// Publishes a level-passed Open Graph story only while logged in.
	/// </summary>
	public void PassingLevelToOpenGraph(int level)
	{
		if(IsLogin)
		_openGraphStories.PublishStoryLevelPassed(level);
	}

	/// <summary>
	/// Opens a Facebook app request to the given users, using localized text and a localized action
	/// tag.
	/// </summary>
	public void SendNotificationAboutGift(List<string> userIds)
	{
		string inviteNameKey = "Fb_Gift_Notification_Text";
		string inviteNameTag = "Fb_Gift_Notification_Tag";
		
		string[] toUserIds = userIds.ToArray();
		string actionTag = Language.Get(inviteNameTag);

		FB.AppRequest(
			Language.Get(inviteNameKey), 
			toUserIds, 
			null,
			null,
			null,
			string.Empty, 
			actionTag,
			null
			);
	}
	
	/// <summary>
	/// Posts the JSON as a UTF-8 body with the stored headers and waits for it to finish. It then
	/// passes the text and the error string, which is null on success, to the callback if there is
	/// one.
	/// </summary>
	private  IEnumerator Request( string path, JSONObject json, System.Action<string,string> callBack = null, string fromRequest = "" )
	{
		string jsonString = json.ToString();
			
		byte[] body = Encoding.UTF8.GetBytes(jsonString);
		WWW www = new WWW( BASE_URL+path, body, _headers );

		yield return www;
		
		if(callBack!=null)
				callBack(www.text, www.error);
	}
}
