/*
 * Removes a placed cube when clicked. The tile count drops by one, each cell pointing at this
 * object is marked empty, and the object is destroyed.
 */
using UnityEngine;

public class cubeInEditor : MonoBehaviour
{

     private gridsEditorController _editorController;

    // Use this for initialization
    void Start ()
    {

	
	}

    void Awake()
    {
        // Looked up once, so a controller must already exist when this cube awakes.
        _editorController = FindObjectOfType<gridsEditorController>();
    }

	
	// Update is called once per frame
	void Update ()
    {
	
	}

    void OnMouseDown()
    {
        _editorController.tilesCount--;
        foreach(emptyCell item in _editorController.cellsList)
        {
            if(item.InstantiatedCube == this.gameObject)
            {
                item.InstantiatedCube = null;
                item.cessIsFull = false;
                item.CubeInstantiated = false;
            }
        }
        Destroy(this.gameObject);
    }
}
