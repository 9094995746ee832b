/*
 * Shows the player's star total and counts newly earned stars up. It uses
 * ParamsManager.StarsForMapAnimation the same way the coin label uses its pending amount, but it
 * spreads the steps over about 1 second and does not limit their number.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class labelStars : MonoBehaviour {

    private UILabel _this;

    private MainController _mainController;

    private bool _needAnimation;
    // Use this for initialization
	void Start () {
	    _this = GetComponent<UILabel>();
        _mainController = MainController.GetMainController();
	}

    public void StartAddAnimation()
    {
        StartCoroutine(Animate());
    }

    IEnumerator Animate()
    {
        _needAnimation = true;

        // Example: 4 pending stars give 0.25 s per step. For 0 or 1 the step is 0.5 s, and it is
        // never shorter than a frame. So 200 stars at a 0.016 s frame take 3.2 s.
        float timeOut = 1f/(ParamsManager.StarsForMapAnimation);
        if (ParamsManager.StarsForMapAnimation < 2)
        {
            timeOut = 0.5f;
        }
        if (timeOut < Time.deltaTime)
        {
            timeOut = Time.deltaTime;
        }
        var allCoins = ObjectsManager.MainController.AllUserStars - ParamsManager.StarsForMapAnimation;


        var needCoins = ParamsManager.StarsForMapAnimation;

        // Clearing the pending count keeps it from being replayed. The _needAnimation flag keeps
        // Update from overwriting the label while stepping.
        ParamsManager.StarsForMapAnimation = 0;

        yield return new WaitForSeconds(1f);
        for (int i = 0; i < needCoins; i++)
        {
            allCoins++;

         
            yield return new WaitForSeconds(timeOut);
            _this.text = allCoins.ToString();
        }
        _needAnimation = false;
    }

	// Update is called once per frame
	void Update ()
	{

        // Unlike the coin label, this is not limited to a map counter; any stars label hides
        // pending stars until they are animated.
        if (ParamsManager.StarsForMapAnimation > 0 && !_needAnimation)
        {
            _this.text = (_mainController.AllUserStars - ParamsManager.StarsForMapAnimation).ToString();
        }
        else if (!_needAnimation && ParamsManager.StarsForMapAnimation == 0)
        {
            _this.text = _mainController.AllUserStars.ToString();
        }
	}
}
