/*
 * Fills the collection screen. On each enable it wraps every entry of GameDataManager's
 * collectData in a MyCollection. If there is at least one, it shows the collection at
 * actualCollectionNumber: its price, its name, an icon tinted by completion, and each item's
 * price, count and icon. Sprite names come from SelectTextureName, which keeps the last path
 * segment without its final four characters.
 */
using UnityEngine;
using Core.Managers;
using Core.Data;
using System.Collections.Generic;

namespace ui { 

public class CollectionsController : MonoBehaviour {

    public List<MyCollection> MyCollections = new List<MyCollection>();

    public UILabel CollectionPriceLabel;
    public UILabel[] ItemsPriceLabels;
    public UILabel CollectionTimeLabel;
    public GameObject[] foregrounds;
    public UISprite[] itemIcons;
    public string[] itemsDescription;
    public UILabel[] ItemsCountLabels;
    public UILabel collectionName;
    public askItemButton[] AskItemsButtons;
    public giftItemButton[] GiftItemButtons;
    public byItemButton[] ByItemButtons;
    public UISprite fullCollectionItem;

    public int actualCollectionNumber;

    private bool secondActivation;

	void Start () {
	
	}

    private void OnEnable()
    {
        GameDataManager data = GameDataManager.GetInstance();
        // MyCollections is not cleared first, so enabling the object again appends another copy of
        // each entry.
        for (int i = 0; i < data.collectData.Count; i++)
        {

            MyCollection col = new MyCollection();
            col.data = data.collectData[i];
            MyCollections.Add(col);
        }
        if (MyCollections.Count > 0)
            ChangeActualCollection();
    }

    void Update () {
	
	}


    public void ChangeActualCollection()
    {
		// actualCollectionNumber must be a valid index into MyCollections; 0 selects the first
		// collection.
		CollectionPriceLabel.text = MyCollections[actualCollectionNumber].data.unlockPrice.ToString ();
		collectionName.text = MyCollections[actualCollectionNumber].data.name;

		fullCollectionItem.spriteName = SelectTextureName(MyCollections[actualCollectionNumber].data.icon);

		if(MyCollections[actualCollectionNumber].collectionCompleted==false)
		{
			// A black tint marks a collection that is not completed; white shows the icon in its
			// own colours.
			fullCollectionItem.color=Color.black;
		}else
		{
			fullCollectionItem.color=Color.white;
		}
		
		// The loop covers every item, and each label array must hold at least that
		// many slots.
		for(int i=0;i<MyCollections[actualCollectionNumber].data.Items.Count;i++)
		{
			// A new MyItem with count 0 is added on every call, so the count labels show 0 here.
			MyItem it = new MyItem();
			it.itemName=MyCollections[actualCollectionNumber].data.Items[i].name;
			it.itemCount=0;
			MyCollections[actualCollectionNumber].MyItems.Add(it);
			ItemsPriceLabels[i].text = MyCollections[actualCollectionNumber].data.Items[i].unlockPrice.ToString();
			ItemsCountLabels[i].text = it.itemCount.ToString();
			itemIcons[i].spriteName = SelectTextureName(MyCollections[actualCollectionNumber].data.Items[i].icon);
			if(it.itemCount>0)
			{
				foregrounds[i].SetActive(true);
			}
		}


    }

    /// <summary>
    /// Walks the path backward, collecting characters until the last '/', then reverses them and
    /// drops the last four characters, the length of an extension such as ".png". Example:
    /// "Icons/Items/ring.png" gives "ring". A path without '/' returns the empty string. A final
    /// segment shorter than four characters makes Substring throw.
    /// </summary>
    public string SelectTextureName(string path)
    {
        bool isOk = false;
        string textureName = string.Empty;
        List<char> _c = new List<char>();
        char[] pathChar = path.ToCharArray();
        for (int i = path.Length - 1; i >= 0; i--)
        {
            if (pathChar[i] == '/')
            {
                char[] _pathChar = _c.ToArray();
                System.Array.Reverse(_pathChar);
                textureName = new string(_pathChar);
                textureName = textureName.Substring(0, textureName.Length - 4);

                return textureName;
            }
            else
                _c.Add(pathChar[i]);
        }
        return textureName;
    }
}

/// <summary>
/// Pairs one CollectionData with the item entries built for it and a completion flag, which decides
/// the icon tint.
/// </summary>
public class MyCollection
{
    public CollectionData data;
    public List<MyItem> MyItems = new List<MyItem>();
    public bool collectionCompleted = false;

}
/// <summary>
/// One item's name and held count; ChangeActualCollection creates these with a count of 0.
/// </summary>
public class MyItem
{
    public string itemName;
    public int itemCount;
}


}
