/*
 * Builds a list of task labels under a panel and toggles the panel's visibility. Start creates
 * three placeholder texts and instantiates one label prefab per text, anchored to panel.
 * ChangePositions plays the offset and alpha tweens forward to show and in reverse to hide,
 * flipping show each time.
 */
using UnityEngine;
using System.Collections.Generic;

public class taskPanelScript : MonoBehaviour {
    bool show;
    Vector2 newOffset, minOffset, maxOffset;
    public GameObject alphaWidget;
    TweenOffset tweenOffset;
    public GameObject taskLabelPrefab;
    public GameObject panel;
    public GameObject Label;
    List<GameObject> tasks = new List<GameObject>();
    List<string> TextForTasks = new List<string>();
    // Use this for initialization
	void Start () {
        tweenOffset = GetComponent<TweenOffset>();
        for(int i = 0; i < 3; i++)
        {
            TextForTasks.Add("task " + i);
        }
        AddTasks(TextForTasks, TextForTasks.Count);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ChangePositions()
    {
        // tweenOffset is taken from this object in Start.
        if(show == true)
        {
            TweenAlpha tweenAlpha = alphaWidget.GetComponent<TweenAlpha>();
            tweenOffset.PlayReverse();
            tweenAlpha.PlayReverse();

            show = false;
            

        }
        else
        {
            TweenAlpha tweenAlpha = alphaWidget.GetComponent<TweenAlpha>();
            // Forward play starts from the current offset, so a show begun while the hide is still
            // running continues from wherever the panel is.
            tweenOffset.SetStartToCurrentValue();
            tweenOffset.Play();
            tweenAlpha.Play();

            show = true;
        }
    }

    public void AddTasks(List<string> tasksText, int taskNumber)
    {
        for (int i = 0; i < taskNumber; i++) 
        {
            GameObject task = Instantiate(taskLabelPrefab, transform.position, Quaternion.identity) as GameObject;
            task.transform.parent = gameObject.transform;
            task.GetComponent<UIAnchor>().container = panel;
            // Each label's relative offset rises by 0.05 per index, so the three placeholders sit
            // at y = -0.15, -0.10 and -0.05 of the panel.
            task.GetComponent<UIAnchor>().relativeOffset = new Vector2(0.21f, -0.15f + i*0.05f);
            task.GetComponent<UILabel>().text = tasksText[i];
            task.transform.localScale = new Vector3(1f, 1f, 1f);

            tasks.Add(task);
        }
    }
}
