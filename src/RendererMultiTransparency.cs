/*
 * In play mode, multiplies three transparency factors, clamps the product to 0..1 and writes it
 * each frame as the alpha of a renderer's _TintColor and of a sprite's color.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RendererMultiTransparency : MonoBehaviour {
    public Renderer Renderer;
    public SpriteRenderer SpriteRenderer;
    
    public float MaterialTransparency1;
    public float MaterialTransparency2 = 1;
    public float MaterialTransparency3 = 1;
    
    private void Start() {
        Update();
    }
    
    private void Update () {
        if (Application.isEditor && !Application.isPlaying) {return;}
        
        if (Renderer != null) {
            var color = Renderer.material.GetColor ("_TintColor");
            
            // 0.5 × 0.8 × 1 gives 0.4; MaterialTransparency1 defaults to 0, so leaving it unset
            // hides the object.
            var t = Mathf.Clamp (MaterialTransparency1 * MaterialTransparency2 * MaterialTransparency3, 0, 1);
            
            color.a = t;      
            Renderer.material.SetColor ("_TintColor", color);
        }

        if (SpriteRenderer != null) {
            var color = SpriteRenderer.color;
            color.a = Mathf.Clamp01(MaterialTransparency1 * MaterialTransparency2 * MaterialTransparency3);
            SpriteRenderer.color = color;
        }
    }
    
    private void OnDestroy() {
        
        if (Application.isEditor && !Application.isPlaying) {return;}
      
        if (Renderer == null) {return;}
        
        // Reading Renderer.material gives this renderer its own material copy, which is freed
        // here.
        DestroyImmediate (Renderer.material);
    }
}
