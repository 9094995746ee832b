/*
 * On Start, hands this object's UILabel to LivesController as its lives timer label.
 */
using UnityEngine;

public class LiveslLabelTimer : MonoBehaviour {

	LivesController _livesController;

	void Start () 
	{
		_livesController = LivesController.GetLivesController();
		_livesController._livesLabelTime = GetComponent<UILabel>();
	}

	void Update () {

	}

}
