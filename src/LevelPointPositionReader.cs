/*
 * Builds level marker objects from GameDataManager data, restores each marker's status and stars
 * from SavesManager, and moves a UIAnchor map to a marker. ReadAndInstatianceMapData has to run
 * first, because LoadSaves and GoToLastMarker walk the markers list it fills. GoToMarker only
 * stores a target and raises needTweenMap; Update then eases the map's pixelOffset toward it over
 * later frames. GoToLastMarker sets the offset at once.
 */
using System.Collections.Generic;
using Core.Data;
using Core.Managers;
using UnityEngine;

public class LevelPointPositionReader : MonoBehaviour
{
	public List<MapData> maps = new List<MapData>();

	public GameObject markerPrefab;
	public GameObject mapPrefab;
	public List<GameObject> mapPrefabs;
	
	public List<Vector2> fogPositions;
	private int fogNumber;
	public GameObject FogPrefab;
	public Transform markersPrefab;
	
	public GameObject UIGrid;
	private List<levelPointerController> markers = new List<levelPointerController>();
	
	public GameObject ScrollMap;
	public UIAnchor allMaps;
	public List<Vector3> mapsPositions = new List<Vector3>();
	private Vector3 MapPos = new Vector3(-82.50003f, 10.50001f, 0.0f);
	
	public List<GameObject> fogs = new List<GameObject>();
	public GameObject FogContainer;

	public Vector3 LastMarkerPosition;

	private mapScrolling _mapScrolling;

	public static LevelPointPositionReader GetLevelPointReader()
	{
		LevelPointPositionReader levelPointReaderInstance = GameObject.Find ("UIController").GetComponent<LevelPointPositionReader> ();
		return levelPointReaderInstance;
	}

	/// <summary>
	/// Applies saved progress in list order. A saved "completed" flag marks a marker Completed, and
	/// a marker still Locked right after a Completed one becomes NewOpen. Example: statuses
	/// Completed, Locked, Locked become Completed, NewOpen, Locked.
	/// </summary>
	private void LoadSaves()
	{

		int iterator = 0;
		foreach(levelPointerController lpc in markers)
		{
			if(lpc != null)
			{
				
				int StarsCount = 0;
				bool lvlStatus = false;
				
				// An empty saved string means nothing was stored, so the level stays not completed
				// and bool.Parse never sees an empty value.
				string savedBoolStatus = SavesManager.SelectParameter ( lpc.level.name + ":completed:" );
				if ( savedBoolStatus != string.Empty )
					lvlStatus = bool.Parse ( SavesManager.SelectParameter ( lpc.level.name + ":completed:" ) );
				
				StarsCount =    SavesManager.LoadValueAsInt(lpc.level.name + ":stars:");
				
				lpc.stars =     StarsCount;
				
				
				if(lvlStatus)
				{
					lpc.levelPointerStatus = levelPointerController.Status.Completed;
				}
				
				// markers[iterator] is lpc itself; the previous marker's status is the one already
				// updated earlier in this loop.
				if (iterator>0 && markers[iterator].levelPointerStatus == levelPointerController.Status.Locked &&
				    markers[iterator-1].levelPointerStatus == levelPointerController.Status.Completed)
				{
					lpc.levelPointerStatus = levelPointerController.Status.NewOpen;
				}
				
				
				lpc.ChangeStatus();
			}
			
			iterator++;
		}
	}

	public List<GameObject> markerPrefabs = new List<GameObject>();

	public Dictionary<List<Vector2>, int> pointsForAnimation = new Dictionary<List<Vector2>, int> ();

	private void ReadPointsForAnim()
	{

	}
	private void Start () 
	{
	}

	public List<Core.Data.markers> allMarkers = new List<Core.Data.markers>();
	public List<Fogs> AllFogses = new List<Fogs>();

	/// <summary>
	/// Rebuilds the marker lists with one marker per _allMarkers entry, each parented under
	/// markersPrefab. Each marker is bound to the level whose markerId equals the marker's id; if
	/// several match, the last one wins.
	/// </summary>
	public void ReadAndInstatianceMapData()
	{
		markers.Clear();


		allMarkers.Clear ();
		markerPrefabs.Clear ();


		
		LastMarkerPosition = Vector3.zero;
		
		GameDataManager dm = GameDataManager.GetInstance();
		dm.Initialise();

		allMarkers = dm._allMarkers;

		for(int dzMarkerN = 0; dzMarkerN < allMarkers.Count; dzMarkerN++)
		{
			GameObject dz = Instantiate(markerPrefab, transform.position, Quaternion.identity) as GameObject;
			levelPointerController dzlpc = dz.GetComponent<levelPointerController>();
			
			markersPrefab.localScale = Vector3.one;

			dz.transform.parent = markersPrefab;

			dz.transform.localScale = Vector3.one;
			
			markerPrefabs.Add(dz);

			foreach(var l in dm.levels)
			{
				if(l.markerId == allMarkers[dzMarkerN].id)
				{
					dzlpc.level = l;
				}
			}
			
			markers.Add(dzlpc);
			

			// Only the first marker is checked here: if locked, it is set to Completed with two
			// stars on both the controller and its level data.
			if(dzMarkerN == 0 && markers[dzMarkerN].levelPointerStatus == levelPointerController.Status.Locked)
			{
				if(dzMarkerN<9)
				{
					markers[dzMarkerN].levelPointerStatus =  levelPointerController.Status.Completed;
					markers[dzMarkerN].level.status =  levelPointerController.Status.Completed;
					markers[dzMarkerN].level.levelStars =  2;
				}
				else
				{
					markers[dzMarkerN].levelPointerStatus =  levelPointerController.Status.NewOpen;
					markers[dzMarkerN].level.status =  levelPointerController.Status.NewOpen;
				}
			}
		}
		
		// Forces progress up to LastMarkerNumber. Example: a value of 3 sets markers 0 and 1
		// Completed and marker 2 NewOpen with zero stars; a value of 0 skips the loop.
		for(int dzMarkerN = 0; dzMarkerN < LastMarkerNumber; dzMarkerN++)
		{
			if(dzMarkerN<LastMarkerNumber-1)
			{
				markers[dzMarkerN].levelPointerStatus =  levelPointerController.Status.Completed;
				markers[dzMarkerN].level.status =  levelPointerController.Status.Completed;
			}
			else
			{
				markers[dzMarkerN].levelPointerStatus =  levelPointerController.Status.NewOpen;
				markers[dzMarkerN].level.status =  levelPointerController.Status.NewOpen;
				markers[dzMarkerN].level.levelStars = 0;
			}
		}
	}

	public int LastMarkerNumber;
	public int LastLevel;

	public UIAnchor map;
	public bool needTweenMap =false;
	Vector2 needMapAnchor;

	/// <summary>
	/// Each frame moves the map 10% of the remaining distance, so it slows near the target.
	/// Example: from 0 toward 1000 the offset goes 100, 190, 271. The tween stops once within 25
	/// pixels.
	/// </summary>
	private void Update()
	{
		if (needTweenMap) {
			map.pixelOffset = Vector2.Lerp (map.pixelOffset, needMapAnchor, 0.1f);
			if (Vector2.Distance (map.pixelOffset, needMapAnchor) < 25f) {
				needTweenMap = false;
			}
		}
	}

	SocialNetManager _socialNetManager;
	
	/// <summary>
	/// Loads saves first so statuses are current. The target is the last marker's markerId,
	/// replaced by the markerId of the last NewOpen marker in list order.
	/// </summary>
	void GoToLastMarker(Vector3 targetPos)
	{
		if (_mapScrolling == null) {
			_mapScrolling = mapScrolling.GetMapScrolling();
		}   

		Messenger.Broadcast ("mapAlign");


		LoadSaves();

		// With no NewOpen marker, the last marker is used.
		if (markers.Count > 0)
			LastLevel = markers[markers.Count - 1].level.markerId;

		foreach(levelPointerController lpc in markers)
		{
			if(lpc.levelPointerStatus == levelPointerController.Status.NewOpen)
			{
				int lockLvl = lpc.level.markerId;

				LastLevel = lockLvl;
			}
		}

		List<Vector3> mapPositionsForMarkers = GameDataManager.GetInstance().mapPositionsForMarkers;
		// markerId is used as a 1-based index into mapPositionsForMarkers; x gets 540 added before
		// GetAliignPos converts the point.
		map.pixelOffset = _mapScrolling.GetAliignPos(new Vector2(mapPositionsForMarkers[LastLevel-1].x + 540f, mapPositionsForMarkers[LastLevel-1].y));
	}
	
	/// <summary>
	/// levelN is 1-based; a call made while a tween is running is ignored, so the current target
	/// finishes first.
	/// </summary>
	public void GoToMarker(int levelN)
	{
		if (_mapScrolling == null) {
			_mapScrolling = mapScrolling.GetMapScrolling();
		}   

		if (!needTweenMap) {
			
			GameDataManager dm = GameDataManager.GetInstance ();

			needMapAnchor = new Vector2 (dm.mapPositionsForMarkers [levelN - 1].x + 540f, dm.mapPositionsForMarkers [levelN-1].y);
			needMapAnchor = _mapScrolling.GetAliignPos (needMapAnchor);
			needTweenMap = true;
		}
	}
}
