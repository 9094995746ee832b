/*
 * Plays completion effects, then removes the cubes from highest to lowest at 0.1 s intervals while
 * the score label counts up 50 per cube. Each cube's coroutine spawns a trail and an explosion,
 * and tweens the shown score to a shared running target through changeText.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

public class StageComplete : MonoBehaviour
{
    public UILabel label;
    private int score = 100;
    private int targetScore;
    public ParticleSystem FX;
    public ParticleSystem ScoreFX;
    public GameObject explosionFX;
    public List<GameObject> Cubes; 
    public GameObject TrailPrefab;

    void Start()
    {
        
    }

    public void OnStageComplete()
    {
        FX.Play();
        ScoreFX.Play();
        // The running target starts from the current score, so later increments add to the
        // displayed value.
        targetScore = score;
        Cubes = Cubes.OrderByDescending(o => o.transform.position.y).ToList();
        for (int i = 0; i < Cubes.Count; i++)
        {
            // With three cubes the delays are 0, 0.1 and 0.2 s, and only the last stops ScoreFX.
            StartCoroutine(DelayedCubeEvent(Cubes[i], 0.1f*i, i==Cubes.Count-1));
        }
    }

    IEnumerator DelayedCubeEvent(GameObject go, float t, bool end)
    {
        yield return new WaitForSeconds(t);
        CubeDestroy(go);
        if (end)
        {
            ScoreFX.Stop();
        }
        // Each tween runs from the current score to the newest total, for example 100 to 150, then
        // 150 to 200.
        targetScore += 50;
        iTween.ValueTo(this.gameObject, iTween.Hash("from", score, "to", targetScore, "time", 0.5f, "onupdate", "changeText"));
    }

    /// <summary>
    /// iTween calls this by name through "onupdate", so renaming it stops the label updating.
    /// </summary>
    public void changeText(int val)
    {
        label.text = val.ToString();
        score = val;
    }

    private void CubeDestroy(GameObject cube)
    {
        GameObject trailFX = Instantiate(TrailPrefab, cube.transform.position, Quaternion.identity) as GameObject;
        GameObject explFX = Instantiate(explosionFX, cube.transform.position, Quaternion.identity) as GameObject;
        iTween.MoveTo(trailFX, iTween.Hash("position", moveTarget.transform.position, "time", 1f));
        Destroy(cube);
    }

    public GameObject moveTarget;
}
