using UnityEngine;

/// <summary>
/// Only holds a reference to the tail particle object; no behaviour.
/// </summary>
public class touchTail : MonoBehaviour {

    public GameObject tailParticles;
    
    // Use this for initialization
    void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

}
