/*
 * Shows one frame of a texture atlas grid by setting the material's tiling to one cell and its
 * offset to the current cell, stepping frames on a timer or on NextFrame calls, either in order or
 * at random.
 */
using UnityEngine;
using Random = UnityEngine.Random;

[RequireComponent(typeof(Renderer))]
public class UVAtlasAnimation : MonoBehaviour {
    #region vars

    public bool AutoAnimate;
    public int HorizontalFrames = 1;
    public int VerticalFrames = 1;
    
    public bool RandomizeOnStart = true;
    public bool RandomizeFrames;
    
    public float FrameDelay = 0.1f;
    
    public bool ResetTextureTiling = true;

    private Material _material;
    private int _currentHorizontalFrame;
    private int _currentVerticalFrame;
    private float _frameDelay;
    private bool _initialized;
    private Vector2 _tiling = Vector2.one;
    private Vector2 _offset = Vector2.zero;
    
    #endregion
//##########################################################################
    
    #region Behaviour

    private void Start () {
        var r = GetComponent<Renderer>();

        if (r == null) { return; }
        
        _material = r.material;

        _currentHorizontalFrame = 0;
        _currentVerticalFrame = 0;
        
        // A 4-by-2 atlas gives a tiling of 0.25 by 0.5.
        _tiling = new Vector2(1f / HorizontalFrames, 1f / VerticalFrames);

        if (ResetTextureTiling) {
            _material.mainTextureScale = _tiling;
        }
        
        if (AutoAnimate || RandomizeOnStart) {
            NextFrame();
        }
    }

    private void Update () {
        if (AutoAnimate) {
            _frameDelay += Time.deltaTime;
            // Reset to zero rather than reduced by FrameDelay, so at most one frame advances per
            // Update.
            if (_frameDelay > FrameDelay) {
                _frameDelay = 0;
                NextFrame();
            }
        }
    }
    #endregion

    public void NextFrame() {
        // The first call picks a random cell when RandomizeOnStart is set; RandomizeFrames makes
        // every call random.
        if (RandomizeFrames || (RandomizeOnStart && !_initialized)) {
            _initialized = true;
            _currentHorizontalFrame = Mathf.FloorToInt(Random.Range(0f, (float)HorizontalFrames));
            _currentVerticalFrame = Mathf.FloorToInt(Random.Range(0f, (float)VerticalFrames));
        }
        else if (!_initialized) {
            _initialized = true;
            _currentHorizontalFrame = 0;
            // Ordered play starts at the highest row index and walks left to right, then moves to
            // the next lower row index, wrapping back to the highest.
            _currentVerticalFrame = VerticalFrames - 1;
        }
        else {
            _currentHorizontalFrame++;
            if (_currentHorizontalFrame >= HorizontalFrames) {
                _currentHorizontalFrame = 0;
                _currentVerticalFrame--;
                if (_currentVerticalFrame < 0) {
                    _currentVerticalFrame = VerticalFrames - 1;
                }
            }
        }
        
        // Column 2 of 4 and row 1 of 2 give an offset of 0.5, 0.5.
        _offset.x = _tiling.x * _currentHorizontalFrame;
        _offset.y = _tiling.y * _currentVerticalFrame; 

        _material.mainTextureOffset = _offset;
    }
}
