/*
 * SetParams writes shapeType, orient and dim into the attached UILabel; for example "L", "1" and
 * "3" give "L_orient1_dim-3". A click copies the label text to the clipboard, and GetThis finds
 * the instance on LabelGridName.
 */
using UnityEngine;

public class copyLabelTextToBuffer : MonoBehaviour 
{
	public string dim="";
	public string orient="";
	public string shapeType="";
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	public void SetParams()
	{
		this.GetComponent<UILabel>().text = shapeType + "_orient"+orient+"_dim-"+dim;
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	void OnClick()
	{
		string dataToBuffer = this.GetComponent<UILabel>().text;
		Clipboard.Set(dataToBuffer);
	}
	
	public static copyLabelTextToBuffer GetThis()
	{
		return GameObject.Find("LabelGridName").GetComponent<copyLabelTextToBuffer>();
	}
}
