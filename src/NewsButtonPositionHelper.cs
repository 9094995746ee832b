using UnityEngine;

/// <summary>
/// Holds only button references and has no behaviour.
/// </summary>
public class NewsButtonPositionHelper : MonoBehaviour
{

    public GameObject MessengesButton;
    public GameObject GiftsButton;

    // Use this for initialization
    void Start ()
	{
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
