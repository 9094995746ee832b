/*
 * Sets render queues on this renderer's shared materials in Start and puts the first material's
 * original queue back in OnDestroy. The queue is 5000 when NeedQueue is positive, otherwise 2000,
 * and a positive CustomQueuValue replaces either; for example NeedQueue 1 with CustomQueuValue
 * 3100 gives 3100.
 */
using UnityEngine;

[AddComponentMenu("Effects/SetRenderQueue")]
[RequireComponent (typeof(Renderer))]
public class SetRenderQueue : MonoBehaviour 
{
	public int queue = 1;
	public int CustomQueuValue = 0;
	public int NeedQueue = 0;
	public int[] queues;
	Renderer renderer;
	int _oldRenderQueue;

	protected void Start() 
	{
	    renderer = GetComponent<Renderer>();
		if (renderer && renderer.sharedMaterial)
		{
			_oldRenderQueue = renderer.sharedMaterial.renderQueue;
		}	

		if (NeedQueue > 0)
		{
			queue = 5000;
		}
		else
		{
			queue = 2000;
		}

		if (CustomQueuValue > 0)
		{
			queue = CustomQueuValue;
		}
		// Nothing is changed unless queues is assigned; shared materials also affect every other
		// renderer using them.
		if (!renderer || !renderer.sharedMaterial || queues == null)
			return;
		renderer.sharedMaterial.renderQueue = queue;
		
		// queues[i] is applied per material up to the shorter length, so queues[0] overrides the
		// value just set on the first material.
		for(int i = 0; i < queues.Length && i < renderer.sharedMaterials.Length; i++)
			renderer.sharedMaterials[i].renderQueue = queues[i];			
	}	

	private void OnDestroy()
	{
		if (!renderer || !renderer.sharedMaterial)
			return;		
		renderer.sharedMaterial.renderQueue = _oldRenderQueue;
	}
}
