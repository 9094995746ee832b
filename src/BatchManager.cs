/*
 * Returns one of two shared materials, loaded lazily from Resources: the original one when
 * selectable, otherwise the not-selectable one. It also counts the distinct names requested since
 * the last ClearData. ClearData resets the count and lists but keeps both cached materials.
 */
using System.Collections.Generic;
using UnityEngine;

public static class BatchManager {
    private const int cubesForOneMaterial = 32;

    private const string originalMatPath = "tilesmaterials/materialTile";
    private const string notSelectableMatPath = "tilesmaterials/materialTileNotSelect";

    public static int cubesCount;
    private static Material originalMaterial;
    private static Material _darkMaterial;

    private static List<string> names = new List<string>();
    private static List<Material> materials = new List<Material>();

    public static Material GetMaterial(string name, bool selectable = true) {
        if (originalMaterial == null)
            originalMaterial = Resources.Load(originalMatPath) as Material;
        if (_darkMaterial == null)
            _darkMaterial = Resources.Load(notSelectableMatPath) as Material;

        if (materials.Count == 0)
            materials.Add(originalMaterial);

        // The count rises once per new name, so the names a, b, a give 2.
        if (!names.Contains(name)) {
            cubesCount++;
            names.Add(name);
        }

        if (selectable)
            return originalMaterial;
        return _darkMaterial;
    }

    public static void ClearData() {
        cubesCount = 0;
        names = new List<string>();
        materials = new List<Material>();
    }
}
