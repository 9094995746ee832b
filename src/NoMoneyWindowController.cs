/*
 * Not-enough-money popup that sets NoMoneyActive while it exists. Its buy button opens the shop
 * through openShopButton and closes the popup, and the flag clears only when the close callback
 * destroys it.
 */
using UnityEngine;

public class NoMoneyWindowController : UIWindow {

    public static bool NoMoneyActive = false;

    openShopButton _openShopButton;
	// Use this for initialization
	void Start () {
        NoMoneyActive = true;
        _openShopButton = GetComponent<openShopButton>();
	    CreateUiWindow();
	}

    public override void CreateUiWindow(bool needAnimation = true)
    {
        base.CreateUiWindow();
    }

    public void ClickBuyButton()
    {
        _openShopButton.ClickButton();
        CloseNoMoney();
    }

    public void CloseNoMoney()
    {
        ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ButtonStandart);
        CloseUiWindow();
    }

    public void DestroyWindow()
    {
        NoMoneyActive = false;
        Destroy(gameObject);
    }

    public override void CloseUiWindow()
    {
        WindowClosedCallBack = DestroyWindow;
        base.CloseUiWindow();
    }
	
}
