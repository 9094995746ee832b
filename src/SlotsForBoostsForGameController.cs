/*
 * Holds the boost slots of the in-game panel. It disables every slot's UIButton when the
 * LockSlotsForBoosts message arrives, and AddBoost fills the first slot that is not full.
 */
using UnityEngine;
using System.Collections.Generic;
using Core.Data;

public class SlotsForBoostsForGameController : MonoBehaviour {

	public List<boostSlot> _BoostSlots;
	// Use this for initialization
	void Start () {
		Messenger.AddListener("LockSlotsForBoosts", LockBoostsSlotsbuttons);
	}


	void OnDestroy()
	{
		// Removing the listener keeps Messenger from calling into a destroyed component.
		Messenger.RemoveListener("LockSlotsForBoosts", LockBoostsSlotsbuttons);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void LockBoostsSlotsbuttons()
	{
		foreach(boostSlot _slot in _BoostSlots)
		{
			_slot.gameObject.GetComponent<UIButton>().enabled=false;
		}
	}

	public static SlotsForBoostsForGameController GetSlotsForBoostsForGameController()
	{
		SlotsForBoostsForGameController result = GameObject.Find("slotsForBoostsPanel").GetComponent<SlotsForBoostsForGameController>();
		
		return result;
	}

	public void AddBoost(BoostData _boost)
	{
		foreach(boostSlot _slot in _BoostSlots)
		{
			if(!_slot.slotIsFull)
			{
				_slot.SetBoost(_boost);
				// Only one slot is filled per call. If every slot is full, the boost is dropped.
				return;
			}
		}
	}

}
