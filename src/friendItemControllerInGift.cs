using UnityEngine;

public class friendItemControllerInGift : MonoBehaviour {

	public UILabel name;
	public GameObject checkmark;
	public bool isSelected;

	public userData _UserData;
	public GiftWindowController _GiftWindowController;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Toggles selection on each click and keeps the checkmark in step with isSelected.
	/// </summary>
	private void OnClick(){
		isSelected = !isSelected;
		if(isSelected) checkmark.SetActive(true);
		else checkmark.SetActive(false);
	}
}
