/*
 * Widens a sprite at start to suit the screen's aspect ratio: width is 960 + 326 - 326 × (1.779 -
 * ratio) / 0.446, so a ratio of 1.779 gives 1286 and a ratio of about 1.333 gives 960.
 */
using UnityEngine;
using UnityEngine.UI;

public class shopBackScript : MonoBehaviour
{
    private UISprite _sprite;


    // Use this for initialization
    private void Start()
    {
        _sprite = GetComponent<UISprite>();
        {
            float coef, camWidth = Screen.width, camHeight = Screen.height, spriteAnchor;
            int deltaAnchor = 326;
            coef = camWidth/camHeight;
            spriteAnchor = (1.779f - coef)/0.4460001f;
            _sprite.width = (int) (960 + (deltaAnchor - deltaAnchor*spriteAnchor));
        }
    }

    // Update is called once per frame
    private void Update()
    {

    }
}
