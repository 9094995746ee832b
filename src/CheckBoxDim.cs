/*
 * On click, copies this label's text into the LabelDimVal readout and into the shared buffer's dim
 * field, then has the buffer reapply its parameters through SetParams.
 */
using UnityEngine;

public class CheckBoxDim : MonoBehaviour {
	public copyLabelTextToBuffer _label;
	public UILabel selectedDimension;
	void Start () {
		_label=copyLabelTextToBuffer.GetThis();
		selectedDimension = GameObject.Find("LabelDimVal").GetComponent<UILabel>();
	}
	
	
	void Update () 
	{
		
	}
	
	void OnClick()
	{
		selectedDimension.text = GetComponent<UILabel>().text;
		_label.dim=this.GetComponent<UILabel>().text;
		_label.SetParams();
	}
}
