using UnityEngine;

/// <summary>
/// Scroll button that asks the bonus view to spring by coef, whose sign picks the direction.
/// </summary>
public class boostsViewScrollButton : MonoBehaviour {
    public BonusViewController _ViewController;
    public float coef;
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
        _ViewController.SpringOnButton(coef);
    }
}
