/*
 * Creates one copy of the prefab loaded from prefabPath.
 */
using UnityEngine;

public static class FBConsequencesManager {
	private const string prefabPath = "Prefabs/FBConsequencesPrefab";

	public static void InstancePrefab() {
		Object.Instantiate(Resources.Load(prefabPath));
	}
}
