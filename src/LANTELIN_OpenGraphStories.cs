/*
 * Posts Facebook Open Graph actions through FB.API for a passed level, an overtaken friend and a
 * reached highscore. Each method builds a string dictionary, serializes it with MiniJSON into a
 * single form field, and POSTs it. The shared callback ignores the result. Publishing a passed
 * level also saves a flag before the request goes out.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;
using Facebook.MiniJSON;

public class LANTELIN_OpenGraphStories : MonoBehaviour {

	#region vars
	/// <summary>
	/// Localization key passed to Language.Get to build the level description text.
	/// </summary>
	public string passedLevelDescriptionKey = "Fb_OpenGraph_Text";
	#endregion
	
	#region Mono
	void Start () 
	{
		// Keeps this publisher alive across scene loads.
		DontDestroyOnLoad (gameObject);
	}
	#endregion


	#region publish method
	public void PublishStoryLevelPassed(int level)
	{
		// Written before the request is sent and not reverted by the callback, so it stays set
		// even if the post fails.
		SavesManager.SaveParameter (MainController.lastCompletedLevelSendenToOGSKey, 1);

		WWWForm wwwForm = new WWWForm ();
		Dictionary<string, string> levelDict = new Dictionary<string, string>();
		levelDict ["title"] = "level " + level;
		levelDict ["description"] = Language.Get(passedLevelDescriptionKey);
		levelDict ["image"] = FuseSDK.GetGameConfigurationValue ("FB_open_graph_image_url");
		levelDict ["level"] = level.ToString();

		// For level 7, the "level" field holds JSON with title "level 7", the localized
		// description, the image URL and level "7".
		wwwForm.AddField ("level", Json.Serialize (levelDict));
		FB.API ("/me/mahjongft:complete", HttpMethod.POST, _Callback, wwwForm);
	}

	public void PublishStoryFriendOvertaken()
	{
		WWWForm wwwForm = new WWWForm ();
		Dictionary<string, string> dict = new Dictionary<string, string>();
		dict ["title"] = "title";
		dict ["description"] = "description";
		dict ["image"] = FuseSDK.GetGameConfigurationValue ("FB_open_graph_image_url");
		
		wwwForm.AddField ("friend", Json.Serialize (dict));
		FB.API ("/me/mahjongft:overtake", HttpMethod.POST, _Callback, wwwForm);
	}

	public void PublishStoryHighscoreReached(int score, int level)
	{
		WWWForm wwwForm = new WWWForm ();
		Dictionary<string, string> dict = new Dictionary<string, string>();
		dict ["title"] = "title";
		dict ["description"] = "description";
		dict ["image"] = FuseSDK.GetGameConfigurationValue ("FB_open_graph_image_url");
		
		wwwForm.AddField ("highscore", Json.Serialize (dict));
		FB.API ("/me/mahjongft:reach", HttpMethod.POST, _Callback, wwwForm);
	}

	#endregion

	#region Private


	/// <summary>
	/// The body is empty, so responses and errors from every post are discarded.
	/// </summary>
	private void _Callback(IResult result) 
	{

	}

	#endregion


}
