/*
 * Holds one user's FbId, name, picture URL and max level.
 */
using UnityEngine;

public class userData
{
    public string FbId;
    public string Name;
    public string PictureUrl;
    public int MaxLevel;
    /// <summary>
    /// Leaves strings null and MaxLevel zero until assigned.
    /// </summary>
    public userData()
    {

    }
}
