/*
 * Filters the bonus scroll view elements by tab. Awake collects the child filter buttons and
 * subscribes GetScrollList to the "getSliderElements" message. When that message fires, the
 * elements come from the BonusViewController on the object named "Panel", their positions are
 * recorded and the All filter is applied. ChangeFilter stores the filter, re-shows elements for
 * All, and marks the matching button active and the rest inactive.
 */
using System.Collections.Generic;
using UnityEngine;

public class tabsPanelController : MonoBehaviour {
    private filter_button[] buttons;// Массив кнопок фильтрации

    public GameObject _ScrollView;
    //The different filters that can be applied
    public enum Filters
    {
        All,
        time,
        Score,
        Action
    }
    public Filters FilterStatus = Filters.All;// Текущее состояние
    public List<GameObject> ElementsInScrollView = new List<GameObject>();
    private List<Vector3> elementsPositions = new List<Vector3>();

    public void GetScrollList()
    {
        _ScrollView = GameObject.Find ("Panel");
        ElementsInScrollView = new List<GameObject> ();
        ElementsInScrollView = _ScrollView.GetComponent<BonusViewController> ().SlidersElements;

        foreach (GameObject _go in ElementsInScrollView) {
            elementsPositions.Add (_go.transform.position);
        }
        ChangeFilter (Filters.All);
    }

   


    void Awake () {
        buttons = GetComponentsInChildren<filter_button>();

        Messenger.AddListener ("getSliderElements", GetScrollList);
    }



	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ChangeFilter(Filters filter)
    {
        
        FilterStatus = filter;

        switch (FilterStatus)
        {
            case Filters.All: {
            
                    int _i = 0;
                    foreach (GameObject _go in ElementsInScrollView) {
                        _go.SetActive (true);
                        // Positions are restored by list index, so elementsPositions must match
                        // ElementsInScrollView in order and length.
                        _go.transform.position = elementsPositions [_i];
                        _i++;
                    }
                }
                break;
            // The time, Score and Action tabs map to type codes 2, 0 and 1.
            case Filters.time:
                    SelectElementsByFilter (2);
                break;
                    case Filters.Score:
                    SelectElementsByFilter (0);
                break;
                    case Filters.Action:
                    SelectElementsByFilter (1);
                break;
           
        }

        foreach (filter_button _button in buttons)
        {
            if (_button.filterFactor == FilterStatus)
            {

                _button.Active();
            }
            else
            {
                
                _button.DeActive();
            }
        }
    }

    private void SelectElementsByFilter(int type)
    {
        var _LastOnXPos = 0;
        var _LastOnYPos = 0;
        

    }


}
