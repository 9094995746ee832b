/*
 * One slot of the editor grid; it highlights under the pointer and fills or empties itself when
 * clicked. A click on an empty cell does one of two things. When the controller is generating a
 * grid, it places a plain cube at once. Otherwise it registers this cell as SelectedCell and opens
 * the type menu, whose choice comes back through ApplyDataFromMenu. Each placement raises the
 * controller's tilesCount and each removal lowers it, so cessIsFull, CubeInstantiated and the
 * count have to change together.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class emptyCell : MonoBehaviour
{
    public Material defMaterial;
    public Material activeMaterial;
    public MeshRenderer _meshRenderer;
    public Vector3 pos;
    public gridsEditorController _EditorController;
    public GameObject CubePrefab;
    public GameObject InstantiatedCube;
    public bool cessIsFull;
    public Texture[] cubestextures;
    private bool needDrawUI;
    public int _Type;
    public bool _isLocked;
    internal bool CubeInstantiated;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    private Texture2D GetCubeTextureByType(int type)
    {
        // Textures use a one-based index, so type 0 loads Cubes/b1; a missing asset yields null.
        return Resources.Load("Cubes/b" + (type + 1)) as Texture2D;
    }

    private Texture2D GetLockedTextureByType(int type)
    {
        return Resources.Load("locedCubs/" + (type + 1)) as Texture2D;
    }

    private Texture2D GetAssociateTextureByType(int type)
    {
        return Resources.Load("Cubes/b" + (type + 5)) as Texture2D;
    }

    public void ApplyDataFromMenu(int type, bool isLocked)
    {
        _Type = type;
        _isLocked = isLocked;
        this.cessIsFull = true;
        _EditorController.tilesCount++;
        this.InstantiatedCube = UnityEngine.Object.Instantiate(this.CubePrefab, transform.position, Quaternion.identity) as GameObject;
        CubeInstantiated = true;
        if (!isLocked)
        {
            if (type < 30)
            {
                this.InstantiatedCube.GetComponent<Renderer>().material.mainTexture = this.GetCubeTextureByType(type);
            }
            else
            {
                // Types from 30 up skip four texture slots: type 30 loads Cubes/b35 rather than
                // b31.
                this.InstantiatedCube.GetComponent<Renderer>().material.mainTexture = this.GetCubeTextureByType(type + 4);
            }
        }
        else
        {
            this.InstantiatedCube.GetComponent<Renderer>().material.mainTexture = this.GetLockedTextureByType(type);
        }
        // Clearing menuIsEnable lets OnMouseDown on cells react again.
        _EditorController.menuIsEnable = false;
    }

    public void InputGameObject()
    {
        Debug.Log("input cell");
        if (!cessIsFull)
        {
            if (_EditorController.wantGenerateGrid)
            {
                cessIsFull = true;
                InstantiatedCube = UnityEngine.Object.Instantiate(this.CubePrefab, transform.position, Quaternion.identity) as GameObject;
                // This follows the OnEnable rule: while the cell is active its cube takes no
                // clicks, so the next click reaches the cell and removes the cube.
                InstantiatedCube.GetComponent<Collider>().enabled = false;
                CubeInstantiated = true;
                _EditorController.tilesCount++;
            }
            else
            {
                _EditorController.SelectedCell = this.gameObject.GetComponent<emptyCell>();
                _EditorController.OpenSelectCubeMenu();
            }
        }
        else
        {
            this.cessIsFull = false;
            UnityEngine.Object.Destroy(this.InstantiatedCube);
            _EditorController.tilesCount--;
            CubeInstantiated = false;
        }
    }

    private void OnMouseDown()
    {
        // Clicks are ignored while the type menu is open, so another cell cannot replace
        // SelectedCell before a type is chosen.
        if (!_EditorController.menuIsEnable)
        {
            InputGameObject();
        }
    }

    private void OnMouseEnter()
    {
        this.GetComponent<Renderer>().material = this.activeMaterial;
    }

    private void OnMouseExit()
    {
        this.GetComponent<Renderer>().material = this.defMaterial;
    }

    /// <summary>
    /// Hidden cells hand clicks to their cubes, which cubeInEditor removes. Shown cells take the
    /// clicks themselves.
    /// </summary>
    private void OnEnable()
    {
        if (this.InstantiatedCube != null)
        {
            this.InstantiatedCube.GetComponent<Collider>().enabled = false;
        }
    }

    private void OnDisable()
    {
        if (this.InstantiatedCube != null)
        {
            this.InstantiatedCube.GetComponent<Collider>().enabled = true;
        }
    }

    /// <summary>
    /// Reconciles a cell whose cube was destroyed elsewhere. The destroyed object compares equal to
    /// null while CubeInstantiated is still set, so the count is lowered once and both flags are
    /// cleared.
    /// </summary>
    public void FixEmptyCell()
    {
        if (InstantiatedCube == null && CubeInstantiated)
        {
            this.cessIsFull = false;
            _EditorController.tilesCount--;
            CubeInstantiated = false;
        }
    }
}
