/*
 * Sets this object's UILabel to the localized text for labelKey, taken from the first element of
 * that entry in GameDataManager's localization table. ApplyData runs in Start unless
 * NotApplyInAWink is set, in which case other code must call it.
 */
using UnityEngine;

public class LabelLocalazer : MonoBehaviour
{
    public string defaultText;
    public string labelKey;
    public string Text;
    public bool NotApplyInAWink;
    private UILabel _uiLabel;
    void Awake()
    {
    }
    public void ApplyData()
    {
        _uiLabel = GetComponent<UILabel>();
        var data = Core.Managers.GameDataManager.GetInstance().LocalizationData;
        // Without loaded localization data, the label shows whatever Text already holds, such as a
        // value set in the inspector.
        if (data != null)
        {
            Text = (string)data[labelKey][0];
        }

        _uiLabel.text = Text;
    }
    // Use this for initialization
    void Start () 
	{
        if(!NotApplyInAWink)
            ApplyData();
    }

	// Update is called once per frame
	void Update () 
	{
	}
}
