/*
 * Scales the top panel to the screen's width-to-height ratio. For in-game panels it also shows or
 * hides the target-score object on the "ActiveTargetScore" and "DeactiveTargetScore" messages, and
 * OnDestroy removes those listeners.
 */
using System.Collections.Generic;
using UnityEngine;

public class topPanelResizer : MonoBehaviour {

    public List<float> screenCoef, sizeCoef, sizeFromScreenCoef, anchorCoef, anchorFromScreenCoef;
    public float defaultAnchorY;
    public float sizeFromScreenPropCoef;

    public Transform ScorePanel, LivesPanel, TimeMovesPanel;
    public Vector2[] ScorePanelposs, LivesPanelposs, TimeMovesPanelposs;
    public GameObject targetScore;
    public bool panelInGame;

    public Vector2[] AddLivesBtnPoss, AddTimeMovesBtnPoss;
    public Transform AddLivesBtn, AddTimeMovesBtn;

    public Transform LivesTag, TimeMovesTag, MovesTag;
    public Transform LivesLabel, TimeMovesLabel, MovesLabel;

    public Vector2[] LivesTagPoss, TimeMovesTagposs, LivesLabelposs, TimeMovesLabelposs, MovesLabelposs;

    private float screenProportion;
	// Use this for initialization
	void Start () {

	
	
	    float screenWidth = Screen.width;
	    float screenHeight = Screen.height;

        // Width over height: 1080×1920 gives 0.5625. With sizeFromScreenPropCoef at 2, the panel
        // scales to 1.125 and the anchor's Y offset becomes defaultAnchorY × 1.125.
        screenProportion = screenWidth / screenHeight;

	    GetComponent<UIAnchor>().pixelOffset = new Vector2(0,defaultAnchorY * screenProportion * sizeFromScreenPropCoef);
	    transform.localScale = Vector3.one * screenProportion * sizeFromScreenPropCoef;

        // OnDestroy reads panelInGame again, so changing it between Start and OnDestroy leaves the
        // add and remove calls unmatched.
        if (panelInGame == true)
	    {
	        Messenger.AddListener("DeactiveTargetScore", DeactiveTargetScore);
            Messenger.AddListener("ActiveTargetScore", ActiveTargetScore);
	    }
	}

    private void OnDestroy()
    {
        if (panelInGame == true)
        {
            Messenger.RemoveListener("DeactiveTargetScore", DeactiveTargetScore);
            Messenger.RemoveListener("ActiveTargetScore", ActiveTargetScore);
        }
    }
	// Update is called once per frame
	void Update () {
	   
	}

    public void DeactiveTargetScore()
    {
        targetScore.SetActive(false);
    }

    public void ActiveTargetScore()
    {
        targetScore.SetActive(true);
    }
}
