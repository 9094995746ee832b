using UnityEngine;
using System.Collections.Generic;



public class MyLightning : MonoBehaviour
{
	public List<Vector3> Points;
	public int lengthOfLineRenderer;
	public Color c1 = Color.yellow;
	public Color c2 = Color.red;
	public int N;

	public float MaxDiversion;
	
	void Start ()
	{
		LineRenderer lineRenderer = gameObject.AddComponent<LineRenderer>();
		lineRenderer.material = new Material(Shader.Find("Particles/Additive"));
		lineRenderer.SetColors(c1, c2);
		lineRenderer.SetWidth(0.2f, 0.2f);
		lineRenderer.SetVertexCount(lengthOfLineRenderer);
		lineRenderer.SetWidth(0.1f, 0.1f);
	}
	
	public List<Vector3> GenerateLight(Vector3 startPoint, Vector3 endPoint)
	{
		List<Vector3> result = new List<Vector3>();
		return result;
	}


	void Update ()
	{
		LineRenderer lineRenderer = GetComponent<LineRenderer>();
		// Points needs at least lengthOfLineRenderer entries, or Points[i] throws.
		for (int i = 0; i < lengthOfLineRenderer; i++) {
			Vector3 point = Points[i];
		lineRenderer.SetPosition(i, point);
		}
	}
}
