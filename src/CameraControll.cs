/*
 * Free-fly editor camera. Holding the right mouse button turns the view by the pointer's movement,
 * and W, A, S and D move it along its own local axes each frame. Holding left Shift speeds
 * movement up the longer it is held, and holding Space keeps the height fixed while moving.
 */
using UnityEngine;

public class CameraControll : MonoBehaviour
{
    public float mainSpeed = 100f;
    public float shiftAdd = 250f;
    public float maxShift = 1000f;
    public float camSens = 0.25f;
    /// <summary>
    /// Previous pointer position. It is reset every frame the button is up, so a new drag starts
    /// from a zero delta instead of jumping.
    /// </summary>
    private Vector3 lastMouse = new Vector3(255f, 255f, 255f);
    private float totalRun = 1f;
    private Vector3 mouseInput;

    private void Awake()
    {
    }

    private void Start()
    {
    }

    private void Update()
    {
        if (Input.GetMouseButton(1))
        {
            this.mouseInput = Input.mousePosition;
            this.lastMouse = this.mouseInput - this.lastMouse;
            // Vertical motion tilts (negated, so dragging up looks up) and horizontal motion
            // turns. For example, 4 pixels right at camSens 0.25 adds 1 degree of yaw.
            this.lastMouse = new Vector3(-this.lastMouse.y * this.camSens, this.lastMouse.x * this.camSens, 0.0f);
            this.lastMouse = new Vector3(this.transform.eulerAngles.x + this.lastMouse.x, this.transform.eulerAngles.y + this.lastMouse.y, 0.0f);
            this.transform.eulerAngles = this.lastMouse;
            this.lastMouse = this.mouseInput;
        }
        else
        {
            this.lastMouse = Input.mousePosition;
        }

        float y = 0.0f;
        Vector3 baseInput = this.GetBaseInput();
        if (Input.GetKey(KeyCode.LeftShift))
        {
            // totalRun grows by elapsed seconds while Shift is held. After about 2 s a forward
            // press gives 1*3*250=750 on z, which is clamped to maxShift before the per-second
            // scaling below.
            this.totalRun += Time.deltaTime;
            baseInput = baseInput * this.totalRun * this.shiftAdd;
            baseInput.x = Mathf.Clamp(baseInput.x, -this.maxShift, this.maxShift);
            baseInput.y = Mathf.Clamp(baseInput.y, -this.maxShift, this.maxShift);
            baseInput.z = Mathf.Clamp(baseInput.z, -this.maxShift, this.maxShift);
        }
        else
        {
            // Releasing Shift halves the build-up each frame, never below 1, so the next sprint
            // restarts near normal speed.
            this.totalRun = Mathf.Clamp(this.totalRun * 0.5f, 1f, 1000f);
            baseInput *= this.mainSpeed;
        }

        baseInput *= Time.deltaTime;
        if (Input.GetKey(KeyCode.Space))
        {
            // Translate moves in local space, so a pitched camera would climb or sink; restoring
            // the old y keeps motion on a horizontal plane.
            y = this.transform.position.y;
            this.transform.Translate(baseInput);
            this.transform.position = new Vector3(this.transform.position.x, y, this.transform.position.z);
        }
        else
        {
            this.transform.Translate(baseInput);
        }
    }

    private Vector3 GetBaseInput()
    {
        Vector3 vector3 = new Vector3();
        if (Input.GetKey(KeyCode.W))
        {
            vector3 += new Vector3(0.0f, 0.0f, 1f);
        }

        if (Input.GetKey(KeyCode.S))
        {
            vector3 += new Vector3(0.0f, 0.0f, -1f);
        }

        if (Input.GetKey(KeyCode.A))
        {
            vector3 += new Vector3(-1f, 0.0f, 0.0f);
        }

        if (Input.GetKey(KeyCode.D))
        {
            vector3 += new Vector3(1f, 0.0f, 0.0f);
        }

        return vector3;
    }
}
