/*
 * Deactivates the assigned parent object when this object is clicked.
 */
using UnityEngine;

public class CloseUserOnMap : MonoBehaviour {
	public GameObject parent;
	
	
	void Start () 
	{
		
	}

	void Update()
	{
		
	}

    private void OnClick()
    {
        parent.SetActive(false);
    }

   }
