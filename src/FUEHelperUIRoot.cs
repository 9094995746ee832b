/*
 * Registers this object with the FUE manager as one of three UI roots, chosen by _UIRootType in
 * the inspector.
 */
using UnityEngine;

public class FUEHelperUIRoot : MonoBehaviour
{
	public UIRootNames _UIRootType;
    public enum UIRootNames
	{
		UIRootMainMap,UIRootShop,UIRootInGame
    }
	/// <summary>
	/// Awake runs before Start for objects in the scene, so the manager already holds the root when
	/// other scripts start.
	/// </summary>
	void Awake()
	{
		var fue = FUEMANAGER.GetFuemanager();
		switch(_UIRootType)
		{
			case UIRootNames.UIRootInGame:fue.UIRootInGame=gameObject;
		break;
			case UIRootNames.UIRootMainMap:fue.UIRootMainMap=gameObject;
		break;
			case UIRootNames.UIRootShop:fue.UIRootShop=gameObject;
		break;
		}


	}
	void Start () 
	{
	
	}

	void Update()
	{
	}
}
