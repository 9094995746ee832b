/*
 * On click, plays the button sound and spawns a new ShopPrefab window under the object named "UI
 * Root", found in Start. Every click creates another window.
 */
using UnityEngine;
using ui;

public class openShopButton : MonoBehaviour
{
    public UIManager _uiManager;
    public GameObject ShopPrefab;

    private GameObject _uiRoot;

    void Start()
    {
        _uiRoot = GameObject.Find("UI Root");
    }

    public void ClickButton()
    {

        ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ButtonStandart);

        GameObject window = (GameObject)Instantiate(ShopPrefab);
        // The parent is set first, so unit scale and the zero position are relative to UI Root.
        window.transform.parent = _uiRoot.transform;
        window.transform.localScale = Vector3.one;
        window.transform.localPosition = Vector3.zero;

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnClick()
    {

        ClickButton();
    }
}
