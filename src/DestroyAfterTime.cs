using System.Collections;
using UnityEngine;

public class DestroyAfterTime : MonoBehaviour {

    /// <summary>
    /// Seconds before destruction, read once when Start runs. Inside this class the name hides
    /// UnityEngine.Time.
    /// </summary>
    public float Time = 0.8f ;

	// Use this for initialization
	void Start () {
		
        StartCoroutine(dead());
	}

    // Update is called once per frame
    void Update () {
		
	}

    IEnumerator dead()
    {
        // Waits in scaled time, so a timeScale of 0 holds destruction back.
        yield return new WaitForSeconds (Time);
        Destroy(gameObject);
    }
}
