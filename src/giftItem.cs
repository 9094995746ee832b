/*
 * Plain data holder for one gift's identity, boost and sender details, with no behaviour of its
 * own.
 */
using UnityEngine;

public class giftItem
{
	public string giftID;
	public string BoostName;
	public string SenderName;
	public string SenderPictureUrl;
	public int SenderRang;
}
