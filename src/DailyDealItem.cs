/*
 * Holds references to one deal entry's icon, count, boost name and description.
 */
using UnityEngine;

public class DailyDealItem : MonoBehaviour
{
	public UISprite SpriteIcon;
	public UILabel LabelCount;
	public UILabel BoostDescription;
	public UILabel BoostName;
}
