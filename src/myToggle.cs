/*
 * Each click flips isCheked, and the check sprite is shown only while it is true; Start applies
 * the inspector value, so the sprite matches from the start.
 */
using UnityEngine;

public class myToggle : MonoBehaviour
{
    public bool isCheked;
    public UISprite checkSprite;
    // Use this for initialization
    void Start()
    {
        ChangeSprite();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnClick()
    {
        isCheked = !isCheked;
        ChangeSprite();
    }

    public void ChangeSprite()
    {
        if (isCheked)
        {
            checkSprite.enabled = true;
        }
        else
        {
            checkSprite.enabled = false;
        }

    }
}
