/*
 * Lazily builds and caches one location prefab instance, chosen from the current level's marker
 * id. Markers 51 and up use Location2, and lower ones use Location1. When the required path
 * changes, the cached instance is destroyed and cleared, so the next null check loads a fresh copy
 * from Resources.
 */
using Core;
using UnityEngine;

public static class LocationsManager
{
       public static GameObject Location
       {
           get
           {
               int nextLocationStep = 0;

               if (ObjectsManager.MainController.ActualLevelData.markerId >= 51)
               {
                   nextLocationStep = 1;
                   if (_actualPath != LOC2_PATH)
                   {
                       if (_location != null)
                       {
                           MonoBehaviour.Destroy(_location);
                           _location = null;
                       }
                       _actualPath = LOC2_PATH;
                   }
               }
               else
               {
                   if (_actualPath != LOC1_PATH)
                   {
                       if (_location != null)
                       {
                           MonoBehaviour.Destroy(_location);
                           _location = null;
                       }
                       _actualPath = LOC1_PATH;
                   }
               }

               // Unity's implicit bool check also catches an instance destroyed elsewhere, so it
               // is reloaded rather than returned dead.
               if (!_location)
               {
                   _location = LoadLocation();
               }

               return _location;
           }
       }

    private static GameObject _location;
    private const string LOC1_PATH = "Location1";
    private const string LOC2_PATH = "Location2";
    /// <summary>
    /// Starts at LOC1_PATH, so the first access for a low marker loads Location1 without a destroy
    /// step.
    /// </summary>
    private static string _actualPath = LOC1_PATH;

    private static GameObject LoadLocation()
    {
        return Object.Instantiate(Resources.Load(_actualPath) as GameObject) as GameObject;
    }
}
