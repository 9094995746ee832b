/*
 * Fills one leaderboard row: the position, name and score labels are set at once, then the avatar
 * is downloaded from the user's picture URL. After the download, CheckParent shows every row
 * element if Parent is set, and otherwise destroys the row.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LBItemController : MonoBehaviour {

	public UITexture _avatar;
	public UILabel name;
	public UILabel scoreLabel;
	public UILabel position;
	public UIDragScrollView DragScrollView;
	public LeaderBoardController Parent;
	private UISprite _sprite;
	public UISprite DotsSprite;
	void Awake()
	{
		_sprite = GetComponent<UISprite> ();
	}

	public void GetUserData(userData data, int score, int pos)
	{
		StartCoroutine (GetDataForUserInLeadBrd (data, score, pos));
	}

	public void DestroyItem()
	{
		Mlog.Log ("call destroy item");
		StopCoroutine ("GetDataForUserInLeadBrd");
		Destroy (this.gameObject);
	}

	IEnumerator GetDataForUserInLeadBrd(userData data, int score, int pos)
	{
		position.text = pos.ToString ();
		name.text = data.Name;
		scoreLabel.text = score.ToString ();
		string avaurl = data.PictureUrl;
		
		WWW avawww = new WWW(avaurl);
		yield return avawww;
		_avatar.mainTexture = avawww.texture;
		CheckParent();	
	}

	void SetItemElements(bool val)
	{
		_sprite.enabled = val;
		name.enabled = val;
		scoreLabel.enabled = val; 
		position.enabled = val;
		_avatar.enabled = val;
		DotsSprite.enabled = val;
	}

	/// <summary>
	/// Runs only after the avatar download, so a row whose Parent was cleared in the meantime
	/// removes itself.
	/// </summary>
	void CheckParent()
	{
		if (Parent != null)
		{
			SetItemElements(true);
		}else
		{
			Destroy(this.gameObject);
		}
	}
}
