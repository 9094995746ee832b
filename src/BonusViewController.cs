/*
 * Builds the boost slider row for the menu. Start loads game data and, from marker 5 onward,
 * instantiates one slider element per boost; below that it hides the boost panel. SpringOnButton
 * then scrolls all created elements together.
 */
using UnityEngine;
using System.Collections.Generic;
using Core.Data;
using Core.Managers;

public class BonusViewController : MonoBehaviour {
	public List<BoostData> boostsInShop;
    public GameObject SliderElement;
    public List<GameObject> SlidersElements;

    public GameObject boostsPanel;
    public float gap;
	// Use this for initialization
	void Start ()
    {
        GameDataManager GDM = GameDataManager.GetInstance();
        GDM.Initialise();
        if(MainController.GetMainController().ActualLevelData.markerId >=5)
        {
            CreateList(GDM.boostData);
        }
        else
        {
            boostsPanel.SetActive(false);
        }

        Messenger.Broadcast("getSliderElements");
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void CreateList(List<BoostData> list)
    {
            // Elements are spaced gap apart along x starting at -210, all at y -132; local
            // position is set again after parenting because Instantiate placed them in world
            // space.
            Vector3 startPos = new Vector3(-210, -132, 0);
            for (int i = 0; i <  list.Count;i++ )
            {
                Vector3 objPos = new Vector3(startPos.x+gap*i, -132, 0);
                var uo = Instantiate(SliderElement, objPos, Quaternion.identity) as GameObject;
                boostItemController sc = uo.GetComponentInChildren<boostItemController>();
                uo.transform.parent = this.transform;
                uo.transform.localScale = Vector3.one;
                uo.transform.localPosition = new Vector3(objPos.x, objPos.y, objPos.z);

                UISprite icon = sc._boosIcon;
                // The icon comes from the current rank, so ActualRang is 1-based and must be at
                // least 1.
                icon.spriteName = list[i].Rangs[list[i].ActualRang - 1].IconName;
   
                sc._thisBoost = list[i];
                SlidersElements.Add(uo);
            }
    }

    public void SpringOnButton(float coef)
    {
        foreach(var g in SlidersElements)
        {
            // The same scroll delta goes to every element's UIDragScrollView, so the row moves as
            // one.
            g.GetComponent<UIDragScrollView>().OnScroll(coef);
        }
    }
}
