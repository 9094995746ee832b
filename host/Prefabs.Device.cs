// The prefab table's device part (see Prefabs.cs): the Google Play sign-in prompt the settings' Play Games
// button opens (GpConsequencesController; signing in starts once it has closed).
using System;
using System.Collections.Generic;

namespace Host
{
    public static partial class Prefabs
    {
        static Dictionary<string, Obj> DevicePrefabs()
        {
            return new Dictionary<string, Obj>(StringComparer.OrdinalIgnoreCase)
            {
                ["Prefabs/GpConsequencesPrefab"] = O("GpConsequences", "UIPanel", "GpConsequencesController").Kids(
                    Button("GpSignInButton", "GpConsequences.SignIn"),
                    Button("GpCloseButton", "GpConsequences.CloseUiWindow")),
            };
        }
    }
}
