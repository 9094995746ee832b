/*
 * Bonus notice popup that shows an icon and a localized text chosen by number and destroys itself
 * after OK.
 */
using UnityEngine;

public class NotificationBonusWindow : UIWindow
{
    public UILabel Description;
    public UITexture Icon;

    [SerializeField] private Texture2D[] _textures;
    [SerializeField] private Vector2[] _sizeOfTextures;
    [SerializeField] private string[] _keysForText;

	// Use this for initialization
	void Start () {
        CreateUiWindow();
	}

    /// <summary>
    /// actionNumber is 1-based and indexes three parallel arrays, so 1 uses the size, texture and
    /// text key at index 0.
    /// </summary>
    public void ApplyData(int actionNumber)
    {
        Icon.width = (int)_sizeOfTextures[actionNumber-1].x;
        Icon.height = (int)_sizeOfTextures[actionNumber - 1].y;
        Icon.mainTexture = _textures[actionNumber-1];
        Description.text = Language.Get(_keysForText[actionNumber-1]);
    }

    public void OkButtonInput()
    {
        WindowClosedCallBack = DestroyWindow;
        CloseUiWindow();
    }

    void DestroyWindow()
    {
        Destroy(gameObject);
    }
}
