/*
 * Floating score popup. Start places the anchor at anchorVal, targets a point 65 pixels higher and
 * schedules the object's destruction after 0.8 s. Update eases the anchor toward that target and
 * fades the widget's alpha toward 0. It needs an object named "CameraInGame" and
 * UiManager.scoreLabel.
 */
using UnityEngine;
using System.Collections;
using ui;

public class scorePrefab : MonoBehaviour
{
    public UIWidget _Widget;

    private UIAnchor _anchor;
    private float speed;
    private GameObject uiGameObject;

    private Transform scoreLabel;

    private UIManager _uiManager;

    private float coefX;
    private float coefY;

    private Vector2 thisScreenPos;
    private Vector2 scoreLableScreenPos;

    private Vector2 newNeedPos = new Vector2();

    public Vector2 anchorVal;

    private Camera nguiCamera;
    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        nguiCamera = GameObject.Find("CameraInGame").GetComponent<Camera>();
        _uiManager = ObjectsManager.UiManager;
        speed = 600f;
        _anchor = GetComponent<UIAnchor>();
        scoreLabel = _uiManager.scoreLabel.transform;
        // Destruction follows 0.8 s later whether or not the motion has finished.
        StartCoroutine(Dead());

        thisScreenPos = (Vector2)Camera.main.WorldToScreenPoint(transform.position);
        scoreLableScreenPos = (Vector2)nguiCamera.WorldToScreenPoint(scoreLabel.position);

        coefX = (thisScreenPos.x - scoreLableScreenPos.x) / (thisScreenPos.y - scoreLableScreenPos.y);

        _anchor.pixelOffset = anchorVal;

        newNeedPos = new Vector2(_anchor.pixelOffset.x, _anchor.pixelOffset.y + 65);

    }

    // Update is called once per frame
    void Update()
    {

        // Each frame moves 2 × deltaTime of the remaining distance, about 3.3% at 60 fps, so the
        // popup slows as it nears the target and never quite reaches it.
        _anchor.pixelOffset = Vector2.Lerp(_anchor.pixelOffset, newNeedPos, 2f * Time.deltaTime);

        _Widget.alpha = Mathf.Lerp(_Widget.alpha, 0, Time.deltaTime * 2);

    }

    IEnumerator Dead()
    {
        yield return new WaitForSeconds(0.8f);
        Destroy(gameObject);
    }
	
}
