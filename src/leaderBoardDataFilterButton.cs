using UnityEngine;

public class leaderBoardDataFilterButton : MonoBehaviour {
	
	public LeaderBoardController _LeaderBoardController;
	public string dateFilter;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Switches this tab's sprite to active, sets the controller's filter and reloads the board.
	/// Other tabs' sprites are not reset here.
	/// </summary>
	private void OnClick(){
		gameObject.GetComponent<UISprite>().spriteName = "tab_active_normal";
		_LeaderBoardController.dataFilter = this.dateFilter;
		_LeaderBoardController.GetLeaderBoard();
	}
}
