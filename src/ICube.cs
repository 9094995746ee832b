/*
 * Describes a cube's selection, lock, type and placement; BoostAffectedType is write-only, and
 * Remove's RemoveInFinal flag defaults to false.
 */
using UnityEngine;

public interface ICube {
    int AssociateID { get; set; }
    string name { get; }
    bool IsSelected { get; set; }
    
    bool IsLocked { get; set; }
    bool Selectable { get; set; }

    int BoostAffectedType { set; }

    int Type { get; set; }
    
    Vector3 Position { get; }
    Bounds Bounds { get; }

    ICube Remove(bool RemoveInFinal = false);
}
