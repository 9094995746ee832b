/*
 * Draws a star rating as three enabled or disabled star objects, then registers itself as
 * MainController._Stars.
 */
using System.Collections.Generic;
using UnityEngine;

public class StarsPanel : MonoBehaviour {

    public List<GameObject> starsEnbl;
    public List<GameObject> starsDsbl;
    public int Nstars;
    private MainController _mainController;
	// Use this for initialization
	void Start () {
        ChangeStars();
        _mainController = ObjectsManager.MainController;
        _mainController._Stars = this;
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void ChangeStars()
    {
        // Resets all three slots first, then lights the first Nstars, e.g. 2 gives two lit stars
        // and one empty one; both lists need three entries, and Nstars must not exceed their
        // length.
        for (int i = 0; i < 3; i++)
        {
            starsEnbl[i].SetActive(false);
            starsDsbl[i].SetActive(true);
        }
        for (int i = 0; i < Nstars; i++)
        {
            starsDsbl[i].SetActive(false);
            starsEnbl[i].SetActive(true);
        }
    }
}
