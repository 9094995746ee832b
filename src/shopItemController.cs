using Core.Data;
using UnityEngine;

/// <summary>
/// One item cell of the boost shop: keeps its ShopItem (ShopController filters by its category)
/// and shows its price and icon.
/// </summary>
public class shopItemController : MonoBehaviour
{
    public ShopItem _shopItemData;
    public UILabel PriceLabel;
    public UISprite Icon;

    public void ApplyItemData(ShopItem item)
    {
        _shopItemData = item;
        if (PriceLabel != null)
        {
            PriceLabel.text = item.price.ToString();
        }
        if (Icon != null && !string.IsNullOrEmpty(item.icon))
        {
            Icon.spriteName = item.icon;
        }
    }
}
