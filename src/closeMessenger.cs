using UnityEngine;

public class closeMessenger : MonoBehaviour
{
    public GameObject _parent;
	// Use this for initialization
	void Start () 
	{
        // The "CloseMessenger" message hides _parent the same way a click does.
        Messenger.AddListener("CloseMessenger", Close);
	}
	
	void OnClick () 
	{
        Close();
	}

    public void Close()
    {
        _parent.SetActive(false);
    }

    // Update is called once per frame
    void Update () {
	
	}
}
