/*
 * A map button that, on click, moves the map to marker i and shows the shared user info panel as a
 * child of that marker's object.
 */
using UnityEngine;

public class friendLevelLinkAva : MonoBehaviour {

    private LevelPointPositionReader _levelPointPositionReader;
    public int i;
    public userInfoOnMapController _InfoOnMap;


    // Use this for initialization
    void Start() {
        _InfoOnMap = userInfoOnMapController.GetInfoOnMapController();
        _levelPointPositionReader = LevelPointPositionReader.GetLevelPointReader();
    }

    // Update is called once per frame
    void Update() {
    }

    void OnClick()
    {
        _levelPointPositionReader.GoToMarker(i);
        _InfoOnMap.gameObject.SetActive(true);
        // i is 1-based: i=3 uses markerPrefabs[2], and i=0 gives index -1, which throws.
        _InfoOnMap.gameObject.transform.parent = _levelPointPositionReader.markerPrefabs[i - 1].transform;
    }
}
