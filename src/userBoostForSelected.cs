using UnityEngine;
using System.Collections;
using ui;

/// <summary>
/// One boost slot that is locked, open or full. Its visuals are rebuilt from elementStatus every
/// frame.
/// </summary>
public class userBoostForSelected : MonoBehaviour {
    //how much user need pay for boost;
    public int prise;
    // link to materials:
    // slot for boost
    public GameObject lockedTexture, animation;
    // star for boost
    public GameObject priseIcon;
    // label with prise for boost
    public GameObject priseLabel;
    UILabel priseUiLabel;

    public Core.Data.BoostData boost;
    // enum with status for slots
    public BoostStatus elementStatus;
    public GameObject boostImage;
    UIManager _uiManager;
    UISprite image;

    public GameObject  glowItemAnimation;

    private void Awake()
    {
        image = boostImage.GetComponent<UISprite>();
        _uiManager = ObjectsManager.UiManager;
    }
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Runs every frame, so changing elementStatus elsewhere shows up without an explicit call.
        ChangeStatus();
	}

    public void ChangeStatus()
    {
        priseUiLabel = priseLabel.GetComponent<UILabel>();
        switch(elementStatus)
        {
            case BoostStatus.locked:
                {
                    glowItemAnimation.SetActive(false);
                    lockedTexture.SetActive(true);
                    boostImage.SetActive(false);
                    priseIcon.SetActive(true);
                    priseUiLabel.text = prise.ToString();
                }
                break;
            case BoostStatus.open:
                {
                    glowItemAnimation.SetActive(true);
                    lockedTexture.SetActive(false);
                    boostImage.SetActive(false);
                    priseIcon.SetActive(false);
                }
                break;
            case BoostStatus.full:
                {
                    glowItemAnimation.SetActive(false);
                    lockedTexture.SetActive(false);
                    boostImage.SetActive(true);
                    priseIcon.SetActive(false);
                    // ActualRang is 1-based; a value of 0 throws on this index.
                    image.spriteName = SelectTextureName(boost.Rangs[boost.ActualRang - 1].IconName);
                }
                break;
        }
    }

    public enum BoostStatus
    {
        locked,//слот закрыт
        open,//слот открыт и пуст
        full//в слоте усилитель
    }

    /// <summary>
    /// Returns the last path segment without its last four characters, e.g. "ui/boosts/fire.png"
    /// gives "fire".
    /// </summary>
    public string SelectTextureName(string path)
	{
		bool _nameEnd = false;
		string _result = string.Empty;
		
		System.Collections.Generic.List<char> _buffer = new System.Collections.Generic.List<char> ();
		
		char[] _reversBuffer = path.ToCharArray ();
		
		for (int i = path.Length - 1; i >=  0; i--) 
		{
			
			if(_reversBuffer[i] == '/')// that we find at end
			{
				
				char[] _exitResult = _buffer.ToArray ();
				System.Array.Reverse (_exitResult);
				_result = new string(_exitResult);
				
				// A final segment shorter than four characters makes Substring throw.
				_result = _result.Substring (0, _result.Length - 4);
				
				return _result;
			}
			
			_buffer.Add (_reversBuffer[i]);
		}
		
		
		// A path with no '/' returns an empty string.
		return _result;
	}


    /// <summary>
    /// Puts the boost back into the bought list and empties the slot; observers rebuild their view
    /// on "UpdateBoughtBoost".
    /// </summary>
    public void DeleteBoost()
    {
        _uiManager.BoughtBoosts.Add(boost);
        elementStatus = BoostStatus.open;
        ChangeStatus();
        Messenger.Broadcast("UpdateBoughtBoost");
    }

    private bool _unlocking;

    // Hiding the slot stops the wait, so taps are taken again.
    private void OnDisable()
    {
        _unlocking = false;
    }

    public void OpenSlotForBoost()
    {
        // Stars are taken straight away, but the slot only opens after the 1.2 s animation; taps
        // during that time are ignored.
        if (!_unlocking && prise <= _uiManager.stars)
        {
            _unlocking = true;
            _uiManager.stars = (_uiManager.stars - prise);
            StartCoroutine(WaitAnimationEnd(1.2f));
        }
    }

    IEnumerator WaitAnimationEnd(float waitTime)
    {
        animation.SetActive(true);
        yield return new WaitForSeconds(waitTime);
        elementStatus = BoostStatus.open;
        _unlocking = false;
        ChangeStatus();
        animation.SetActive(false);
    }
}
