using System.Collections;
using System.Collections.Generic;
using Core.Data;
using UnityEngine;

/// <summary>
/// Bomb boost effect, placed at the blast centre inside the tiles holder: pulls the caught tiles
/// into the centre, then has GridController remove them and score the boost.
/// </summary>
public class CubesAnimController : MonoBehaviour
{
    public float PullTime = 0.5f;
    public float DestroyDelay = 1.5f;

    public void StartCubesAnim(List<CubeData> cubes, GridData gridData)
    {
        StartCoroutine(PullAndRemove(cubes, gridData));
    }

    private IEnumerator PullAndRemove(List<CubeData> cubes, GridData gridData)
    {
        GridController grid = ObjectsManager.GridController;
        List<Transform> tiles = new List<Transform>();
        List<Vector3> starts = new List<Vector3>();
        foreach (CubeData data in cubes)
        {
            Cube cube;
            if (grid._dictOfCubes.TryGetValue(data, out cube) && cube != null)
            {
                tiles.Add(cube.transform);
                starts.Add(cube.transform.localPosition);
            }
        }
        float elapsed = 0f;
        while (elapsed < PullTime)
        {
            float k = elapsed / PullTime;
            for (int i = 0; i < tiles.Count; i++)
            {
                tiles[i].localPosition = Vector3.Lerp(starts[i], transform.localPosition, k);
                tiles[i].localScale = Vector3.one * (1f - k);
            }
            elapsed += Time.deltaTime;
            yield return null;
        }
        // Tiles removed meanwhile (the round may have ended) are left out.
        List<CubeData> left = cubes.FindAll(c => gridData.data.Contains(c));
        if (left.Count > 0)
        {
            grid.MagicArrowActionForCube(left, true);
        }
        Destroy(gameObject, DestroyDelay);
    }
}
