/*
 * Shop window that registers itself in ObjectsManager and points the static UpdateCoins delegate
 * at its CoinsUpdater, so other code can refresh the coin label. Start opens the window; without a
 * Fuse connection it shows the need-connection window instead and destroys itself.
 * WaitForStorePanel is published to ObjectsManager while the shop is enabled and cleared when it
 * is disabled or destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class newShopController : UIWindow
{
    public UILabel userCoins;
    public Transform Window;
    public GameObject Background;
    public bool NeedConnectionInstantiated = false;

    public GameObject WaitForStorePanel;

    private Vector3 _oldScale = new Vector3();
    public delegate void UpdateCoinsLabel();

    public static UpdateCoinsLabel UpdateCoins;

    private List<ShopItemIAPController> _items = new List<ShopItemIAPController>();

    private void Awake()
    {
        ObjectsManager.ShopController = this;
        UpdateCoins = CoinsUpdater;
    }

    public void CoinsUpdater()
    {
        userCoins.text = MainController.GetMainController().AllUserMoney.ToString();
    }

    public void AddItem(ShopItemIAPController item)
    {
        // Duplicates are ignored, so each item is laid out once.
        if (!_items.Contains(item))
        {
            _items.Add(item);
        }
    }



    private void Start()
    {
        ObjectsManager.WaitForStorePanel = WaitForStorePanel;
        CreateUiWindow();
        FUEMANAGER.GetFuemanager().OpenShopWindow();

        if (!FuseSDK.Connected())
        {
            NeedConnectionInstantiated = true;
            ObjectsManager.UiManager.CreateNeedConnectionWindow();
            Destroy(gameObject);
        }
    }

    public void RestructItems()
    {
        foreach (var shopItemIapController in _items)
        {
            // Items sit 8 units above their start height per step of layoutNumber; with 5 items,
            // KeyNumber 2 gives 3 and a rise of 24, while KeyNumber 5 keeps the start height.
            int layoutNumber = _items.Count - shopItemIapController.KeyNumber;
            shopItemIapController.transform.localPosition = new Vector3(
                shopItemIapController.transform.localPosition.x,shopItemIapController.LocalPosOnStart.y + 8*layoutNumber,
                shopItemIapController.transform.localPosition.z);
        }
    }

    public override void CreateUiWindow(bool needAnimation = true)
    {
        base.CreateUiWindow();
        ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.OpenShop);
        userCoins.text = MainController.GetMainController().AllUserMoney.ToString();
    }

	private void OnDestroy()
	{
		ObjectsManager.WaitForStorePanel =  null;
	}

	private void OnDisable()
	{
		ObjectsManager.WaitForStorePanel =  null;

	}

	private void OnEnable()
	{
		ObjectsManager.WaitForStorePanel = WaitForStorePanel;
	}

	public override void CloseUiWindow()
    {
        base.CloseUiWindow();
        // Destruction is delayed 0.6 seconds, after the base close has started.
        Destroy(gameObject, 0.6f);
    }

    public void CloseShop()
    {
        CloseUiWindow();
    }


}
