/*
 * A click hides the user info panel and scrolls the map to the last level marker. Both references
 * are fetched in Start, so a click before Start would hit a null reference.
 */
using UnityEngine;

public class meLevelLinkAva : MonoBehaviour {
	private LevelPointPositionReader _levelPointPositionReader;
	public int i;
	public userInfoOnMapController _InfoOnMap;
	// Use this for initialization
	void Start () {
		_InfoOnMap = userInfoOnMapController.GetInfoOnMapController ();
		_levelPointPositionReader = LevelPointPositionReader.GetLevelPointReader ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick()
	{
		_InfoOnMap.gameObject.SetActive (false);
		i = _levelPointPositionReader.LastLevel;
		_levelPointPositionReader.GoToMarker (i);

	}
}
