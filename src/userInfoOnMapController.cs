/*
 * Displays a user's picture, nickname, score and level on the map. GetInfoOnMapController looks up
 * the object named "UserInfoOnMap" on every call. ApplyData moves the panel to a fixed local
 * position before filling the labels, with the level prefixed by "LV: ".
 */
using UnityEngine;

public class userInfoOnMapController : MonoBehaviour {

    public UITexture picture;
    public UILabel name;
    public UILabel score;
    public UILabel lastLavel;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	}

    public static userInfoOnMapController GetInfoOnMapController()
    {
        userInfoOnMapController _result = GameObject.Find("UserInfoOnMap").GetComponent<userInfoOnMapController>();
        return _result;
    }

    public void ApplyData(string nick, int level, Texture ava, int sscore)
    {
        transform.localPosition = new Vector3(3, 125, 0);
        picture.mainTexture = ava;
        name.text = nick;
        score.text = sscore.ToString();
        lastLavel.text = "LV: " + level.ToString();
    }


}
