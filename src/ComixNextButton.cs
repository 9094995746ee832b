/*
 * Steps through a four-panel comic. Each click fades out the current panel's artwork and text
 * backing, fades in the next backing, and hides then reshows the button; the click after the last
 * panel loads the level for the current level data. The button starts invisible and disabled and
 * fades in after one second. Update does the fading: while _needButtonAnimation is set, it moves
 * the sprite alpha in _buttonAnimationDir at 3 units per second.
 */
using System.Collections;
using Core.Data;
using Core.Managers;
using UnityEngine;
using System.Collections.Generic;

public class ComixNextButton : MonoBehaviour {

    public UISprite[]	    Sprites;
	/// <summary>
	/// Index of the panel being shown; it starts at 0.
	/// </summary>
	int					    i;
    private UISprite        _sprite;

    public string[]         _ComixTexts;
    public GameObject[]     ComixsTextBacks;

    private bool            _needButtonAnimation;
    private float           _buttonAnimationDir;
    private float           _buttonAnimationSpeed = 3;
    private UIButton        _button;

	// Use this for initialization
	void Start ()
    {
	    _sprite             = GetComponent<UISprite>();
	    _button             = GetComponent<UIButton>();
	    _button.enabled     = false;
	    _sprite.color       = new Color(_sprite.color.r, _sprite.color.g, _sprite.color.b, 0f);

	    if (ObjectsManager.AudioManager != null)
	    {
	        ObjectsManager.AudioManager.PlayMusik();
	    }
	    ComixsTextBacks[0].GetComponent<ComixAnimateAlpha>().StartAnimation(1);
	    StartCoroutine(AnimateButtonOnStart());
	}
	
	// Update is called once per frame
	void Update ()
	{
	    if (_needButtonAnimation)
	    {
	        float tempAplha = _sprite.color.a;
            tempAplha += _buttonAnimationDir*_buttonAnimationSpeed*Time.deltaTime;
            _sprite.color = new Color(_sprite.color.r, _sprite.color.g, _sprite.color.b, tempAplha);
	    }
	}

    private IEnumerator AnimateButtonOnStart()
    {
        yield return new WaitForSeconds(1f);
        _buttonAnimationDir = 1;
        _needButtonAnimation = true;
        _button.enabled = true;
    }

    private IEnumerator AnimateButton()
    {
        // Fades out for 0.6 s (about 1.8 alpha, so from 1 down to 0), pauses 0.6 s, then fades
        // back in for 0.6 s. The button stays disabled throughout, so a click cannot advance
        // mid-transition.
        _buttonAnimationDir = -1;
        _needButtonAnimation = true;
        _button.enabled = false;
        yield return new WaitForSeconds(0.6f);
        _needButtonAnimation = false;
        yield return new WaitForSeconds(0.6f);
       
        _buttonAnimationDir = 1;
        _needButtonAnimation = true;
        yield return new WaitForSeconds(0.6f);
        _needButtonAnimation = false;
        _button.enabled = true;
    }

	private void OnClick()
    {
	    if (ObjectsManager.AudioManager != null)
	    {
	        ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ButtonStandart);
	    }
        // i rises before it is used, so clicks 1 to 3 go from panel i-1 to panel i (0→1, 1→2,
        // 2→3). This needs at least four entries in Sprites and ComixsTextBacks. The fourth click
        // loads the level.
        i++;
        if (i < 4)
        {
            Sprites[i - 1].GetComponent<ComixAtlasAnimation>().StartAnimation(-1);
            ComixsTextBacks[i - 1].GetComponent<ComixAnimateAlpha>().StartAnimation(-1);
            ComixsTextBacks[i].SetActive(true);
            ComixsTextBacks[i].GetComponent<ComixAnimateAlpha>().StartAnimation(1);
            StartCoroutine(AnimateButton());
        }else
        {
            ParamsManager.NeedLevelLoad = ObjectsManager.GetLevelNameForLevelData(ObjectsManager.MainController.ActualLevelData.markerId);
            GameLoaderSceneController.LoadScene();
        }
    }
}
