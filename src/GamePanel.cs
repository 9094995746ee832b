/*
 * Registers its goals tab with UIManager and hides it in Awake, then toggles this panel's alpha
 * between 0 and 1 on the "ActivatedTopPanel" and "DeActiveTopPanel" messages until destroyed.
 */
using Core.Managers;
using UnityEngine;
using ui;

public class GamePanel : MonoBehaviour {
	public GameObject goaslTab;
	// Use this for initialization
	void Start () {
		Messenger.AddListener("DeActiveTopPanel", DeActivePanel);
		Messenger.AddListener("ActivatedTopPanel", ActivatePanel);
	}

    void Awake()
    {
       
			// ObjectsManager.UiManager must already be set when this Awake runs.
			UIManager uIManager = ObjectsManager.UiManager;
			uIManager.UIGamePanel = goaslTab;
		    goaslTab.GetComponent<UIWidget>().alpha = 0;
    }

	// Update is called once per frame
	void Update () {
	}

	void OnDestroy()
	{
		Messenger.RemoveListener("DeActiveTopPanel", DeActivePanel);
		Messenger.RemoveListener("ActivatedTopPanel", ActivatePanel);
	}

	public void ActivatePanel()
	{
		gameObject.GetComponent<UIPanel>().alpha = 1;
	}
	public void DeActivePanel()
	{
		gameObject.GetComponent<UIPanel>().alpha = 0;
	}
}
