/*
 * Runs the age-verification terms flow and wraps the offers SDK before the game loads its saves.
 * On platforms other than Android and iPhone it goes straight to the "loadSaves" scene. On those
 * two it registers this object's methods by name as SDK callbacks, starts a terms session, and
 * shows the terms UI unless an earlier answer is stored. Each verification outcome stores its
 * result in ParamsManager.CriteriaMet and PlayerPrefs and then loads "loadSaves". The object
 * survives scene loads, and it tracks whether input is enabled while the offers UI is up.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class ZalrizoSDKController : MonoBehaviour
{
	/// <summary>
	/// PlayerPrefs key holding "true" or "false" for the last age-verification result.
	/// </summary>
	private const string TERMS_RESULT_KEY = "TERMS_RESULT_KEY";
	private bool preCOPPA = false;
	private bool useCustomSkin = false;

	private bool canShowUI;

	#region offers unity
	private bool inputEnabled;

	#endregion offers unity
	private void Start()
	{
		ObjectsManager.ZalrizoSdkController = this;
		// Kept across scene loads so that SDK callbacks still find this object after "loadSaves"
		// is loaded.
		DontDestroyOnLoad(gameObject);

		// Other platforms skip the SDK entirely and continue straight to loading saves.
		if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
            SceneManager.LoadScene("loadSaves");
        }
		else
		{
			Init();
		}
	}

    public void Init()
    {
		preCOPPA = false;
		useCustomSkin = false;
		canShowUI = false;
		inputEnabled = true;
		Mlog.Log("zalrizo sdk manager started");

		if (Application.platform == RuntimePlatform.Android
			|| Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Mlog.Log("init terms1");
			//terms
			Offers.registerForOffersNotification(Offers.OffersCallbackIdentifier.OFFERS_PAUSE_DRAWING, gameObject.name, "OnPauseDrawing");
			Offers.registerForOffersNotification(Offers.OffersCallbackIdentifier.OFFERS_RESTART_DRAWING, gameObject.name, "OnRestartDrawing");
			Offers.registerForOffersNotification(Offers.OffersCallbackIdentifier.OFFERS_UI_RELEASED, gameObject.name, "OnOffersReleased");
			Offers.registerForOffersNotification(Offers.OffersCallbackIdentifier.OFFERS_UI_CLOSED, gameObject.name, "OnOffersClosed");
			Terms.registerForTermsNotification(Terms.AgeVerificationCallbackIdentifier.TERMS_UI_CLOSED_AGE_PENDING, gameObject.name, "OnAgeVerificationPendingDialogDisplay");
			Terms.registerForTermsNotification(Terms.AgeVerificationCallbackIdentifier.TERMS_UI_CLOSED_CRITERIA_MET, gameObject.name, "OnAgeVerificationCriteriaMet");
			Terms.registerForTermsNotification(Terms.AgeVerificationCallbackIdentifier.TERMS_UI_CLOSED_CRITERIA_FAILED, gameObject.name, "OnAgeVerificationCriteriaNotMet");

			Mlog.Log("init terms2");
			Terms.initialiseTermsSession(preCOPPA, useCustomSkin, Terms.ComplianceLevel.TERMS_COMPLIANCE_LEVEL_NORMAL);
			Mlog.Log("terms inited");
            bool termsShowed = false;
            // TryParse yields false when the key is missing or unreadable, so the terms UI is
            // shown.
            bool.TryParse(PlayerPrefs.GetString("termsShowed"), out termsShowed);
            if (!termsShowed)
            {
                Mlog.Log("Show Terms");
                Terms.showTermsUI();
            }
		}
    }

	private IEnumerator ShowTermsUI()
	{
		yield return new WaitForSeconds(1.0f);
	}

	/// <summary>
	/// Waits 1.6 seconds, raises needShowAdv, then shows offers from the given corner.
	/// </summary>
	private IEnumerator ActiveOfferUI(Offers.OffersCornerToDisplayFrom position)
	{
		yield return new WaitForSeconds(1.6f);
		needShowAdv = true;
		ActivateOffersUI(position);
	}

	public void InitOffersSession()
	{
		Offers.initialiseOffersSession("universal", Offers.OffersInterfaceOrientationMask.LANDSCAPE, Offers.OffersAndroidStoreType.PLAY_STORE);
	}

    public void CloseOffersSession()
    {
       Offers.closeOffersSession();
    }

	public void ActivateOffersUI(Offers.OffersCornerToDisplayFrom position)
	{
		Offers.OffersCornerToDisplayFrom newPosition = position;
		Offers.activateOffersUI(newPosition);
		// Each activation also resets the update method and the 30-minute frame interval.
		Offers.setOffersUpdateMethod(Offers.OffersUIUpdateMethod.DELECTED_OFFERS);
		Offers.setOffersFrameInterval(Offers.OffersUIFrameInterval.EVERY_30MIN);
        Mlog.Log("offers show");
	}

	public void DeactiveOffersUI()
	{   
        // needShowAdv is cleared here and set again only by ActiveOfferUI.
        needShowAdv = false;
		Offers.deactivateOffersUI();
        Mlog.Log("offers deactive");
	}

	public void SetOffersFrameInterval(Offers.OffersUIFrameInterval frameInterval)
	{
		Offers.setOffersFrameInterval(frameInterval);
	}

	public void SetOffersUpdateMethod(Offers.OffersUIUpdateMethod method)
	{
		Offers.setOffersUpdateMethod(method);
	}
	private bool advPausing = false;
	public bool needShowAdv = false;
	public static ZalrizoSDKController GetZalrizoSdkController()
	{
		return ObjectsManager.ZalrizoSdkController;
	}
    public void OnPauseDrawing(string message)
    {
        Mlog.Log ("[OffersTestMenu] OnPauseDrawing message received");
    }

    public void OnRestartDrawing(string message)
    {
        Mlog.Log ("[OffersTestMenu] OnRestartDrawing message received");
    }

    public void OnInstalledVersionDiffers(string message)
    {
        Mlog.Log ("[OffersTestMenu] OnInstalledVersionDiffers message received");
		Mlog.Log(message);
    }

    public void OnOffersReleased(string message)
    {
        Mlog.Log ("[OffersTestMenu] OnOffersReleased message received");
        
		// Input stays disabled while the offers UI is open and is restored by OnOffersClosed.
		inputEnabled = false;
    }

    public void OnOffersClosed(string message)
    {
        Mlog.Log ("[OffersTestMenu] OnOffersClosed message received");

		inputEnabled = true;
    }

    public void OnAgeVerificationCriteriaMet(string message)
	{
        // Both outcomes mark terms as shown, so later launches skip the terms UI. The pending
        // handler reads these values back.
        ParamsManager.CriteriaMet = true;
        PlayerPrefs.SetString("termsShowed", true.ToString());
		canShowUI = false;
		Mlog.Log("criteria met");

        PlayerPrefs.SetString(TERMS_RESULT_KEY, "true");

        SceneManager.LoadScene("loadSaves");
	}

    public void OnAgeVerificationCriteriaNotMet(string message)
    {
        ParamsManager.CriteriaMet = false;
        PlayerPrefs.SetString("termsShowed", true.ToString());

        canShowUI = false;
		Mlog.Log("criteria no met");

        PlayerPrefs.SetString(TERMS_RESULT_KEY, "false");

        SceneManager.LoadScene("loadSaves");
    }

    /// <summary>
    /// On a pending result, a stored earlier answer is reused and loading continues. Without one,
    /// only canShowUI is set and the scene stays put.
    /// </summary>
    public void OnAgeVerificationPendingDialogDisplay(string message)
    {
        canShowUI = true;
		Mlog.Log("pending display");

        // The handlers above and preloadController store bool.ToString(), which is "True".
        if (PlayerPrefs.GetString("termsShowed") == bool.TrueString)
        {
            // TryParse writes false into CriteriaMet when the stored result is missing or
            // unreadable.
            bool.TryParse(PlayerPrefs.GetString(TERMS_RESULT_KEY), out ParamsManager.CriteriaMet);
            SceneManager.LoadScene("loadSaves");
        }
    }

    /// <summary>
    /// Clears the shared reference so GetZalrizoSdkController returns null once this object is gone.
    /// </summary>
    private void OnDestroy()
    {
		ObjectsManager.ZalrizoSdkController = null;
        // The terms session is closed together with the object.
        Terms.closeTermsSession();
    }
}
