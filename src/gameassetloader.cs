/*
 * On Awake, instantiates the Resources prefab at Prefabs/GameLogicAndUIPrefab; the instance is
 * kept only in a local variable.
 */
using UnityEngine;

public class GameAssetLoader : MonoBehaviour
{
	[AddComponentMenu("GameAssetsLoader")]
	
	private const string PREFAB_NAME = "GameLogicAndUIPrefab";
	private const string PATH = "Prefabs/";
			
	void Awake()
	{
		GameObject _obj = Instantiate(Resources.Load(PATH +PREFAB_NAME)) as GameObject;	
	}
}
