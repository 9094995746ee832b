/*
 * Each click steps _GridBuilder.i up when coef is positive and down otherwise, wrapping it within
 * PredefinedLevelsData. It then rebuilds the grid from that entry's name.
 */
using UnityEngine;

public class arrowInGridsSeacher : MonoBehaviour 
{
	public GridBuilder _GridBuilder;
	public int coef;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	
	void OnClick()
	{
		if(coef>0)
		{
			_GridBuilder.i++;
			if(_GridBuilder.i > _GridBuilder.PredefinedLevelsData.Count-1)
				_GridBuilder.i = 0;
		}
		else
		{
			_GridBuilder.i--;
			if(_GridBuilder.i < 0)
				_GridBuilder.i = _GridBuilder.PredefinedLevelsData.Count -1 ;
		}
		_GridBuilder.BuildGrid(_GridBuilder.PredefinedLevelsData[_GridBuilder.i].name);
	}
}
