// Stand-in for the iCloud key-value store (NSUbiquitousKeyValueStore, reached through a native plugin): string
// values by key, kept in icloud.json in the data folder.
using SdkStandIns;
using UnityEngine;

public static class ICloudKeyValueStore
{
    private const string File = "icloud.json";

    public static string GetString(string key)
    {
        var value = SdkStore.Load(File)[key];
        Debug.Log("[iCloud] GetString " + key + (value == null ? ": none" : ""));
        return value == null ? null : value.GetValue<string>();
    }

    public static void SetString(string key, string value)
    {
        Debug.Log("[iCloud] SetString " + key);
        var root = SdkStore.Load(File);
        root[key] = value;
        SdkStore.Save(File, root);
    }
}
