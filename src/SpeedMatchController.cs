/*
 * Animates a match-streak panel that fades in while speedMatchLevel is non-zero, shows the level
 * as text and eases a progress bar toward the target set by SetBarPosition. Start registers the
 * instance on MainController as either the speed-match or the multi-match panel, according to
 * _PanelType.
 */
using UnityEngine;

public class SpeedMatchController : MonoBehaviour
{

    public GameObject _container;
    public GameObject _panel;
    private UIProgressBar progressBar;
    public UILabel _label;
    private TweenAlpha thisAlpha;
    private bool needChange;
    public float _from;
    public float _to;
    private UIAnchor _anchor;
    public int speedMatchLevel;
    public bool oneCompleted;

    public enum PanelType
    {
        speedMatch,
        MultyMatch

    }

    private UIWidget _widget;

    public MainController _MainController;

    public PanelType _PanelType;

    private void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        progressBar = GetComponent<UIProgressBar>();
        _container = gameObject;

        _MainController = ObjectsManager.MainController;
        if (_PanelType == PanelType.speedMatch)
        {
            _MainController._SpeedMatch = this;
        }
        else
        {
            _MainController._MultyMatch = this;
        }
        _widget = _container.GetComponent<UIWidget>();
    }

    // Update is called once per frame
    void Update()
    {
        if (speedMatchLevel == 0)
        {
            // Each frame closes 15% of the remaining gap, so the fade depends on frame rate: alpha
            // 1 becomes 0.85, then 0.7225.
            _widget.alpha = Mathf.Lerp(_widget.alpha, 0, 0.15f);
        }
        else
        {
            _widget.alpha = Mathf.Lerp(_widget.alpha, 1f, 0.15f);
        }

        _from = progressBar.value;
        _label.text = speedMatchLevel.ToString ();
        if (_to > _from)
        {
            // A rising target eases by 30% of the gap per frame, e.g. 0.2 toward 1 gives 0.44;
            // _from is read again from the bar on the next frame.
            progressBar.value = Mathf.Lerp(_from, _to, 0.3f);
            _from = _to;
        }
        else
        {
            // When the target is at or below the current value, the bar is set to _to at once.
            progressBar.value = _to;
            _from = _to;
        }
    }

    public void speedMatchEnded()
    {
        thisAlpha.PlayReverse();
    }

    public void speedMatchStart()
    {
        // A target of 0 is never above the bar value, so the next Update snaps the bar straight to
        // empty.
        SetBarPosition(0);
    }

    public void SetBarPosition(float coef)
    {
        _from = progressBar.value;
        _to = coef;
        needChange = true;
    }
}
