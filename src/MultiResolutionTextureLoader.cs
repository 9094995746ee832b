/*
 * Picks a high- or low-resolution texture path by physical screen size and assigns the loaded
 * texture to this object's UITexture or Texture2D field. A static pool keyed by path keeps loaded
 * textures, so every instance asking for the same path shares one load. The load normally happens
 * in Awake; with NeedLoadForcibly set, nothing loads until LoadForcibly supplies the paths.
 */
using System.Collections.Generic;
using ui;
using UnityEngine;

public class MultiResolutionTextureLoader : MonoBehaviour
{
    public NeedTextureType TextureType;
    [SerializeField] private UISprite _uiSprite;
    [SerializeField] private UITexture _uiTexture;
    [SerializeField] private Texture2D _texture;

    [SerializeField] private string _pathToLowResource;
    [SerializeField] private string _pathToHdResource;

    private static Dictionary<string, Texture2D> _resourcesPool = new Dictionary<string, Texture2D>();
    /// <summary>
    /// Measured once for all instances; -1 means not yet measured.
    /// </summary>
    private static float _displayInches = -1;
    private string _actualPathToResource;

    public bool NeedLoadForcibly;

    public enum NeedTextureType
    {
        UiSprite,
        UiTexture,
        Texture,
    }

    #region mono

    private void Awake()
    {
        if (_displayInches < 0)
        {
            _displayInches = UIManager.GetScreenSizeInInches();
        }
        if (NeedLoadForcibly)
        {
            return;
        }
        _actualPathToResource = SelectActualTexturePath();
        LoadAndApplyResource();
    }
    #endregion

    public void LoadForcibly(string hdPath, string lowPath)
    {
        _pathToHdResource = hdPath;
        _pathToLowResource = lowPath;
        _actualPathToResource = SelectActualTexturePath();
        LoadAndApplyResource();
    }

    /// <summary>
    /// Screens of 7 inches or more get the HD path, so a 6.5-inch screen gets the low one.
    /// </summary>
    private string SelectActualTexturePath()
    {
        if (_displayInches >= 7)
        {
            return _pathToHdResource;
        }

        return _pathToLowResource;
    }

    private void LoadAndApplyResource()
    {
        if (_resourcesPool.ContainsKey(_actualPathToResource))
        {
            // A pooled entry that is null, as when an earlier Resources.Load found nothing, is
            // loaded again.
            if (_resourcesPool[_actualPathToResource] == null)
            {
                _resourcesPool[_actualPathToResource] = (Texture2D)Resources.Load(_actualPathToResource);
            }
            else
            {
                Debug.Log("resources loaded");
            }

        }
        else
        {
            Debug.Log("resources load");
            _resourcesPool.Add(_actualPathToResource, (Texture2D)Resources.Load(_actualPathToResource));
        }

        switch (TextureType)
        {
            case NeedTextureType.Texture:
                _texture = _resourcesPool[_actualPathToResource];
                break;
            case NeedTextureType.UiTexture:
                _uiTexture.mainTexture = _resourcesPool[_actualPathToResource];
                break;
        }
    }
}
