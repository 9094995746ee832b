/*
 * Counts clicks on a bird, and on exactly the seventh click spawns a blood effect under
 * BloodParent, adds 5 to the user's money and destroys Parent.
 */
using UnityEngine;

public class JokeBird : MonoBehaviour 
{
	public GameObject BloodPrefab;
	public Transform BloodParent;
	public Transform Parent;
	private int _inputCounter = 0;
	
	void InstenceJoke()
	{
		var obj = (GameObject)Instantiate(BloodPrefab,transform.position,Quaternion.identity);
		obj.transform.parent = BloodParent;
		ObjectsManager.MainController.AllUserMoney += 5;
		Destroy(Parent.gameObject);
	}

	void OnClick() 		
	{
		_inputCounter += 1;

		if (_inputCounter==7) 
		{
			InstenceJoke();
		}
	}
}
