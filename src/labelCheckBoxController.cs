/*
 * One of a pair of exclusive label toggles. A click colors this label active and the other
 * inactive, then selects generator or predefined mode on GridBuilder.
 */
using UnityEngine;

public class labelCheckBoxController : MonoBehaviour {
	public Color activeColor;
	public Color deactiveColor;
	public UILabel second;
	public bool isGenerator;
	public GridBuilder _GridBuilder;

	void Start () 
	{
	}

	void Update () 
	{
	}

	void OnClick()
	{
		second.color = deactiveColor;
		
		this.GetComponent<UILabel>().color = activeColor;
		if (isGenerator == true)
		{
			this._GridBuilder.SelectGenerator();
		}
		else{
			this._GridBuilder.SelectPredefined();
		}
	}
}
