/*
 * Button that opens the in-game boosts shop, a window loaded from Resources and placed under the
 * "UI Root" object. It registers itself in ObjectsManager and turns on or off, with a matching
 * sprite, when other code broadcasts the two Messenger keys below. A normal click goes through
 * InstantiatePrefab, which opens the shop only while CanOpenBoostMenu is set and the controller's
 * switch has not completed; ShowBoostMenuAsFue opens it for the tutorial without those checks. The
 * last window created is kept in prefab so DestroyBoostsShop can remove it.
 */
using UnityEngine;

public class OpenBoostsMenuButton : MonoBehaviour
{
    /// <summary>
    /// Messenger event names; broadcasting them enables or disables this button.
    /// </summary>
    public static string CanActivateBoostMenuKey = "CanActivateBoostMenuKey12336";
	public static string CanDeActivateBoostMenuKey = "CanDeActivateBoostMenuKey02336";

    private GameObject prefab;
    private MainController _mainController;
    public bool CanOpenBoostMenu = false;
	UISprite _sprite;
    private string _activeSpriteName = "boost-btn";
    private string _inActiveSpritename = "boost-btn-inactive";
    public string messageForClick = string.Empty;

    private string BoostsShopPatch = "Prefabs/BuyBoostsWindowPrefab";

    void Awake()
	{
		_sprite = GetComponent<UISprite>();
        _mainController = MainController.GetMainController();
        ObjectsManager.ButtonForOpenBoostsMenu = this;
        // The button starts enabled before any broadcast arrives.
        ActivateBoostMenu();
        Messenger.AddListener(CanActivateBoostMenuKey, ActivateBoostMenu);
		Messenger.AddListener(CanDeActivateBoostMenuKey, DeActivateBoostMEnu);
	}

	void OnDestroy()
	{
		// Removes the same delegates added in Awake so later broadcasts no longer reach this
		// destroyed component.
		Messenger.RemoveListener(CanActivateBoostMenuKey, ActivateBoostMenu);
		Messenger.RemoveListener(CanDeActivateBoostMenuKey, DeActivateBoostMEnu);
	}

	void ActivateBoostMenu()
	{
		_sprite.spriteName = _activeSpriteName;
		CanOpenBoostMenu =  true;
	}

	void DeActivateBoostMEnu()
	{
		_sprite.spriteName = _inActiveSpritename;
		CanOpenBoostMenu = false;
    }

    public void ShowBoostMenuAsFue()
    {
        if (messageForClick != string.Empty)
        {
            Messenger.Broadcast(messageForClick);
        }

        // Setting transform.parent keeps the world position, so local position and scale are reset
        // afterwards to centre the window at unit scale in the UI root.
        prefab = (GameObject)Instantiate(Resources.Load(BoostsShopPatch));
        prefab.transform.parent = GameObject.Find("UI Root").transform;
        prefab.transform.localPosition = Vector3.zero;
        prefab.transform.localScale = Vector3.one;

        // Gives the window a reference back to this button.
        prefab.GetComponent<ByBoostsControllerInGame>()._BoostsMenuButton = this;
        int levelId = MainController.GetMainController().ActualLevelData.markerId;
        FUEMANAGER.GetFuemanager().OpenBoostsMenu(levelId);
    }

    /// <summary>
    /// Looks up the open shop window with FindObjectOfType and flags it to show the given tutorial
    /// step; a shop window must already exist in the scene.
    /// </summary>
    public void ShowFueInBoostsMenu(fue.FUEEvent _fue)
    {
        ByBoostsControllerInGame _ByBoostsControllerInGame = FindObjectOfType<ByBoostsControllerInGame>();
        _ByBoostsControllerInGame._FueData = _fue;
        _ByBoostsControllerInGame.needFue = true;
    }

    public void InstantiatePrefab(int boostId = 0)
    {
        // Both gates must pass: the switch has not completed and the button is enabled.
        if ((!_mainController.SwitchCompleted()) && CanOpenBoostMenu)
        {
            if (messageForClick != string.Empty)
            {
                Messenger.Broadcast(messageForClick);
            }

			// On the level with marker 0, during round index 3, the tutorial is advanced by
			// clicking its next button when a tutorial controller exists.
			if (_mainController.ActualLevelData.markerId == 0)
			{
			   if (ObjectsManager.GridController.roundIndex == 3)
                   if (ObjectsManager.FueController != null)
                   {
                       ObjectsManager.FueController.ClickNextButton();
                   }
			}

            ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ButtonSpirit);
            prefab = (GameObject)Instantiate(Resources.Load(BoostsShopPatch));
            prefab.transform.parent = GameObject.Find("UI Root").transform;
            prefab.transform.localPosition = Vector3.zero;
            prefab.transform.localScale = Vector3.one;

            prefab.GetComponent<ByBoostsControllerInGame>()._BoostsMenuButton = this;
            // boostId defaults to 0, which is what OnClick passes.
            prefab.GetComponent<ByBoostsControllerInGame>().BoostIdForMove = boostId;

             int levelId = MainController.GetMainController().ActualLevelData.markerId;
            // The tutorial manager is told about the opened shop only on the level with marker 0.
            if (levelId == 0)
            {
                FUEMANAGER.GetFuemanager().OpenBoostsMenu(levelId);
            }
        }
    }

	void OnClick() 		
	{
        InstantiatePrefab();
	}

    public void DestroyBoostsShop()
    {
        // Only the most recently created window is held in prefab, so this removes that one and
        // clears the field.
        Destroy(prefab);
        prefab = null;
    }
}
