/*
 * Runs a 3D tile layout editor. Start makes sure a JSON file on the desktop exists, loads every
 * saved layout into _GridsData, then builds a grid of hidden cells with axis controllers. OnGUI
 * drives the rest: tile and pair counts, save with overwrite confirmation, load by name, and a
 * full reset by reloading the scene. Each successful save rewrites every layout to the file and
 * rereads it, so _GridsData and the file stay in step.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using System.IO;


public class gridsEditorController : MonoBehaviour {
	public GameObject EmptyCellPrefab;
	public Vector3 maxSize;
	public GameObject axisCubeControllerPrefab;
	public CameraControll _camera;
	public Vector2 startButtonPos;
	public Vector2 gap;
	public float buttonsMenuWidth;
	public int customCubesMaxNumber;
	public int AssocMinNumber;
	public int AssocLength;
	public bool menuIsEnable;
	public GameObject prefabCubeSelectedButton;
	public Transform CubesButtonsParent;
	/// <summary>
	/// One entry per grid position, filled once by BuildGrid; SaveData, LoadGrid and the axis
	/// controllers work by scanning it.
	/// </summary>
	public List<emptyCell> cellsList = new List<emptyCell>();
	private string stringToEdit = "gridName";


	private bool cubesSelectedMenuInstantiated;//разовая инициализация кнопок выбора

	/// <summary>
	/// In-memory form of one saved layout, matching one element of the file's grids array; TileData
	/// keeps a tile's position, its type and lockedValue, where 1 means locked and 0 unlocked.
	/// </summary>
	[System.Serializable]
	public struct OneGridData 
	{
		public string gridName;
		public List<TileData> _TilesData;

		[System.Serializable]
		public struct TileData 
		{
			public Vector3 position;
			public int lockedValue;
			public int Type;
		}
	}
	public bool wantGenerateGrid;

	/// <summary>
	/// Mirrors the file: ReadGridsFromFile replaces the whole list, and SaveData edits it before
	/// writing it all back.
	/// </summary>
	public List<OneGridData> _GridsData = new List<OneGridData>();
	public string gridNameForLoad = string.Empty;
	/// <summary>
	/// SelectCubeTypeAndCloseMenu dereferences this, so it must be set before that method runs.
	/// </summary>
	public emptyCell SelectedCell;

	void Start () {
		wantGenerateGrid = true;

		string filePath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
		string fileName = "mahjongGrids.txt";
		string FullPath = Path.Combine(filePath, fileName);
		// The file is created on first run with no grids, so that ReadGridsFromFile can read it.
		if (!File.Exists(FullPath))
		{
			File.WriteAllText(FullPath, "{\"grids\":[]}");
		}

		ReadGridsFromFile();
		BuildGrid();
	}

	public void SelectCubeTypeAndCloseMenu(int Type, bool isLocked)
	{
		CubesButtonsParent.gameObject.SetActive(false);
		SelectedCell.ApplyDataFromMenu(Type, isLocked);
	}
	public int tilesCount;
	public bool HightLightLayersOnMouse;
	/// <summary>
	/// Включить меню выбора типа кубика
	/// </summary>
	public void OpenSelectCubeMenu () {
		CubesButtonsParent.gameObject.SetActive(true);
		menuIsEnable = true;
		// Buttons are created only on the first open; later opens just reactivate
		// CubesButtonsParent.
		if(cubesSelectedMenuInstantiated == false)
		{
			int counter = 1;
			// Column and row carry on across all three loops, so each button set continues where
			// the last stopped, wrapping every buttonsMenuWidth buttons; with width 4 and
			// customCubesMaxNumber 6 the locked set begins at column 2 of row 1.
			int currentCollumn = 0;
			int currentRow = 0;
			Vector3 position = new Vector3(startButtonPos.x, startButtonPos.y, 0f);
			for (int i = 0; i < customCubesMaxNumber; i++) {
				position = new Vector3(startButtonPos.x + gap.x * currentCollumn, startButtonPos.y + gap.y * currentRow, 0f);
				GameObject newgameObjButton = Instantiate(prefabCubeSelectedButton, position, Quaternion.identity) as GameObject;
				newgameObjButton.transform.parent = CubesButtonsParent;
				newgameObjButton.transform.localScale = Vector3.one;
				// Assigning transform.parent keeps the world position, so the button is then moved
				// to the computed offset in the parent's local space.
				newgameObjButton.transform.localPosition = new Vector3(position.x, position.y, position.z);
				buttonCubeType _button = newgameObjButton.GetComponent<buttonCubeType>();
				// First set: types 0 to customCubesMaxNumber - 1, unlocked, labelled b1, b2 and so
				// on.
				_button.Type = i;
				_button.is_locked = false;
				_button._EditorController = this;
				_button.ApplyData("b" + (i+1).ToString());
				counter++;
				currentCollumn++;
				if(currentCollumn >= buttonsMenuWidth)
				{
					currentRow++;
					currentCollumn = 0;
				}
			}
			for (int i = 0; i < customCubesMaxNumber; i++) {
				position = new Vector3(startButtonPos.x + gap.x * currentCollumn, startButtonPos.y + gap.y * currentRow, 0f);
				GameObject newgameObjButton = Instantiate(prefabCubeSelectedButton, position, Quaternion.identity) as GameObject;
				newgameObjButton.transform.parent = CubesButtonsParent;
				newgameObjButton.transform.localScale = Vector3.one;
				newgameObjButton.transform.localPosition = new Vector3(position.x, position.y, position.z);
				buttonCubeType _button = newgameObjButton.GetComponent<buttonCubeType>();
				// Second set repeats the same types with is_locked true and bare number labels.
				_button.Type = i;
				_button.is_locked = true;
				_button._EditorController = this;
				_button.ApplyData((i + 1).ToString());
				counter++;
				currentCollumn++;
				if(currentCollumn >= buttonsMenuWidth)
				{
					currentRow++;
					currentCollumn = 0;
				}
			}
			// Third set covers types AssocMinNumber up to AssocMinNumber + AssocLength - 1,
			// unlocked, labelled with the type plus 5; AssocMinNumber 30 and AssocLength 3 give
			// types 30 to 32 labelled b35 to b37.
			for (int i = AssocMinNumber; i < AssocLength + AssocMinNumber; i++) {
				position = new Vector3(startButtonPos.x + gap.x * currentCollumn, startButtonPos.y + gap.y * currentRow, 0f);
				GameObject newgameObjButton = Instantiate(prefabCubeSelectedButton, position, Quaternion.identity) as GameObject;
				newgameObjButton.transform.parent = CubesButtonsParent;
				newgameObjButton.transform.localScale = Vector3.one;
				newgameObjButton.transform.localPosition = new Vector3(position.x, position.y, position.z);
				buttonCubeType _button = newgameObjButton.GetComponent<buttonCubeType>();
				_button.Type = i;
				_button.is_locked = false;
				_button._EditorController = this;
				_button.ApplyData("b" + (i + 5).ToString());
				counter++;
				currentCollumn++;
				if(currentCollumn >= buttonsMenuWidth)
				{
					currentRow++;
					currentCollumn = 0;
				}
			}
			cubesSelectedMenuInstantiated = true;
		}
	} 
	/// <summary>
	/// Создание пустых клеток 
	/// </summary>
	public void BuildGrid()
	{
		// Despite the loop variable names, spawn x runs over maxSize.x and z over maxSize.z, at
		// whole-number positions; maxSize (3, 2, 4) gives 24 cells, x 0 to 2, y 0 to 1, z 0 to 3,
		// all left inactive.
		for (int zStep = 0; zStep < maxSize.x; zStep++) {
			for (int yStep = 0; yStep < maxSize.y; yStep++) {
				for (int xStep = 0; xStep < maxSize.z; xStep++) {
					Vector3 spawnPos = new Vector3(zStep, yStep, xStep);
					GameObject newgameObj = Instantiate(EmptyCellPrefab, spawnPos, Quaternion.identity) as GameObject;
					
					emptyCell _emptyCell = newgameObj.GetComponent<emptyCell>();
					_emptyCell._EditorController = this;
					
					cellsList.Add (_emptyCell);
					
					newgameObj.SetActive (false);
				}
			}
		}
		
		// One axis controller per slice, two units outside the grid: x controllers for cells with
		// y and z zero, z controllers for x and y zero, y controllers for x and z zero. Each gets
		// every cell sharing its coordinate, so maxSize (3, 2, 4) yields 3 x controllers of 8
		// cells, 4 z of 6 and 2 y of 12.
		foreach (emptyCell _cell in cellsList) {
			//X
			if(_cell.transform.position.z == 0)
			{
				if(_cell.transform.position.y == 0)
				{
					Vector3 spawnPos = new Vector3(_cell.transform.position.x, _cell.transform.position.y, _cell.transform.position.z - 2);
					GameObject newgameObj = Instantiate(axisCubeControllerPrefab, spawnPos, Quaternion.identity) as GameObject;
					List<emptyCell> _correctedCells = new List<emptyCell>();
					foreach (emptyCell _cell2 in cellsList) {
						if(_cell2.transform.position.x == _cell.transform.position.x)
						{
							_correctedCells.Add(_cell2.GetComponent<emptyCell>());
						}
					}
					AxisCubeController _cubeController = newgameObj.GetComponent<AxisCubeController>();
					_cubeController._EditorController = this;
					_cubeController.ApplyAxisData(AxisCubeController.axis.x, _correctedCells);
				}
			}
			//Z
			if(_cell.transform.position.x == 0)
			{
				if(_cell.transform.position.y == 0)
				{
					Vector3 spawnPos = new Vector3(_cell.transform.position.x - 2, _cell.transform.position.y, _cell.transform.position.z);
					GameObject newgameObj = Instantiate(axisCubeControllerPrefab, spawnPos, Quaternion.identity) as GameObject;
					List<emptyCell> _correctedCells = new List<emptyCell>();
					foreach (emptyCell _cell2 in cellsList) {
						if(_cell2.transform.position.z == _cell.transform.position.z)
						{
							_correctedCells.Add(_cell2.GetComponent<emptyCell>());
						}
					}
					AxisCubeController _cubeController = newgameObj.GetComponent<AxisCubeController>();
					_cubeController._EditorController = this;
					_cubeController.ApplyAxisData(AxisCubeController.axis.z, _correctedCells);
				}
			}
			//Y
			if(_cell.transform.position.x == 0)
			{
				if(_cell.transform.position.z == 0)
				{
					Vector3 spawnPos = new Vector3(_cell.transform.position.x - 2, _cell.transform.position.y, _cell.transform.position.z - 2);
					GameObject newgameObj = Instantiate(axisCubeControllerPrefab, spawnPos, Quaternion.identity) as GameObject;
					List<emptyCell> _correctedCells = new List<emptyCell>();
					foreach (emptyCell _cell2 in cellsList) {
						if(_cell2.transform.position.y == _cell.transform.position.y)
						{
							_correctedCells.Add(_cell2.GetComponent<emptyCell>());
						}
					}
					AxisCubeController _cubeController = newgameObj.GetComponent<AxisCubeController>();
					_cubeController._EditorController = this;
					_cubeController.ApplyAxisData(AxisCubeController.axis.y, _correctedCells);
				}
			}
		}
	}
	/// <summary>
	/// Single status line drawn at the bottom of the screen; save, load and the name check write
	/// their result here.
	/// </summary>
	string errorString = string.Empty;
	/// <summary>
	/// False while an overwrite of an existing name waits for YES or NO; OnGUI then hides the name
	/// field and Save button.
	/// </summary>
	bool CheckGridVal = true;

	void Update () {

	}
	/// <summary>
	/// Returns true when no saved layout has this name; otherwise stores the overwrite question in
	/// errorString and returns false.
	/// </summary>
	private bool CheckGridByName(string gridName)
	{
		bool value = true;
		foreach (OneGridData _data in _GridsData) {
			if(_data.gridName == gridName)
			{
				errorString = "ФИГУРА С ТАКИМ ИМЕНЕМ (" + gridName + ") УЖЕ СУЩЕСТВУЕТ, ХОТИТЕ ПЕРЕСОХРАНИТЬ?";
				value = false;
				break;
			}
		}
		return value;
	}
	/// <summary>
	/// Сохранение грида
	/// </summary>
	private void SaveData(string gridName)
	{
		// Only cells holding a placed cube count as tiles. An odd count, say 7, is refused with a
		// message and nothing is written; zero passes the check, so an empty layout can be saved.
		List<emptyCell> _localInstantiatedCells = new List<emptyCell>();
		foreach (emptyCell _c in cellsList) {
			if(_c.InstantiatedCube != null)
			{
				_localInstantiatedCells.Add(_c);
			}
		}
		if(_localInstantiatedCells.Count % 2 != 0)
		{
			errorString = "НЕОБХОДИМО ЧЕТНО КОЛИЧЕСТВО ТАЙЛОВ";

			return;
		}
			
		OneGridData _newData = new OneGridData();
		_newData.gridName = gridName;
		_newData._TilesData = new List<OneGridData.TileData>();
		foreach (emptyCell _cell in _localInstantiatedCells) {
			Transform trans = _cell.InstantiatedCube.transform;
			int type = _cell._Type;
			int lockedValue = 0;
			if(_cell._isLocked)
			{
				lockedValue = 1;
			}
			OneGridData.TileData _newTile = new OneGridData.TileData();
			_newTile.Type = type;
			_newTile.lockedValue = lockedValue;
			_newTile.position = new Vector3(trans.position.x, trans.position.y, trans.position.z);
			_newData._TilesData.Add(_newTile);
		}
		// -9 marks no match; a layout with the same name is replaced at its old index, otherwise
		// the new one is appended.
		int _hasThisNameAtIndex = -9;

		for (int i = 0; i <_GridsData.Count; i++) {
			if(_GridsData[i].gridName == gridName)
			{
				_hasThisNameAtIndex = i;
				break;
			}
		}
		if(_hasThisNameAtIndex == -9)
		{
			_GridsData.Add (_newData);
		}
		else
		{
			_GridsData[_hasThisNameAtIndex] = _newData;
		}
		// Every layout is written again, and the file is overwritten as
		// {"grids":[{"name":...,"data":[{"x","y","z","type","isLock"}]}]}.
		JSONObject jsonAll = new JSONObject(JSONObject.Type.OBJECT);

		JSONObject jsonGrids = new JSONObject(JSONObject.Type.ARRAY);
		foreach (OneGridData _data in _GridsData) 
		{
			JSONObject jsonGrid = new JSONObject(JSONObject.Type.OBJECT);
			JSONObject jsonGridData = new JSONObject(JSONObject.Type.ARRAY);
			foreach (OneGridData.TileData _tile in _data._TilesData) 
			{
				JSONObject jsonTile = new JSONObject(JSONObject.Type.OBJECT);
				jsonTile.AddField("x", _tile.position.x);
				jsonTile.AddField("y", _tile.position.y);
				jsonTile.AddField("z", _tile.position.z);
				jsonTile.AddField("type", _tile.Type);
				jsonTile.AddField("isLock", _tile.lockedValue);
				jsonGridData.Add(jsonTile);
			}
			jsonGrid.AddField("name", _data.gridName);
			jsonGrid.AddField("data", jsonGridData);
			jsonGrids.Add(jsonGrid);
		}
		jsonAll.AddField("grids", jsonGrids);
		SaveGridsToFile(jsonAll.ToString());
	}

	/// <summary>
	/// Overwrites the whole file with the given JSON, reports success in errorString, then rereads
	/// the file so _GridsData reflects exactly what was written.
	/// </summary>
	private void SaveGridsToFile(string text)
	{
		Debug.Log(text);

		string filePath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
		string fileName = "mahjongGrids.txt";
		string FullPath = Path.Combine(filePath, fileName);
		File.WriteAllText(FullPath, text);
		errorString = "Сохранено";
		ReadGridsFromFile();
	}
	private void ReadGridsFromFile()
	{
		_GridsData = new List<OneGridData>();
		string filePath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
		string fileName = "mahjongGrids.txt";
		string FullPath = Path.Combine(filePath, fileName);
		string fileString = File.ReadAllText(FullPath);
		Debug.Log("string length: "+fileString.Length);
		Debug.Log(fileString);
		SimpleJSON.JSONNode jsonData = new SimpleJSON.JSONNode();
		jsonData = SimpleJSON.JSONNode.Parse(fileString);
		//process data
		for(int grid = 0; grid < jsonData["grids"].Count; grid++)
		{
			OneGridData _newGridData = new OneGridData();
			// Each grids element becomes one OneGridData; its data array gives the tiles, with
			// isLock kept as the int lockedValue.
			_newGridData.gridName = (string)jsonData["grids"][grid]["name"];

			List<OneGridData.TileData> _tilesData = new List<OneGridData.TileData>();

			for(int tile = 0; tile < jsonData["grids"][grid]["data"].Count; tile++)
			{
				OneGridData.TileData _tileData = new OneGridData.TileData();
				_tileData.Type = jsonData["grids"][grid]["data"][tile]["type"].AsInt;
				_tileData.lockedValue = jsonData["grids"][grid]["data"][tile]["isLock"].AsInt;
				int tileX = 0;
				int tileY = 0;
				int tileZ = 0;
				tileX = jsonData["grids"][grid]["data"][tile]["x"].AsInt;
				tileY = jsonData["grids"][grid]["data"][tile]["y"].AsInt;
				tileZ = jsonData["grids"][grid]["data"][tile]["z"].AsInt;
				_tileData.position = new Vector3(tileX, tileY, tileZ);
				_tilesData.Add(_tileData);
			}
			_newGridData._TilesData = _tilesData;
			_GridsData.Add(_newGridData);
		}
		Debug.Log(_GridsData.Count);
	}
	/// <summary>
	/// Clears the board before looking up the name, so an unknown name still leaves every cell
	/// empty and tilesCount at zero.
	/// </summary>
	private void LoadGrid(string name)
	{
		foreach (emptyCell cell in cellsList) 
		{
			cell.cessIsFull = false;
			Destroy(cell.InstantiatedCube);
		}
		tilesCount = 0;
		// OneGridData is a struct, so with no match _TilesData stays null, which the check below
		// treats as not found; with duplicate names the first wins.
		OneGridData _data = new OneGridData();
		foreach (OneGridData data in _GridsData) 
		{
			if(data.gridName == name)
			{
				_data = data;
				break;
			}
		}

		if(_data._TilesData == null)
		{
			errorString = "фигуры с таким именем не существует";
			return;
		}
		foreach (OneGridData.TileData _tile in _data._TilesData) {
			foreach (emptyCell _c in cellsList) 
			{
				// Tiles are matched to cells by local position with Unity's approximate Vector3
				// equality, then typed and locked through the same call the menu uses.
				if(_c.transform.localPosition == _tile.position)
				{
					bool isLocked = false;
					if(_tile.lockedValue == 1)
					{
						isLocked=true;
					}
					_c.ApplyDataFromMenu(_tile.Type, isLocked);
				}
			}
		}
	}
	/// <summary>
	/// Immediate-mode UI redrawn on every GUI event; rectangles are fractions of the screen, so at
	/// 1920 wide the tile counter starts at x 1728.
	/// </summary>
	void OnGUI()
	{
		if(!menuIsEnable)
		{
			GUI.Label(new Rect(Screen.width * 0.9f, Screen.height * 0.04f, Screen.width * 0.13f, Screen.height * 0.05f), "tiles: " + tilesCount);
			string tilesPairsLabel = string.Empty;
			// Integer division: 7 tiles show as 3 pairs, marked as odd.
			tilesPairsLabel = (tilesCount/2).ToString();
			if(tilesCount % 2 != 0)
			{
				tilesPairsLabel += " (grid odd)";
			}
			GUI.Label(new Rect(Screen.width * 0.9f, Screen.height * 0.1f, Screen.width * 0.13f, Screen.height * 0.05f), "pairs: " + tilesPairsLabel);
			GUI.Label(new Rect(Screen.width * 0.4f, Screen.height * 0.85f, Screen.width * 0.2f, Screen.height * 0.1f), errorString);

			if (GUI.Button(new Rect(Screen.width * 0.92f, Screen.height * 0.9f, Screen.width * 0.07f, Screen.height * 0.05f), "Clear All"))
			{
				// Reloading the scene discards all cells and unsaved tiles; Start then runs again
				// and rereads the file.
				Application.LoadLevel("gridsEditor");
			}
			if(CheckGridVal)
			{
				stringToEdit = GUI.TextField(new Rect(Screen.width * 0.04f, Screen.height * 0.86f, Screen.width * 0.15f, Screen.height * 0.05f), stringToEdit);
				if (GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.94f, Screen.width * 0.1f, Screen.height * 0.05f), "Save grid"))
				{
					CheckGridVal = CheckGridByName(stringToEdit);
					if(CheckGridVal)
					{
						SaveData(stringToEdit);
					}
				}
			}
			if(!CheckGridVal)
			{
				if (GUI.Button(new Rect(Screen.width * 0.62f, Screen.height * 0.85f, Screen.width * 0.1f, Screen.height * 0.05f), "YES"))
				{
					// YES saves over the existing layout; SaveData can still refuse an odd tile
					// count, and either way the name field returns.
					SaveData(stringToEdit);
					CheckGridVal = true;
				}
				if (GUI.Button(new Rect(Screen.width * 0.74f, Screen.height * 0.85f, Screen.width * 0.1f, Screen.height * 0.05f), "NO"))
				{
					errorString = string.Empty;
					CheckGridVal = true;
				}
			}
			gridNameForLoad = GUI.TextField(new Rect(Screen.width * 0.72f, Screen.height * 0.86f, Screen.width *0.15f, Screen.height * 0.05f), gridNameForLoad);
			if (GUI.Button(new Rect(Screen.width * 0.72f, Screen.height * 0.94f, 100, 20), "Load Grid"))
			{
				LoadGrid(gridNameForLoad);
			}
		}
		else
		{
			GUI.Label(new Rect(Screen.width * 0.4f, Screen.height * 0.85f, Screen.width * 0.2f, Screen.height * 0.1f), "Выберите нужный тип тайла и нажмите");
		}
	}
}
