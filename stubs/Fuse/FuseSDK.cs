// Stand-in for the Fuse Powered SDK (FuseSDK, FuseMisc): sessions, ads, remote config and analytics.
// It logs what it is asked ("[Fuse] ...") and calls back on later frames as the service would. Remote config
// answers from fuse.json in the data folder ({"config":{"key":"value"}}), else from the game's own values on the
// service in Fuse/defaults.json next to the build ({"key":"value"}); with neither ("") the code's defaults apply.
// Setting "fuse.session" = ok (default) | error.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using FuseMisc;
using SdkStandIns;
using UnityEngine;

namespace FuseMisc
{
    public enum FuseError
    {
        NONE = 0,
        NOT_CONNECTED = 1,
        REQUEST_FAILED = 2,
        BAD_DATA = 4
    }

    public struct RewardedInfo
    {
        public string PreRollMessage;
        public string RewardMessage;
        public string RewardItem;
        public int RewardAmount;
        public int RewardItemId;
    }
}

public static class FuseSDK
{
    // Frames an ad stays on screen before it closes (1 s at 30 frames a second).
    private const int AdFrames = 30;
    private static bool _connected;
    private static readonly JsonNode Defaults = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Fuse", "defaults.json")));

    public static event Action SessionStartReceived;
    public static event Action<FuseError> SessionLoginError;
    public static event Action<bool, FuseError> AdAvailabilityResponse;
    public static event Action AdWillClose;
    public static event Action<RewardedInfo> RewardedAdCompletedWithObject;

    public static void StartSession()
    {
        Debug.Log("[Fuse] StartSession");
        bool ok = Engine.Setting("fuse.session", "ok") != "error";
        SdkRunner.Later(() =>
        {
            _connected = ok;
            if (ok)
            {
                Debug.Log("[Fuse] session started");
                if (SessionStartReceived != null)
                {
                    SessionStartReceived();
                }
            }
            else
            {
                Debug.Log("[Fuse] session login error");
                if (SessionLoginError != null)
                {
                    SessionLoginError(FuseError.NOT_CONNECTED);
                }
            }
        });
    }

    public static bool Connected()
    {
        return _connected;
    }

    // The values set for the game on the service: "config" of fuse.json in the data folder, else Fuse/defaults.json.
    public static string GetGameConfigurationValue(string key)
    {
        string value = (SdkStore.Load("fuse.json")["config"]?[key] ?? Defaults[key])?.ToString() ?? string.Empty;
        Debug.Log("[Fuse] GetGameConfigurationValue " + key + " = " + (value.Length > 0 ? value : "(none)"));
        return value;
    }

    private static bool IsRewardedZone(string zoneId)
    {
        return zoneId.IndexOf("reward", StringComparison.OrdinalIgnoreCase) >= 0;
    }

    public static RewardedInfo GetRewardedInfoForZone(string zoneId)
    {
        Debug.Log("[Fuse] GetRewardedInfoForZone " + zoneId);
        var info = new RewardedInfo { PreRollMessage = string.Empty, RewardMessage = string.Empty, RewardItem = string.Empty };
        if (!string.IsNullOrEmpty(zoneId) && IsRewardedZone(zoneId))
        {
            info.RewardItem = "reward";
            info.RewardItemId = 1;
            info.RewardAmount = 1;
            info.RewardMessage = "You earned a reward";
        }
        return info;
    }

    // An ad is there for every named zone once the session is up.
    public static void PreloadAdForZoneID(string zoneId)
    {
        Debug.Log("[Fuse] PreloadAdForZoneID " + zoneId);
        bool available = _connected && !string.IsNullOrEmpty(zoneId);
        FuseError error = !_connected ? FuseError.NOT_CONNECTED : available ? FuseError.NONE : FuseError.BAD_DATA;
        SdkRunner.Later(() =>
        {
            if (AdAvailabilityResponse != null)
            {
                AdAvailabilityResponse(available, error);
            }
        });
    }

    public static void ShowAdForZoneID(string zoneId, Dictionary<string, string> options = null)
    {
        Debug.Log("[Fuse] ShowAdForZoneID " + zoneId);
        if (!_connected || string.IsNullOrEmpty(zoneId))
        {
            return;
        }
        SdkRunner.Later(() =>
        {
            if (IsRewardedZone(zoneId) && RewardedAdCompletedWithObject != null)
            {
                RewardedAdCompletedWithObject(GetRewardedInfoForZone(zoneId));
            }
            Debug.Log("[Fuse] ad closed " + zoneId);
            if (AdWillClose != null)
            {
                AdWillClose();
            }
        }, AdFrames);
    }

    public static void RegisterEvent(string name, string paramName, string paramValue, Hashtable variables)
    {
        var parts = new List<string>();
        if (variables != null)
        {
            foreach (DictionaryEntry entry in variables)
            {
                parts.Add(entry.Key + "=" + entry.Value);
            }
        }
        Debug.Log("[Fuse] RegisterEvent " + name + " " + paramName + " " + paramValue + " {" + string.Join(", ", parts) + "}");
    }

    public static void RegisterLevel(int level)
    {
        Debug.Log("[Fuse] RegisterLevel " + level);
    }

    public static void RegisterCurrency(int currencyType, int balance)
    {
        Debug.Log("[Fuse] RegisterCurrency " + currencyType + " " + balance);
    }

    public static void RegisterCustomEvent(int eventNumber, int value)
    {
        Debug.Log("[Fuse] RegisterCustomEvent " + eventNumber + " " + value);
    }
}
