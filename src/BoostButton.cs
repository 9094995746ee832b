using UnityEngine;

public class BoostButton : MonoBehaviour {

    public GameObject parent;
    SliderElement element;
	// Use this for initialization
	void Start ()
    {
        element = parent.GetComponent<SliderElement>();
	}
	
	// Update is called once per frame
	void Update ()
    {

	}

    /// <summary>
    /// A locked element is opened first; only an unlocked one is bought.
    /// </summary>
    void OnClick()
    {
        if (element.locked)
        {
            element.OpenBonus();
        }
        else
        {
            
            element.Purchase();
        }
        
    }
}
