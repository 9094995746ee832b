/*
 * Shows or hides one layer of grid cells for a single axis. Each cube holds a list of cells; a
 * click shows or hides all of them and rescales the cube to mark the state. ApplyAxisData must run
 * first, because it fills the cell list and picks the axis's material. While an axis is off and
 * the editor's hover option is set, pointing at the cube previews its cells until the pointer
 * leaves.
 */
using System.Collections.Generic;
using UnityEngine;

public class AxisCubeController : MonoBehaviour
{
    public AxisCubeController.axis Axis;
    public gridsEditorController _EditorController;
    public List<emptyCell> cellsForAxiss;
    public bool axisEnable;
    public Material xAxisMaterial;

    public Material yAxisMaterial;

    public Material zAxisMaterial;

    private void Start()
    {
    }

    public void ApplyAxisData(
      AxisCubeController.axis _axis,
      List<emptyCell> _cellsForAxiss)
    {
        this.Axis = _axis;
        this.cellsForAxiss = _cellsForAxiss;
        // An axis value outside x, y and z leaves the current material unchanged.
        switch (_axis)
        {
            case AxisCubeController.axis.x:
                this.GetComponent<Renderer>().material = this.xAxisMaterial;
                break;

            case AxisCubeController.axis.y:
                this.GetComponent<Renderer>().material = this.yAxisMaterial;
                break;

            case AxisCubeController.axis.z:
                this.GetComponent<Renderer>().material = this.zAxisMaterial;
                break;
        }
    }

    private void Update()
    {
    }

    private void OnMouseDown()
    {
        this.InputGameObject();
    }

    private void OnMouseEnter()
    {
        // An enabled axis keeps its cells shown, so hover neither previews nor hides them;
        // otherwise leaving the cube would hide a layer the user switched on.
        if (!this._EditorController.HightLightLayersOnMouse || this.axisEnable)
        {
            return;
        }

        foreach (emptyCell cellsFor in this.cellsForAxiss)
        {
            cellsFor.gameObject.SetActive(true);
        }
    }

    private void OnMouseExit()
    {
        if (!this._EditorController.HightLightLayersOnMouse || this.axisEnable)
        {
            return;
        }

        foreach (emptyCell cellsFor in this.cellsForAxiss)
        {
            cellsFor.gameObject.SetActive(false);
        }
    }

    private void InputGameObject()
    {
        if (this.axisEnable)
        {
            // The smaller scale (0.6) marks the off state and the larger (0.88) the on state. The
            // scale is the only visible sign of axisEnable.
            this.transform.localScale = Vector3.one * 0.6f;
            foreach (emptyCell cellsFor in this.cellsForAxiss)
            {
                cellsFor.gameObject.SetActive(false);
            }

            this.axisEnable = false;
        }
        else
        {
            this.transform.localScale = Vector3.one * 0.88f;
            foreach (emptyCell cellsFor in this.cellsForAxiss)
            {
                cellsFor.gameObject.SetActive(true);
            }

            this.axisEnable = true;
        }
    }

    public enum axis
    {
        x,
        y,
        z,
    }
}
