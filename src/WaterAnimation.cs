using UnityEngine;

public class WaterAnimation : MonoBehaviour {

    // конечная позиция
    Vector3 minPos;
    // начальная позиции
    Vector3 maxPos;
    public float AnimationSpeed;
    public float scrollSpeed = 0.5F;
    
	// Use this for initialization
	void Start () {
	    // Each instance picks its own speed, overwriting the inspector value, so the water
	    // surfaces scroll out of step.
	    scrollSpeed = Random.Range(0.5f, 1.0f);
	}
	
	// Update is called once per frame
	void Update () {
        float offset = Time.time * scrollSpeed;

// Offset grows without bound with Time.time; the texture repeats only with wrap mode Repeat.
GetComponent<Renderer>().material.mainTextureOffset = new Vector2(1.0f, offset);
	}

    private void RandomRotate() {
    }
}
