using UnityEngine;

public class BoostUnlockDescriptionController : MonoBehaviour
{
    public UILabel Text;

    public string Key1;
    public string Key2;
    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// boostLevel is not used; only the unlock or rank-up key decides the text.
    /// </summary>
    public void ApplyText(string boostLevel, bool isUpRang)
    {
        if (!isUpRang)
        {
            Text.text = Language.Get(Key1);
        }
        else
        {
            Text.text = Language.Get(Key2);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
