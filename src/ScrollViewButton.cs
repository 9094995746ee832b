using UnityEngine;

/// <summary>
/// Takes the drag scroll view from the same object at start; pressing does nothing.
/// </summary>
public class ScrollViewButton : MonoBehaviour {

    public int scrollFactor;
    public UIDragScrollView scrollView;
	// Use this for initialization
	void Start () {
        scrollView = GetComponent<UIDragScrollView>(); 
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnPress()
    {
        
    }



}
