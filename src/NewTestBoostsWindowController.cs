/*
 * Boost picker window: ActivateBoost passes every boost data entry whose Id matches to the grid
 * controller cached in Start, then destroys the window.
 */
using Core.Data;
using Core.Managers;
using Core.Services;
using UnityEngine;

public class NewTestBoostsWindowController : MonoBehaviour
{
    public GridController _GridController;

	void Start ()
	{
	    _GridController = ObjectsManager.GridController;
	}
	
	void Update () {
	
	}

    public void CloseWindow()
    {
        GameObject.Destroy(this.gameObject);
    }

    public void ActivateBoost(int boostID)
    {
        GameDataManager dataManager = GameDataManager.GetInstance();
        foreach (var boostData in dataManager.boostData)
        {
            if(boostData.Id == boostID)
            {
                _GridController.ActivateBoostProcess(boostData);
            }
        }

        // The window closes even when no entry matched the id.
        CloseWindow();
    }
}
