/*
 * Button handler that records boostsPopUp as the pending level on click and loads the "loader"
 * scene asynchronously.
 */
using UnityEngine;
using ui;

public class levelInfoBtnPlay : MonoBehaviour
{
	public UIManager _UiManager;
	

	void Start()
	{
		_UiManager = ObjectsManager.UiManager;
	}
	
	void Update()
	{
		
	}
	
	void OnClick()
	{
        ParamsManager.NeedLevelLoad = "boostsPopUp";

        Application.LoadLevelAsync ("loader");
	}
}
