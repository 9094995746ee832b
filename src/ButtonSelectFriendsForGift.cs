/*
 * Holds a GiftWindowController reference; Start, Update and OnClick have empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSelectFriendsForGift : MonoBehaviour
{
	public GiftWindowController _GiftWindowController;

	void Start()
	{
	}

	void Update()
	{

	}

	void OnClick()
	{
	}
}
