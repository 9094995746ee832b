/*
 * Manages the boost slots found among its children in Awake. ApplyBoostsToUse puts a boost into
 * the first open slot, marks it full and returns false when no slot is open. GetOpenSlot counts
 * the open slots.
 */
using UnityEngine;

public class userBoosts : MonoBehaviour {

    public userBoostForSelected[] boostsSlots;
    public int OpenSlotsLength;
    private void Awake()
    {
        boostsSlots = GetComponentsInChildren<userBoostForSelected>();
    }
	// Use this for initialization
	void Start () 
    {
        
       
	}

    public bool ApplyBoostsToUse(Core.Data.BoostData boosts)
    {
        // Slots are tried in the order GetComponentsInChildren returns them, which follows the
        // hierarchy; locked and full slots are skipped.
        for (int i = 0; i < boostsSlots.Length; i++)
        {
            if (boostsSlots[i].elementStatus == userBoostForSelected.BoostStatus.open)
            {
                boostsSlots[i].boost = boosts;
                boostsSlots[i].elementStatus = userBoostForSelected.BoostStatus.full;
                boostsSlots[i].ChangeStatus();
                return true;
            }
        }

        return false;
    }
    public int GetOpenSlot()
    {
        int enumer = 0;
        foreach (userBoostForSelected _boost in boostsSlots)
        {
            if (_boost.elementStatus == userBoostForSelected.BoostStatus.open)
            {
                enumer++;
            }
        }
        return enumer;
    }
	// Update is called once per frame
	void Update () 
    {
	
	}
}
