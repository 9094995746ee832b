/*
 * An in-game boost shop window. On Start it locks camera and grid input and the timers, loads the
 * boost list from GameDataManager, sorts it by unlock level and spawns one item prefab per boost
 * under the grid. Each item gets a back-reference to this window, so MoveBy can scroll the view to
 * that item's row and, unless fromLinq is set, turn off effects on every other item. Closing
 * records a shown FUE, restores input only when WindowCantUsePower is off, and has the menu button
 * destroy the shop. When the spirit animation completes, the window either shows the first FUE
 * dialog or enlarges the item whose boost id is BoostIdForMove.
 */
using System;
using System.Collections;
using Core.Data;
using Core.Enums;
using Core.Managers;
using UnityEngine;
using System.Collections.Generic;
using fue;
using ui;
using Object = UnityEngine.Object;

public class ByBoostsControllerInGame : UIWindow {

	private GameDataManager		_dataManager;
    public UIWidget             _Widget;
	private List<BoostData>		_boostDatas = new List<BoostData>();
	public GameObject			shopItemPrefab;
	public Vector3				firstItemPos;
	public Vector3				gap;
	public int					column;
	public Transform			grid;

	private List<Vector3> positionsForPrefabs;
    
    public UILabel              _UserCoinsLabel;

	public Vector2				needBackPosition;
	public Transform			back;
	public Vector2				StartBackPosition;
    
    public UIAnchor             SpiritAnchor;
    
	public UIScrollView			_ScrollView;
	public UIGrid				_UiGrid;
	public int					boostIForTest;
	private List<boostItemController>	_instantiatedItems = new List<boostItemController>();

	public float				firstElemetnScrollViewYPos;
	public float				gapElementsScrollViewYPos;

    public GameObject           dialogObject;
    public UILabel              dialog;

    public int                  itemRow;

    private static Comparison<BoostData> sk;

    public FUEEvent             _FueData;
    public bool                 needFue = false;
    public  GameObject          BackBlack;
	// Use this for initialization
	void Start ()
	{
        CreateUiWindow(true);
	    audioManager = ObjectsManager.AudioManager;
		audioManager.InstanceSound(AudioManager.SoundsType.SpawnHelper);
        ObjectsManager.CameraController.ControllEnabled = false;
        ObjectsManager.GridController.EnableControl = false;
	    ParamsManager.NeedTimers = false;
        _dataManager			= GameDataManager.GetInstance();
		_boostDatas				= _dataManager.boostData;
		// Positions depend only on list count and index, so computing them before the sort still
		// gives one slot per sorted item.
		positionsForPrefabs = CalculatePossForItems();
		InstantiatePrefabsAndApplyData();
        _UserCoinsLabel.text    = MainController.GetMainController().AllUserMoney + string.Empty;
	}

    /// <summary>
    /// Prices are refreshed before the base close. The key is "fuealreadyshow" plus fue_id, so each
    /// FUE is recorded separately once it has been seen.
    /// </summary>
    public override void CloseUiWindow()
    {
        ObjectsManager.UpdatePrices();
        base.CloseUiWindow();
        if (_FueData != null)
        {
            SavesManager.SaveParameter("fuealreadyshow" + _FueData.fue_id, "true");
        }

        // While the WindowCantUsePower window is enabled, camera, grid and timers stay locked.
        if (!WindowCantUsePower.IsEnable)
        {
            ObjectsManager.CameraController.ControllEnabled = true;
            ObjectsManager.GridController.EnableControl = true;
            ParamsManager.NeedTimers = true;
        }
        _BoostsMenuButton.DestroyBoostsShop();
	}

	/// <summary>
	/// Lays items out two per row. An even index starts a new row at column 0 and an odd index
	/// takes column 1. The row counter rises before the first item, so index 0 sits one gap.y below
	/// firstItemPos. Index 3 gives x = first.x + gap.x and y = first.y + 2*gap.y.
	/// </summary>
	List<Vector3> CalculatePossForItems()
	{
		List<Vector3> pos = new List<Vector3>();
		int _xCounter = 0;
		int _yCounter = 0;
		for (int i = 0; i < _boostDatas.Count; i++)
		{
			if (i % 2 == 0)
			{
				_xCounter = 0;
				_yCounter++;
			}
			else
			{
				_xCounter++;
			}
			Vector3 tempPos = new Vector3(firstItemPos.x + gap.x*_xCounter, firstItemPos.y + gap.y*_yCounter, 0);
			pos.Add(tempPos);
		}
		return pos;
	}

	/// <summary>
	/// If _item is not in the list, itemId stays 0 and the view scrolls to the first row.
	/// </summary>
	public void MoveBy(boostItemController _item, bool fromLinq = false)
	{
	    int itemId = 0;
		for (int i = 0; i < _instantiatedItems.Count; i++)
		{
		    if (_instantiatedItems[i] == _item)
		    {
		        itemId = i;
		        continue;
		    }

		    if (fromLinq == false)
		    {
		        _instantiatedItems[i].DeActivateEffects();
            }
		}
        // Two items per row here. For example, item 7 gives row 3, so yPos = first + 3*gap.
        itemRow = itemId/2;
		float yPos = firstElemetnScrollViewYPos + ((float)itemRow)*gapElementsScrollViewYPos;
        Vector3 commonPos = new Vector3(_ScrollView.transform.localPosition.x, yPos, _ScrollView.transform.localPosition.z);
        // Only y changes, because x and z are copied from the scroll view. SpringPanel eases the
        // panel there with strength 10.
        SpringPanel.Begin(_ScrollView.gameObject, commonPos, 10f);
	}
    
	public void InstantiatePrefabsAndApplyData()
	{
        // Until the zero FUE level is saved as completed (value 0), the player gets 2 help_boost.
        // The ContainsKey check grants them only if none are owned, so reopening the shop does not
        // add more.
        if (SavesManager.LoadValueAsInt(MainController.ZeroFueLevelIsCompleted) == 0)
        {
            if (ObjectsManager.MainController.userBoosts.ContainsKey("help_boost") == false)
            {
                ObjectsManager.MainController.AddUserBoost("help_boost", 2);
            }
        }

        // Sorts ascending by UnlockLevel. List.Sort is unstable, so boosts with equal unlock
        // levels may appear in any order.
        _boostDatas.Sort((x, y) => x.UnlockLevel.CompareTo(y.UnlockLevel));
        for (int i = 0; i < _boostDatas.Count; i++)
        {
            GameObject tempPref = Instantiate(shopItemPrefab);
            boostItemController _tempItem = tempPref.GetComponent<boostItemController>();
            _tempItem._thisBoost = _boostDatas[i];
            _tempItem._parent = this;
            _instantiatedItems.Add(_tempItem);
            // The parent is set first so that the scale and position that follow apply in the
            // grid's local space.
            tempPref.transform.parent = grid;
            tempPref.transform.localScale = Vector3.one;
            tempPref.transform.localPosition = positionsForPrefabs[i];
        }
        // Set only after every item has been spawned.
        CanInteract = true;
	}

    public int BoostIdForMove;
    public bool CanInteract;

	/// <summary>
	/// After 0.1 s, finds the first item whose boost Id equals boostId and scales it by 1.06. Each
	/// call multiplies again, so two calls give about 1.124 times the original size.
	/// </summary>
	private IEnumerator StartMove(int boostId)
    {
        yield return new WaitForSeconds(0.1f);
        boostItemController _needBoost = new boostItemController();
        foreach (boostItemController boostData in _instantiatedItems)
        {
            if (boostData._thisBoost.Id == boostId)
            {
                _needBoost = boostData;
                break;
            }
        }

        _needBoost.transform.localScale *= 1.06f;
    }

    public OpenBoostsMenuButton _BoostsMenuButton;

	/// <summary>
	/// With needFue set, shows the translated text of the first FUE dialog. It then searches for
	/// the item whose boost Id equals that dialog's uiObject; int.Parse throws if uiObject is not
	/// numeric.
	/// </summary>
	public void CompletedSpiritAnimation()
	{
        if (needFue == true)
        {
            dialogObject.SetActive(true);
            dialog.text = Language.Get(_FueData._Dialogs[0].DialogText);
            string uiObject = _FueData._Dialogs[0].uiObject;
            boostItemController _needBoost = new boostItemController();
            foreach (boostItemController boostData in _instantiatedItems)
            {
                if (boostData._thisBoost.Id == int.Parse(uiObject))
                {
                    _needBoost = boostData;
                    break;
                }
            }
        }
        else
        {
            // An id of 0 or less skips the highlight.
            if(BoostIdForMove > 0)
                StartCoroutine(StartMove(BoostIdForMove));    
        }
        
	}

	public AudioManager audioManager;
}
