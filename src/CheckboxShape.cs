/*
 * On click, copies this label's text into the LabelShapeNameVal readout and into the shared
 * buffer's shapeType field, then has the buffer reapply its parameters through SetParams.
 */
using UnityEngine;

public class CheckboxShape : MonoBehaviour {
	public copyLabelTextToBuffer _label;
	public UILabel selectedShape;
	void Start () {
		_label=copyLabelTextToBuffer.GetThis();
		selectedShape = GameObject.Find("LabelShapeNameVal").GetComponent<UILabel>();
	}
	
	
	void Update () 
	{
		
	}

	void OnClick()
	{

		selectedShape.text = GetComponent<UILabel>().text;
		_label.shapeType=this.GetComponent<UILabel>().text;
		_label.SetParams();
	}
}
