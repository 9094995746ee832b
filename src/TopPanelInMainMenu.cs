/*
 * Start and Update are empty, so the component has no behaviour.
 */
using UnityEngine;

public class TopPanelInMainMenu : MonoBehaviour
{
	void Start ()
	{
	    
	}
	
	
	void Update ()
	{
	}
}
