/*
 * One entry of the cube-type menu. ApplyData shows the given sprite, and a click sends this
 * entry's Type and lock flag to the editor controller to place the chosen cube.
 */
using UnityEngine;

public class buttonCubeType : MonoBehaviour
{
    public int Type;
    public bool is_locked;

    private UISprite _uiSprite;
    public gridsEditorController _EditorController; 

	// Use this for initialization
	void Start ()
    {
	
	}

    public void ApplyData(string needSpriteName)
    {
        _uiSprite = GetComponent<UISprite>();
        _uiSprite.spriteName = needSpriteName;
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    void OnClick()
    {
        _EditorController.SelectCubeTypeAndCloseMenu(Type,is_locked);
    }
}
