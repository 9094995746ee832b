/*
 * Talks to a social backend by posting JSON bodies to BASE_URL plus a path, identifying the player
 * by the token in a "facebook" field. Start sets the JSON content header and the token, then
 * requests the player's friends and own data. The other calls send a leaderboard score, send or
 * ask for gifts, and fetch or close pending gifts. Every request goes through the Request
 * coroutine, which reports to a callback that for most calls only logs the result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;
using System.Security.Policy;

public class SocialServicesController : MonoBehaviour
{
    private const string TEST_TOKEN_PRIMARY = "YOUR_FACEBOOK_ACCESS_TOKEN";
    private const string BASE_URL = "https://social.example/";
    private const string TEST_TOKEN_SECONDARY = "YOUR_SECOND_FACEBOOK_ACCESS_TOKEN";

    private const string PATH_AUTH = "auth";
    private const string PATH_LEADERBOARD = "score";
    private const string PATH_ASK = "request";
    private const string PATH_GIFT = "gift";
    private const string PATH_GET_OR_CLOSE_GIFTS = "updates";


    /// <summary>
    /// These headers are sent with every request. Start fills them, so a request made before Start
    /// carries no Content-Type.
    /// </summary>
    private Dictionary<string, string> _headers = new Dictionary<string, string>();

    private string _token;


    // Use this for initialization
	void Start ()
	{
	    _headers.Add("Content-Type", "application/json");
	    _token = TEST_TOKEN_PRIMARY;
	    GetFriendsAndMe();
    }


    //*** api for game
    //1) get friends and my
    public void GetFriendsAndMe()
    {
        JSONObject data = new JSONObject(JSONObject.Type.OBJECT);
        data.AddField("facebook", this._token);
        StartCoroutine(Request(PATH_AUTH, data, RequestCallBack));
    }

    //2) update my leaderboard
    private void UpdateLeaderBoard()
    {
        // The payload holds the token and a "score" array with one entry for level 1 and score
        // 13301. It also holds a "result" entry asking for level 1 with a limit of 5.
        JSONObject data = new JSONObject(JSONObject.Type.OBJECT);
        data.AddField("facebook", this._token);
        
        JSONObject board = new JSONObject(JSONObject.Type.ARRAY);


        JSONObject boardItem = new JSONObject(JSONObject.Type.OBJECT);
        boardItem.AddField("level", 1);
        boardItem.AddField(PATH_LEADERBOARD, 13301);

        board.Add(boardItem);
        data.AddField(PATH_LEADERBOARD, board);

        JSONObject result = new JSONObject(JSONObject.Type.ARRAY);
        result.AddField("level", 1);
        result.AddField("limit", 5);

        data.AddField("result", result);


        StartCoroutine(Request(PATH_LEADERBOARD, data, RequestCallBack));
    }
	
	
    //3) send or ask a gift
    //3.1) send a gift
    private void SendGift(string[] to, string item_id, int  rang)
    {
        JSONObject data = new JSONObject(JSONObject.Type.OBJECT);

        JSONObject to_friends_ids = new JSONObject(JSONObject.Type.ARRAY);
        foreach (var s in to)
        {
            to_friends_ids.Add(s);
        }

        data.AddField("facebook", this._token);
        data.AddField("to", to_friends_ids);
        data.AddField("gift", item_id);
        data.AddField("rang", rang);

        // The response and error from the gift request are discarded.
        StartCoroutine(Request(PATH_GIFT, data, (string resp, string error) =>
        {
        })); 
    }
    //3.2) ask for gift
    private void AskGift(string[] to)
    {
        JSONObject data = new JSONObject(JSONObject.Type.OBJECT);
        JSONObject to_friends_ids = new JSONObject(JSONObject.Type.ARRAY);
        foreach (string s in to)
        {
            to_friends_ids.Add(s);
        }
        data.AddField("facebook", this._token);
        data.AddField("to", to_friends_ids);
        StartCoroutine(Request(PATH_ASK, data, RequestCallBack));
    }

    //4) get gifts and close gifts
    //4.1) get
    private void GetGifts()
    {
        JSONObject data = new JSONObject(JSONObject.Type.OBJECT);
        data.AddField("facebook", this._token);
       StartCoroutine(Request(PATH_GET_OR_CLOSE_GIFTS, data, RequestCallBack));
    }
    //4.2) close
    private void CloseGifts(string[] ids = null)
    {
        // Uses the same path as GetGifts. An "accept" array is added only when ids is given, so a
        // call without ids sends the token alone.
        JSONObject data = new JSONObject(JSONObject.Type.OBJECT);
        data.AddField("facebook", this._token);
        if (ids != null)
        {
            JSONObject idsj = new JSONObject(JSONObject.Type.ARRAY);
            foreach (string id in ids)
            {
                idsj.Add(id);
            }

            data.AddField("accept", idsj);
        }

        StartCoroutine(Request(PATH_GET_OR_CLOSE_GIFTS, data, RequestCallBack));
    }

    //generic request
    private IEnumerator Request(string path, JSONObject json, Action<string, string> callBack)
    {
        // Posts the UTF-8 bytes of the JSON; WWW with a body sends a POST, and the coroutine
        // resumes once the response or an error arrives.
        string jsonString = json.ToString();
        byte[] body = System.Text.Encoding.UTF8.GetBytes(jsonString);
        WWW www = new WWW(BASE_URL + path, body, this._headers);
        yield return www;
        // The callback receives the path prepended to the response text, plus the error, which is
        // null on success.
        callBack(path+" : "+www.text, www.error);
    } 

    //test callBack
    private void RequestCallBack(string text, string error)
    {
        Mlog.Log(text);
        Mlog.Log(error);
    }



    private static void te(string resp, string error)
    {
        
    }
    
}
