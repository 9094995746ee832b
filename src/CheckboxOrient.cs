/*
 * On click, copies this label's text into the LabelOrientVal readout and into the shared buffer's
 * orient field, then has the buffer reapply its parameters through SetParams.
 */
using UnityEngine;

public class CheckboxOrient : MonoBehaviour {
	public copyLabelTextToBuffer _label;
	public UILabel selectedOrientation;
	void Start () {
	_label=copyLabelTextToBuffer.GetThis();
		selectedOrientation = GameObject.Find("LabelOrientVal").GetComponent<UILabel>();
	}
	
	
	void Update () 
	{
		
	}
	
	void OnClick()
	{
		
		selectedOrientation.text = GetComponent<UILabel>().text;
		_label.orient=this.GetComponent<UILabel>().text;
		_label.SetParams();
	}
}
