/*
 * Runs a pooled cube destruction effect. The uv overload re-parents the effect under parent,
 * resets its local position and scale, and applies the uv and material. It then plays either the
 * normal or the final particle controller, along with the animation. After 0.7 s, InActivate stops
 * the effect, hides it and hands it back to FlyingEffectsController's pool. The single-argument
 * overload only sets the material and destroys the object after 0.7 s, so that path never returns
 * it to the pool.
 */
using UnityEngine;

public class CubeBoostDestructionEffect : MonoBehaviour
{
    public FxController _FxController;
    public FxController FinalFxController;
    public AnimationController _AnimationController;
    public Renderer _CRenderer;
    public MeshFilter _MeshFilter;
    public Transform parent;

    public EffectType Type;

	public void SetMaterial (Material mat, Vector2[] uv, bool isFinal = false)
    {
        transform.parent = parent;
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
        // Unity's MeshFilter.mesh getter gives this filter its own mesh copy, so the uv change
        // does not touch other objects sharing the mesh. The array length must match the mesh's
        // vertex count.
        _MeshFilter.mesh.uv = uv;
        _CRenderer.material = mat;
        if (!isFinal)
        {
            _FxController.PlayFX();
        }
        else
        {
            FinalFxController.PlayFX();
        }
        _AnimationController.PlayAnimation(false);
        // The 0.7 s delay matches the destroy delay of the other overload.
        Invoke("InActivate", 0.7f);
    }

    public void SetMaterial(Material mat)
    {
        _CRenderer.material = mat;
        Destroy(gameObject, 0.7f);
    }

    void InActivate()
    {
        _FxController.StopFX();
        _AnimationController.StopAnimation();
        gameObject.SetActive(false);
        ObjectsManager.FlyingEffectsController.CubeDestructionEffectSetFree(this);
    }

    // Update is called once per frame
    void Update ()
    {
	    
	}

    public enum EffectType
    {
        Default,
        SpeedMatch,
        MultyMatch,
        ChainEffect
    }
}
