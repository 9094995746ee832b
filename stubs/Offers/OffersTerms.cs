// Stand-in for the Offers (cross-promotion panel) and Terms (terms and age check) plugin: calls are recorded
// in the log; results reach the registered GameObject by name, as the native plugin's UnitySendMessage does.
// Terms.initialiseTermsSession reports the pending terms dialog (PendingDialogDisplayed) on a later frame, as
// the SDK does when a session starts; Terms.showTermsUI answers on a later frame with the setting
// "terms.result" = met (default) | notmet | pending.
using System.Collections.Generic;
using UnityEngine;

public static class Offers
{
    public enum OffersCallbackIdentifier
    {
        HasPausedDrawing = 0,
        HasRestartedDrawing = 1,
        ReleaseWindow = 2,
        CloseWindow = 3,
        OFFERS_PAUSE_DRAWING = HasPausedDrawing,
        OFFERS_RESTART_DRAWING = HasRestartedDrawing,
        OFFERS_UI_RELEASED = ReleaseWindow,
        OFFERS_UI_CLOSED = CloseWindow
    }

    public enum OffersInterfaceOrientationMask
    {
        LANDSCAPE = 1,
        All = 3
    }

    public enum OffersAndroidStoreType
    {
        Google = 0,
        PLAY_STORE = Google
    }

    public enum OffersCornerToDisplayFrom
    {
        BottomRight,
        BottomLeft,
        TopLeft,
        TopRight,
        BOTTOM_RIGHT = BottomRight
    }

    public enum OffersUIUpdateMethod
    {
        Timer,
        DELECTED_OFFERS
    }

    public enum OffersUIFrameInterval
    {
        EveryFomHandFive,
        EVERY_30MIN
    }

    // The panel never opens here, so its pause/restart/release/close notifications are not sent.
    public static void registerForOffersNotification(OffersCallbackIdentifier id, string objectName, string methodName)
    {
        Debug.Log("[Offers] register " + id + " -> " + objectName + "." + methodName);
    }

    public static void initialiseOffersSession(string appKey, OffersInterfaceOrientationMask orientation, OffersAndroidStoreType store)
    {
        Debug.Log("[Offers] initialiseOffersSession " + appKey + " " + orientation + " " + store);
    }

    public static void closeOffersSession()
    {
        Debug.Log("[Offers] closeOffersSession");
    }

    public static void activateOffersUI(OffersCornerToDisplayFrom corner)
    {
        Debug.Log("[Offers] activateOffersUI " + corner);
    }

    public static void deactivateOffersUI()
    {
        Debug.Log("[Offers] deactivateOffersUI");
    }

    public static void setOffersUpdateMethod(OffersUIUpdateMethod method)
    {
        Debug.Log("[Offers] setOffersUpdateMethod " + method);
    }

    public static void setOffersFrameInterval(OffersUIFrameInterval interval)
    {
        Debug.Log("[Offers] setOffersFrameInterval " + interval);
    }
}

public static class Terms
{
    public enum AgeVerificationCallbackIdentifier
    {
        PendingDialogDisplayed = 0,
        CriteriaMet = 1,
        CriteriaNotMet = 2,
        TERMS_UI_CLOSED_AGE_PENDING = PendingDialogDisplayed,
        TERMS_UI_CLOSED_CRITERIA_MET = CriteriaMet,
        TERMS_UI_CLOSED_CRITERIA_FAILED = CriteriaNotMet
    }

    public enum ComplianceLevel
    {
        Compliant = 0,
        Sensitive = 1,
        Gated = 2,
        TERMS_COMPLIANCE_LEVEL_NORMAL = Compliant
    }

    private static readonly Dictionary<AgeVerificationCallbackIdentifier, KeyValuePair<string, string>> Receivers =
        new Dictionary<AgeVerificationCallbackIdentifier, KeyValuePair<string, string>>();

    public static void registerForTermsNotification(AgeVerificationCallbackIdentifier id, string objectName, string methodName)
    {
        Debug.Log("[Terms] register " + id + " -> " + objectName + "." + methodName);
        Receivers[id] = new KeyValuePair<string, string>(objectName, methodName);
    }

    public static void initialiseTermsSession(bool preCOPPA, bool useCustomSkin, ComplianceLevel level)
    {
        Debug.Log("[Terms] initialiseTermsSession preCOPPA=" + preCOPPA + " customSkin=" + useCustomSkin + " " + level);
        Send(AgeVerificationCallbackIdentifier.PendingDialogDisplayed);
    }

    public static void closeTermsSession()
    {
        Debug.Log("[Terms] closeTermsSession");
    }

    public static void showTermsUI()
    {
        string setting = Engine.Setting("terms.result", "met");
        var result = setting == "notmet" ? AgeVerificationCallbackIdentifier.CriteriaNotMet
            : setting == "pending" ? AgeVerificationCallbackIdentifier.PendingDialogDisplayed
            : AgeVerificationCallbackIdentifier.CriteriaMet;
        Debug.Log("[Terms] showTermsUI -> " + result);
        Send(result);
    }

    // Delivers the notification on a later frame to the object and method registered for it.
    private static void Send(AgeVerificationCallbackIdentifier result)
    {
        SdkStandIns.SdkRunner.Later(() =>
        {
            KeyValuePair<string, string> receiver;
            if (!Receivers.TryGetValue(result, out receiver))
            {
                Debug.Log("[Terms] no receiver for " + result);
                return;
            }
            var target = GameObject.Find(receiver.Key);
            if (target == null)
            {
                Debug.Log("[Terms] receiver object not found: " + receiver.Key);
                return;
            }
            Debug.Log("[Terms] " + result + " -> " + receiver.Key + "." + receiver.Value);
            target.SendMessage(receiver.Value, result.ToString());
        });
    }

    public static string urlForEULA()
    {
        return "https://terms.example/eula";
    }

    public static string urlForTOS()
    {
        return "https://terms.example/tos";
    }

    public static string urlForPrivacyPolicy()
    {
        return "https://terms.example/privacy";
    }
}
