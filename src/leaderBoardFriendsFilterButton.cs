using UnityEngine;

public class leaderBoardFriendsFilterButton : MonoBehaviour {

	public LeaderBoardController _LeaderBoardController;
	public string friendsFilter;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Clicking this tab does nothing; friendsFilter is never passed to the controller.
	/// </summary>
	private void OnClick(){

	}
}
