/*
 * Scrolls the renderer's main texture offset each frame by XSpeed and YSpeed, using the material
 * instance fetched once in Start.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class UVAnimation : MonoBehaviour {
#region Vars
    private Material _material;

    public float XSpeed = 0.1f;
    public float YSpeed = 0.1f;
    
    Vector2 currentUV = Vector2.zero;

    #endregion
//##########################################################################

    #region Behaviour
    private void Start () {
        var r = GetComponent<Renderer>();

        if (r == null) { return; }

        _material = r.material;
    }

    private void Update () {
        if (_material == null) { return; }
        
        // The remainder keeps the offset below 1: 0.95 plus a 0.1 step gives 0.05; negative speeds
        // run toward -1 instead.
        currentUV.x = (currentUV.x+XSpeed*Time.deltaTime)%1;
        currentUV.y = (currentUV.y + YSpeed*Time.deltaTime) % 1;
        
        _material.mainTextureOffset = currentUV;
    }
    #endregion
//##########################################################################
}
