/*
 * In play mode, sets the alpha of the renderer material's _ColorDiffuse to MaterialTransparency
 * every frame and frees that material copy on destroy.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RendererTransparency : MonoBehaviour {
    public Renderer Renderer;
    public float MaterialTransparency;
    
    private void Start() {
        Update();
    }
    
    private void Update () {
        if (Application.isEditor && !Application.isPlaying) {return;}
        
        if (Renderer == null) { return;}
        
        var color = Renderer.material.GetColor ("_ColorDiffuse");
        
        // The field itself is clamped, so a value of 1.5 is stored back as 1.
        MaterialTransparency = Mathf.Clamp (MaterialTransparency, 0, 1);
        color.a = MaterialTransparency;
        Renderer.material.SetColor ("_ColorDiffuse", color);
    }
    
    private void OnDestroy() {
        
        if (Application.isEditor && !Application.isPlaying) {return;}
      
        if (Renderer == null) {return;}
        
        DestroyImmediate (Renderer.material);
    }
}
