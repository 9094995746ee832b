/*
 * Resizes the attached UITexture once at Start. It multiplies both default dimensions by the ratio
 * of the screen aspect to the default texture aspect, so the texture keeps its own aspect.
 */
using UnityEngine;

public class loaderBackCuting : MonoBehaviour
{

    private float Texture_width;
    private float Texture_height;
    private float screenWidth;
    private float screenHeight;
    public float defaultTextureWidth;
    public float defaultTextureHeight;
    private float defaultTextureCoef;
    private float screenCoef;

    private UITexture _uiTexture;

    private void Awake()
    {
        _uiTexture = GetComponent<UITexture>();
    }

    void Start()
    {


        screenHeight = Screen.height;
        screenWidth = Screen.width;

        defaultTextureCoef = defaultTextureWidth / defaultTextureHeight;
        screenCoef = screenWidth / screenHeight;

        // Example: a 1024x768 default (aspect 1.333) on a 1920x1080 screen (aspect 1.778) gives a
        // factor of 1.333, so the size becomes 1365x1024.
        float coef = screenCoef / defaultTextureCoef;

        Texture_height = defaultTextureHeight * coef;
        Texture_width = defaultTextureWidth * coef;


        // Each size is truncated to an int and widened by 2 pixels.
        _uiTexture.width = (int)Texture_width + 2;
        _uiTexture.height = (int)Texture_height + 2;

    }



}
