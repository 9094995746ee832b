/*
 * Animates a shader time value on this mesh and, when DetailedAnimation is on, alternates a
 * visible phase of LifeTime seconds with a hidden phase of DelayTime seconds. Each frame adds the
 * elapsed time to _myTime and writes it to the material's "_MyTime", and each new visible phase
 * restarts that value at zero.
 */
using UnityEngine;

[AddComponentMenu("MaskShaderTimeController")]
public class MaskLightningShaderController : MonoBehaviour
{
    private Material _mat;
    private float _myTime;
    public float LifeTime;
    public float DelayTime;
    private float _lifeTimer;
    private float _delayTimer;
    private bool _animationIsPlaying;
    private MeshRenderer _meshRenderer;
    public bool DetailedAnimation = false;
  
    void Update()
    {	 
        if (DetailedAnimation)
        {
            if (_animationIsPlaying)
            {
                _lifeTimer += Time.deltaTime;
                if (_lifeTimer >= LifeTime)
                {
                    _lifeTimer = 0;
                    _animationIsPlaying = false;
                    _meshRenderer.enabled = false;
                }
            }
            else
            {            
                _delayTimer += Time.deltaTime;
                if (_delayTimer >= DelayTime)
                {
                    _delayTimer = 0;
                    ResetAnimationTime();
                    _meshRenderer.enabled = true;
                }
            }
        }
        // This runs in every mode and phase, so the time value keeps growing while the mesh is
        // hidden.
        _myTime += Time.deltaTime;
        _mat.SetFloat("_MyTime", _myTime);
    }

    void ResetAnimationTime()
    {
        _myTime = 0;
        _mat.SetFloat("_MyTime", _myTime);
        _animationIsPlaying = true;
    }

    void OnEnable()
    {
        _meshRenderer = GetComponent<MeshRenderer>();
        // sharedMaterial is the material asset that every renderer using it shares, so all of them
        // receive this "_MyTime" value.
        _mat = GetComponent<Renderer>().sharedMaterial;
        ResetAnimationTime();
    }    
}
