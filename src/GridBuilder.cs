/*
 * Builds a 3D tile grid for a puzzle level from grid data and fits it into a fixed target volume.
 * Awake reads every predefined grid from a JSON file into PredefinedLevelsData, and Start builds
 * the first one. BuildGrid picks grid data by name or from LevelAssets, replaces the cubesHolder
 * object with freshly instantiated cubes, and then calls ScalingGrid. After each build the first
 * scaling is applied at once through ScalingGridOnStart, which sets ScalingGreedAnimation so that
 * later ScalingGrid calls tween instead.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using Core;
using Core.Data;
using SimpleJSON;

public class GridBuilder : MonoBehaviour
{
	public UILabel _gridName;
	public enum GridMode { predefine, generator };
	public GridMode _mode;
	public GridData _ActualGridData;
	public List<GridData>  PredefinedLevelsData = new List<GridData>();
	public List<string> _allGridsNames = new List<string>();
	Dictionary<CubeData, Cube> _dictOfCubes;
	private string nameForLoad = string.Empty;
	private bool ScalingGreedAnimation = false;
	private List<ICube> icubes;
	public int i;
	
	public GameObject cubesHolder;
	
	private GridData _gridData;
	public GameObject CubePrefab;

	public Vector3 gridSize = Vector3.zero;
	private bool levload = false;
	
	/// <summary>
	/// Target volume centred on this object with size boundSize, set in Start; the grid is scaled
	/// so that it fits inside it.
	/// </summary>
	private Bounds _locationBounds;
	public Vector3 boundSize;
	public float Size;
	public float CubesGap;
	bool adjustCameraFlag = false;
	public GameObject arrowLeft;
	public GameObject arrowRight;

	public Controllers.CameraController gridCamera;
	public GameObject GeneratorContainer;
	public int maxDim;
	private int cubesCount = 0;
	
	
	

	void Awake()
	{


		FindLevelAssets();
	}



	void Start()
	{
		// Must be set before SelectPredefined, because BuildGrid ends in ScalingGrid, which
		// measures the grid against these bounds.
		_locationBounds = new Bounds(transform.position, boundSize);
		// SelectPredefined uses PredefinedLevelsData[0], so Awake must have loaded at least one
		// grid.
		SelectPredefined();
	}

	void OnGUI()
	{
		GUI.Label (new Rect (Screen.width*0.8f, Screen.height*0.7f, Screen.width*0.1f, Screen.height*0.1f), "tiles:"+cubesCount);
		if (_mode == GridMode.predefine) {
			nameForLoad = GUI.TextField (new Rect (Screen.width * 0.05f, Screen.height * 0.35f, Screen.width * 0.1f, Screen.height * 0.05f), nameForLoad);
			if (GUI.Button (new Rect (Screen.width*0.05f, Screen.height*0.4f, Screen.width*0.1f, Screen.height*0.05f), "LOAD")) {
				BuildGrid(nameForLoad);
			}
		}
	}

	public void ApplyMode()

	{
		switch (_mode)
		{
		case GridMode.predefine:
				
			break;
			case GridMode.generator:

				break;
		}
	}
	public void SelectPredefined()
	{
		GeneratorContainer.SetActive(false);
		_mode = GridMode.predefine;
		arrowLeft.SetActive(true);
		arrowRight.SetActive(true);
		BuildGrid(PredefinedLevelsData[0].name);

	}

	public void SelectGenerator()
	{
		GeneratorContainer.SetActive(true);
		_mode = GridMode.generator;
		arrowLeft.SetActive(false);
		arrowRight.SetActive(false);
		BuildGrid(_gridName.text);
	}
	void Update()
	{
	}

	public void BuildGrid(string gridName)
	{
		if (_mode == GridMode.predefine) 
		{
			// Every match is counted and the last grid with that name wins; if there is none, the
			// label gets a message and the grid already built stays as it is.
			int founded = 0;
			foreach(GridData gd in PredefinedLevelsData)
			{
				if (gd.name == gridName)
				{
					_gridData = gd;
					_gridName.text = gridName;
					founded++;
				}
			}
			if (founded == 0)
			{
				_gridName.text = "такой сетки не существует";

				return;
			}
				}
		else {
			// Generator mode ignores gridName and reads the label text directly, passing maxDim
			// along with it.
			_gridData = LevelAssets.LoadGridLevel (_gridName.text, maxDim);
				}

		
		_dictOfCubes = new Dictionary<CubeData, Cube> ();

		// Makes the ScalingGrid call at the end snap the new grid into place instead of tweening
		// it.
		ScalingGreedAnimation = false;
		
		icubes = icubes ?? new List<ICube> ();
		
		icubes.Clear();



		
		if (cubesHolder != null) {
			// Destroy takes effect only later in the frame, so the old holder is unparented and
			// the reference cleared before the new holder is built.
			cubesHolder.transform.parent = null;
			Destroy (cubesHolder.gameObject);
			cubesHolder = null;
		}

		cubesHolder = new GameObject ("cubesHolder");
		cubesHolder.layer = this.gameObject.layer;
		cubesHolder.transform.parent = transform;
		cubesHolder.transform.localPosition = Vector3.zero;

		_gridData.RandomizeGrid (false);
		_gridData.PrepareForGame ();
		cubesCount = 0;
		foreach (CubeData cd in _gridData.data) 
		{
			cubesCount++;
			// The world position is the cube's grid position times CubesGap, e.g. (2, 0, 1) with a
			// gap of 1.1 gives (2.2, 0, 1.1); parenting afterwards keeps that world position.
			GameObject go = (GameObject)Instantiate (CubePrefab, cd.position * CubesGap, Quaternion.identity);
			
			go.name = cd.ID; 
			go.gameObject.layer = this.gameObject.layer;
			go.transform.parent = cubesHolder.transform;
			go.GetComponent<Renderer> ().enabled = true;
			
			Cube cube = go.GetComponent<Cube>();
			
			if(cd.isLocked)
			{
				cube.SetLockedCube();
			}

			if (cd.AssociateID > -1)
			{
				cube.isAssociate = true;
				cube.associatePairType = cd.AssociateID;
				cube.AssociateID = cd.AssociateID;
			}
			
			// Dictionary.Add throws if the same CubeData key is added twice.
			_dictOfCubes.Add (cd, cube);
			icubes.Add (cube);
		}


		
		adjustCameraFlag = true;
		ScalingGrid ();
	}
	
	
	public void FindLevelAssets()
	{
		// Reads mahjongGrids.txt from the user's Documents folder; the JSON holds a grids array
		// whose entries have a name, a coef and a data list with x, y, z and type for each cube.
		string fold = Environment.GetFolderPath (Environment.SpecialFolder.MyDocuments);
		string filename = "mahjongGrids.txt";
		string completeName = Path.Combine (fold, filename);
		
		string fileContent = File.ReadAllText (completeName);
		var N = JSONNode.Parse (fileContent);
		for (int i = 0; i < N["grids"].Count; i++)
		{
			
			GridData gridData = new GridData ();
			gridData.data = new List<CubeData>();
			gridData.name = N["grids"][i]["name"];
			gridData.coef = N["grids"][i]["coef"].AsInt;
			for(int j =0; j<N["grids"][i]["data"].Count; j++)
			{
				CubeData cubeData = new CubeData ();
				cubeData.x = N["grids"][i]["data"][j]["x"].AsInt;
				cubeData.y = N["grids"][i]["data"][j]["y"].AsInt;
				cubeData.z = N["grids"][i]["data"][j]["z"].AsInt;
				cubeData.type = N["grids"][i]["data"][j]["type"].AsInt;
				gridData.data.Add(cubeData);					
			}
			PredefinedLevelsData.Add (gridData);				
		}
	}
	private Bounds GetBounds()
	{
		// With no cubes, the result is an empty Bounds of zero size at the origin.
		if (icubes == null || icubes.Count == 0)
			return new Bounds();
		Bounds b = icubes [0].Bounds;
		for (int i = 1; i < icubes.Count; i++)
			b.Encapsulate (icubes [i].Bounds);
		return b;
	}
	
	void OnDrawGizmos ()
	{
		
		// Red marks the cubes' combined bounds and yellow the target volume, with green lines at
		// this object's and the holder's positions.
		if (cubesHolder != null) {
			Bounds bb = GetBounds ();
			
			Debug.DrawLine (bb.center - Vector3.up * bb.extents.y, bb.center + Vector3.up * bb.extents.y, Color.red);
			
			Gizmos.color = Color.red;
			Gizmos.DrawWireCube (bb.center, bb.size);
			
			Debug.DrawLine (transform.position, transform.position + Vector3.up * 5f, Color.green);
			
			Debug.DrawLine (_locationBounds.center - Vector3.up * _locationBounds.extents.y, _locationBounds.center + Vector3.up * _locationBounds.extents.y, Color.red);
			Gizmos.color = Color.yellow;
			Gizmos.DrawWireCube(_locationBounds.center, _locationBounds.size);

			
			Debug.DrawLine (cubesHolder.transform.position, cubesHolder.transform.position + Vector3.up * 5f, Color.green);
			
			
		}
		
	}
	
	public void ScalingGrid()
	{
		gridSize = new Vector3 (cubesHolder.transform.localScale.x, cubesHolder.transform.localScale.y, cubesHolder.transform.localScale.z); 
		
		
		Bounds _cubeBounds = GetBounds();
		
		// Size is the smallest ratio of target extent to grid extent over the three axes, so the
		// grid fits on every axis; e.g. a target of (10, 4, 10) and a grid of (5, 1, 8) give
		// ratios 2, 4 and 1.25, so Size is 1.25.
		float coefX = _locationBounds.size.x / _cubeBounds.size.x;
		float coefZ = _locationBounds.size.y / _cubeBounds.size.y;
		float coefY = _locationBounds.size.z / _cubeBounds.size.z;
		
		
		
		Size = Mathf.Min (coefX, coefZ);
		Size = Mathf.Min (Size, coefY);
		
		if (_cubeBounds.size.x > 0 || _cubeBounds.size.y > 0 || _cubeBounds.size.z > 0) {
			if (ScalingGreedAnimation) {

				// Animated refits run only when Size exceeds 0.9; with more than four cubes the
				// holder is both moved and rescaled over half a second, while four or fewer are
				// only recentred.
				if (Size> 0.9f){
					if(icubes.Count > 4)
					{
						iTween.MoveTo (cubesHolder, iTween.Hash ("islocal", true, "position", (cubesHolder.transform.position - _cubeBounds.center) * Size , "time", 0.5f,  "easeType", iTween.EaseType.easeInQuad));
						// Size multiplies the current scale, so repeated refits compound; the
						// scale tween is skipped only when Size is exactly 1 or the scale is zero.
						if (cubesHolder.transform.localScale != cubesHolder.transform.localScale * Size)
						{
							iTween.ScaleTo (cubesHolder, iTween.Hash ("easeType", iTween.EaseType.easeInQuad, "time", 0.5f, "scale", cubesHolder.transform.localScale * Size));
							
						}
					}
					
					if(icubes.Count <= 4)
					{
						iTween.MoveTo (cubesHolder, iTween.Hash ("islocal", true, "position", (cubesHolder.transform.position - _cubeBounds.center) , "time", 0.5f, "easeType", iTween.EaseType.easeInQuad));
						
					}
				}
			} else {
				ScalingGridOnStart ();///так присаживаем клетки на пол
			}
		}
	}

	public void ScalingGridOnStart()
	{
		
		gridSize = new Vector3 (cubesHolder.transform.localScale.x, cubesHolder.transform.localScale.y, cubesHolder.transform.localScale.z); 
		
		
		Bounds _cubeBounds = GetBounds();
		
		float coefX = _locationBounds.size.x / _cubeBounds.size.x;
		float coefZ = _locationBounds.size.y / _cubeBounds.size.y;
		float coefY = _locationBounds.size.z / _cubeBounds.size.z;
		
		Size = Mathf.Min (coefX, coefZ);
		Size = Mathf.Min (Size, coefY);
		
		// Applied immediately: the current scale is multiplied by Size, and the holder is shifted
		// by the negated bounds centre relative to its own position, times Size.
		cubesHolder.transform.localScale = cubesHolder.transform.localScale * Size;
		cubesHolder.transform.localPosition = (cubesHolder.transform.position - _cubeBounds.center) * Size ;

		// The camera distance that follows is the length of this object's position plus the grid
		// size, e.g. the origin and a size of (3, 4, 0) give 5.
		ScalingGreedAnimation = true;

		//камера висит выше в заоисимости от контента
		gridCamera.Distance = ((this.transform.position + _cubeBounds.size)).magnitude;

		GameObject[] cubesInGrid;
		cubesInGrid = GameObject.FindGameObjectsWithTag ("Cube");
		

		
		


	}
}
