/*
 * Holds a boost offer's count and price and, when clicked, passes both to ClickButtonCb, which
 * must be set beforehand.
 */
using System;
using UnityEngine;
public class SingleBoostItemController : MonoBehaviour
{
    public UISprite IconSprite;
    public UILabel SalesLabel;
    public UILabel PriceLabel;
    public UILabel CountLabel;
    public int Count;
    public int Price;
    public Action<int, int> ClickButtonCb;
    public void OnClick()
    {
        ClickButtonCb(Count, Price);
    }
}
