/*
 * Object pool of tile GameObjects. Awake registers the pool in ObjectsManager and pre-creates 30
 * inactive tiles under this transform, each marked free. GetFreeCube hands out the first free
 * entry or grows the pool with a new instance. SetFreeTile resets a tile's rotation, reparents it,
 * deactivates it and marks it free again.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class TilesPoolManager : MonoBehaviour
{
	private const int TILES_ON_START = 30;

	public GameObject TilePrefab;

	private Dictionary<GameObject, bool> poolData = new Dictionary<GameObject, bool> ();

	void Awake ()
	{
        ObjectsManager.TilesPoolManager = this;
		InitPool ();
	}

	
	void InitPool ()
	{
		for (int i = 0; i < TILES_ON_START; i++)
		{
			GameObject temp = (GameObject)Instantiate (TilePrefab);
			temp.transform.parent = transform;
			temp.SetActive(false);
			poolData.Add (temp, true);
		}
	}

	public GameObject GetFreeCube()
	{
		// A pooled tile is returned still inactive; this method does not activate it.
		GameObject freeCube = poolData.FirstOrDefault(x => x.Value).Key;
		if (freeCube != null)
		{
			poolData[freeCube] = false;
		}
		else
		{
			// A tile created on demand is not parented here; SetFreeTile parents it when it is
			// returned.
			GameObject temp = (GameObject)Instantiate (TilePrefab);
			poolData.Add (temp, false);
			freeCube = temp;
		}

		return freeCube;
	}

	private void OnDestroy()
    {
        ObjectsManager.TilesPoolManager = null;
	}

	public void SetFreeTile(GameObject tile)
	{
        tile.transform.rotation = Quaternion.identity;
        tile.transform.parent = transform;
		tile.SetActive(false);
		poolData[tile] = true;
	}
}
