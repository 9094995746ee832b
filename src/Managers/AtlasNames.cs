namespace Managers
{
    /// <summary>
    /// Keys of the atlases registered in AtlasManager; no atlas is registered yet.
    /// </summary>
    public enum AtlasNames
    {
    }
}
