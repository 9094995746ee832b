using UnityEngine;

public class Retry : MonoBehaviour 
{
	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update () 
	{
	}

	void OnGUI()
	{
		// The button is a tenth of the screen in size and offset. It reloads build scene 0.
		if(GUI.Button(new Rect(Screen.width * 0.1f, Screen.height * 0.1f,Screen.width*0.1f,Screen.height*0.1f),"RETRY"))
		{
			Application.LoadLevel(0);
		}
		
	}
}
