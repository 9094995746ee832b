/*
 * On click, asks GridBuilder to build the grid named by this label's text.
 */
using UnityEngine;

public class gridViewerBuild : MonoBehaviour {
	public UILabel _gridName;
	public GridBuilder _GridBuilder;

	void Start () {
	
	}
	
	void Update () {
	
	}

	void OnClick()
	{
        _GridBuilder.BuildGrid(_gridName.text);
	}

}
