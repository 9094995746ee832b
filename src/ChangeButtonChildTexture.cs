/*
 * When clicked, asks the taskPanelScript on taskPanel to change its positions. The click does
 * nothing when no panel is assigned.
 */
using UnityEngine;

public class ChangeButtonChildTexture : MonoBehaviour {
	public bool status;
	public GameObject OffStatus;
	public GameObject OnStatus;
	private GameObject activeChild;
	
	private UISprite offSprite;
	private UISprite onSprite;
	private int pressNumber;
	public string TextureStatusOneOff;
	public string TextureStatusOneOn;
	public string TextureStatusTwoOff;
	public GameObject taskPanel;
	public string TextureStatusTwoOn;


	void Start () 
	{

	}
    


    void Update()
    {

    }
    void OnClick()
    {
		// The assigned panel object has to carry a taskPanelScript component for the call to
		// succeed.
		if(taskPanel!=null)
			taskPanel.GetComponent<taskPanelScript>().ChangePositions();
    }


}
