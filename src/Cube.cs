using System.Collections;
using Core;
using Core.Data;
using UnityEngine;

/// <summary>
/// Board tile. GridController takes it from TilesPoolManager, fills the references and _CubeData,
/// and keeps Type, AssociateID, Selectable and IsLocked in step with the data. The tile shows the
/// texture of its type and goes back to the pool on Remove.
/// </summary>
public class Cube : MonoBehaviour, ICube
{
    private const string CubeTexturePath = "Cubes/b";
    private const string LockedTexturePath = "locedCubs/";
    private const float SpawnTime = 0.3f;

    public CubeData _CubeData;
    public int _type;
    public int associatePairType = -1;
    public bool isActivated;
    public bool isAssociate;

    public GridController _GridController;
    public MainController _MainController;
    public ui.UIManager _uiManager;
    public ParamsData _ParamsData;
    public TilesPoolManager _PoolManager;

    public GameObject SelectionPrefab;
    public GameObject TapEffectPrefab;

    private int _associateID = -1;
    private bool _isSelected;
    private bool _isLocked;
    private bool _selectable = true;
    private int _boostAffectedType = -1;
    private Renderer _renderer;
    private GameObject _selection;
    private GameObject _tapEffect;
    private GameObject _fueEffect;

    void Awake()
    {
        _renderer = GetComponent<Renderer>();
    }

    void OnEnable()
    {
        if (ObjectsManager.FueController != null && !ObjectsManager.FueController._CubesInGame.Contains(this))
        {
            ObjectsManager.FueController._CubesInGame.Add(this);
        }
    }

    void OnDisable()
    {
        if (ObjectsManager.FueController != null)
        {
            ObjectsManager.FueController._CubesInGame.Remove(this);
        }
    }

    #region ICube

    public int AssociateID
    {
        get { return _associateID; }
        set { _associateID = value; }
    }

    /// <summary>
    /// Shown by a highlight child named "Selected".
    /// </summary>
    public bool IsSelected
    {
        get { return _isSelected; }
        set
        {
            _isSelected = value;
            if (value)
            {
                DeActiveTapEffect();
                if (_selection == null)
                {
                    _selection = CreateEffect(SelectionPrefab, "Selected");
                }
            }
            if (_selection != null)
            {
                _selection.SetActive(value);
            }
        }
    }

    public bool IsLocked
    {
        get { return _isLocked; }
        set
        {
            _isLocked = value;
            UpdateView();
        }
    }

    public bool Selectable
    {
        get { return _selectable; }
        set
        {
            _selectable = value;
            UpdateView();
        }
    }

    /// <summary>
    /// Type the tile had before a boost retyped it, or -1.
    /// </summary>
    public int BoostAffectedType
    {
        set { _boostAffectedType = value; }
    }

    public int Type
    {
        get { return _type; }
        set
        {
            _type = value;
            UpdateView();
        }
    }

    public Vector3 Position
    {
        get { return transform.position; }
    }

    /// <summary>
    /// World box of the unit tile mesh.
    /// </summary>
    public Bounds Bounds
    {
        get { return new Bounds(transform.position, transform.lossyScale); }
    }

    /// <summary>
    /// Clears the tile's state and hands it back to the pool; a tile built outside the pool is
    /// destroyed. Returns itself so the caller can drop it from its lists.
    /// </summary>
    public ICube Remove(bool RemoveInFinal = false)
    {
        StopAllCoroutines();
        DeActiveTapEffect();
        if (_selection != null)
        {
            _selection.SetActive(false);
        }
        if (_fueEffect != null)
        {
            Destroy(_fueEffect);
            _fueEffect = null;
        }
        _CubeData = null;
        isActivated = false;
        isAssociate = false;
        associatePairType = -1;
        _associateID = -1;
        _boostAffectedType = -1;
        _isSelected = false;
        _isLocked = false;
        _selectable = true;
        transform.localScale = Vector3.one;
        if (_PoolManager != null)
        {
            _PoolManager.SetFreeTile(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
        return this;
    }

    #endregion

    /// <summary>
    /// Shows the tile once the grid is placed: it grows in, then reports itself built to
    /// GridController, which enables control when every tile of the round is built.
    /// </summary>
    public void Activate()
    {
        isActivated = true;
        _renderer.enabled = true;
        UpdateView();
        StartCoroutine(SpawnAnimation());
    }

    private IEnumerator SpawnAnimation()
    {
        float time = 0f;
        while (time < SpawnTime)
        {
            time += Time.deltaTime;
            transform.localScale = Vector3.one * Mathf.Clamp01(time / SpawnTime);
            yield return null;
        }
        transform.localScale = Vector3.one;
        Messenger.Broadcast("CubAdded");
        if (_GridController != null)
        {
            _GridController.CubeBuilded();
        }
    }

    /// <summary>
    /// Puts the tile back to its resting look: not selected, unit scale, no rotation.
    /// </summary>
    public void AnimateBack()
    {
        StopAllCoroutines();
        transform.localScale = Vector3.one;
        transform.localRotation = Quaternion.identity;
        IsSelected = false;
    }

    public void SetLockedCube()
    {
        IsLocked = true;
    }

    public void SetUnlock()
    {
        IsLocked = false;
    }

    /// <summary>
    /// Hint marker shown on a free pair by the hint boost.
    /// </summary>
    public void CreateTapEffect()
    {
        if (_tapEffect == null)
        {
            _tapEffect = CreateEffect(TapEffectPrefab, "TapEffect");
        }
        _tapEffect.SetActive(true);
    }

    public void DeActiveTapEffect()
    {
        if (_tapEffect != null)
        {
            _tapEffect.SetActive(false);
        }
    }

    /// <summary>
    /// Tutorial highlight; stays until the tile is removed.
    /// </summary>
    public void AddFueEffectForCube()
    {
        AddFueEffect();
    }

    /// <summary>
    /// Tutorial highlight for the second group of tiles a tutorial step points at (level 3 marks
    /// the top row with this and the locked tiles with AddFueEffectForCube).
    /// </summary>
    public void AddFueEffectForCubeTwo()
    {
        AddFueEffect();
    }

    private void AddFueEffect()
    {
        if (_fueEffect == null)
        {
            GameObject prefab = _GridController != null ? _GridController.fueCubeEffect : null;
            _fueEffect = CreateEffect(prefab, "FueEffect");
        }
        _fueEffect.SetActive(true);
    }

    private GameObject CreateEffect(GameObject prefab, string effectName)
    {
        GameObject effect = prefab != null ? (GameObject)Instantiate(prefab) : new GameObject(effectName);
        effect.transform.parent = transform;
        effect.transform.localPosition = Vector3.zero;
        return effect;
    }

    /// <summary>
    /// Texture by type: ordinary and special types "Cubes/b(type + 1)", associates
    /// "Cubes/b(type + 5)", locked ordinary tiles "locedCubs/(type + 1)". The shared tile material
    /// is the dark one while the tile cannot be taken.
    /// </summary>
    private void UpdateView()
    {
        if (_renderer == null)
        {
            return;
        }
        Material shared = BatchManager.GetMaterial(name, _selectable && !_isLocked);
        if (shared != null)
        {
            _renderer.sharedMaterial = shared;
        }
        Material material = _renderer.material;
        if (material == null)
        {
            return;
        }
        string path;
        if (_isLocked && _type < CubesBoostsResources.NUM_CUBES)
        {
            path = LockedTexturePath + (_type + 1);
        }
        else if (_type >= CubesBoostsResources.NUM_CUBES + 19)
        {
            path = CubeTexturePath + (_type + 5);
        }
        else
        {
            path = CubeTexturePath + (_type + 1);
        }
        material.mainTexture = Resources.Load<Texture2D>(path);
    }
}
