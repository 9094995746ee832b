/*
 * Acts on the parent slot's status when clicked: a full slot removes its boost, an open slot
 * starts choosing a boost, and any other status is ignored.
 */
using UnityEngine;

public class BoostToUseButton : MonoBehaviour {

    public GameObject parent;
	// Use this for initialization
	void Awake () 
    {

	}
    void Start()
    {

    }
	// Update is called once per frame
	void Update () 
    {

	}
    void OnClick()
    {
        if (parent.GetComponent<userBoostForSelected>().elementStatus == userBoostForSelected.BoostStatus.full)
        {
            parent.GetComponent<userBoostForSelected>().DeleteBoost();
        }
        else if (parent.GetComponent<userBoostForSelected>().elementStatus == userBoostForSelected.BoostStatus.open)
        {
            parent.GetComponent<userBoostForSelected>().OpenSlotForBoost();
        }
        
    }
}
