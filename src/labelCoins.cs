/*
 * Shows the player's coin total in a label and can count up newly earned coins one by one. While
 * ParamsManager.CoinsForMapAnimation holds a pending amount, Update shows the total minus that
 * amount. Animate then consumes the pending amount, clears it and steps the label up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class labelCoins : MonoBehaviour {

    
       
    private UILabel _this;
    private MainController _mainController;

    public bool IsCounterOnMap;

    private bool _needCoinsAnimation = false;

	// Use this for initialization
	void Start () {
        _mainController = MainController.GetMainController();
	    _this = GetComponent<UILabel>();
	}

    public void StartAddCoinsAnimation()
    {
        StartCoroutine(Animate());
    }

    IEnumerator Animate()
    {
        _needCoinsAnimation = true;

        // The count-up is meant to span about 2 seconds. With 0 or 1 pending coins the step is 0.5
        // seconds, and a step is never shorter than the current frame time.
        float timeOut = 2f/(ParamsManager.CoinsForMapAnimation);
        if (ParamsManager.CoinsForMapAnimation < 2)
        {
            timeOut = 0.5f;
        }
        if (timeOut < Time.deltaTime)
        {
            timeOut = Time.deltaTime;
        }
      var allCoins = ObjectsManager.MainController.AllUserMoney - ParamsManager.CoinsForMapAnimation;


        var needCoins = ParamsManager.CoinsForMapAnimation;

            // Clearing the pending amount here keeps a second call from replaying the same coins.
            // _needCoinsAnimation stops Update from overwriting the label meanwhile.
            ParamsManager.CoinsForMapAnimation = 0;



        // This triggers only when the step was raised to the frame time. Example: 500 coins give a
        // step of 0.004, raised to 0.016; 500 × 0.016 = 8 > 2, so 125 steps run. Update then shows
        // the full total afterwards.
        if (needCoins*timeOut > 2)
        {
            needCoins = (int)(2/timeOut);
        }

        yield return new WaitForSeconds(0.3f);

        ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.TasksCompletedAll);

        yield return new WaitForSeconds(0.7f);
        
        ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.StarSound);
        for (int i = 0; i < needCoins; i++)
        {
            allCoins ++;
           
            yield return new WaitForSeconds(timeOut);
            _this.text = allCoins.ToString();
        }

        _needCoinsAnimation = false;
    }
    void OnDestroy()
    {
       
        
    }
    void OnEnable()
    {
       
    }
	
	// Update is called once per frame
	void Update ()
	{

	    // While coins are pending and not animating, the map counter shows the total minus the
	    // pending coins.
	    if (IsCounterOnMap && ParamsManager.CoinsForMapAnimation > 0 && !_needCoinsAnimation)
	    {
	        _this.text = (_mainController.AllUserMoney - ParamsManager.CoinsForMapAnimation).ToString();
	    }
        else if (!_needCoinsAnimation && ParamsManager.CoinsForMapAnimation == 0)
        {
            _this.text = _mainController.AllUserMoney.ToString();
        }
    }
}
