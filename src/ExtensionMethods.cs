using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class ExtensionMethods
{
    /// <summary>
    /// Returns a new list of item clones. How deep each copy goes depends on the item's Clone, and
    /// a null item throws.
    /// </summary>
    public static IList<T> Clone<T>(this IList<T> listToClone) where T : System.ICloneable
    {
        return listToClone.Select(item => (T)item.Clone()).ToList();
    }

    /// <summary>
    /// Return the removed items
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="list"></param>
    /// <param name="startIndex"></param>
    /// <param name="count"></param>
    /// <returns></returns>
    public static List<T> Splice<T>(this List<T> list,int startIndex, int count)
    {
        // The range is copied before removal. An out-of-range start or count throws in GetRange
        // and leaves the list unchanged.
        var range = list.GetRange(startIndex, count);
        list.RemoveRange(startIndex, count);
        return range;
    }

    /// <summary>
    ///  Converts a bounds to a viewport source rect.
    /// This defines what the portion of the texture will be copied into the render texture.
    ///  Inverts and flips Y values
    /// </summary>
    /// <param name="bounds"></param>
    /// <param name="camera"></param>
    /// <returns></returns>
    public static Rect ToViewPortSpace(this Bounds bounds, Camera camera)
    {
        var min = camera.WorldToViewportPoint(bounds.min);
        var max = camera.WorldToViewportPoint(bounds.max);

        // Height is min.y - max.y, negative when max projects higher. Example: min.y 0.2 and max.y
        // 0.6 on a full-viewport camera give y 0.8 and height -0.4.
        return new Rect(min.x, camera.rect.height - min.y, max.x - min.x, min.y - max.y);
    }

    /// <summary>
    /// Converts a bounds to a viewport source rect.
    /// This defines what the portion of the texture will be copied into the UV area.
    /// Inverts and flips Y values
    /// </summary>
    /// <param name="bounds"></param>
    /// <param name="camera"></param>
    /// <returns></returns>
    public static Rect ToScreenSpace(this Bounds bounds, Camera camera)
    {
        // z is set to 0, so only the bounds' x and y are projected.
        var min = camera.WorldToScreenPoint(new Vector3(bounds.min.x, bounds.min.y, 0));
        var max = camera.WorldToScreenPoint(new Vector3(bounds.max.x, bounds.max.y, 0));

        // Flips against the display resolution, not the window size. The two differ in windowed
        // mode.
        return new Rect(min.x, Screen.currentResolution.height - min.y, max.x - min.x, min.y - max.y);
    }
}
