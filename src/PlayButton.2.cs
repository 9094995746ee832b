/*
 * A click broadcasts "ReadBoostsForGame" to any Messenger listener.
 */
using UnityEngine;

public class PlayButton : MonoBehaviour {
	
	void Start () {
	
	}
	

	void Update () {
	
	}

    void OnClick()
    {
        Messenger.Broadcast("ReadBoostsForGame");
    }
}
