/*
 * Draws an on-screen IMGUI test panel for the Offers and Terms plugins, with one button per plugin
 * call, laid out top to bottom. Awake registers plugin notifications by passing this component's
 * name and method names as strings, and those callbacks flip two flags that gate the buttons.
 * OffersReleased clears inputEnabled and OffersClosed sets it again, so every button draws but
 * does nothing while the offers window is released. canShowUI is set only by the pending-dialog
 * notification and cleared by both age-verification outcomes. The two selection grids keep their
 * chosen indexes in fields read by later buttons.
 */
using UnityEngine;

public class OffersTestMenu : MonoBehaviour
{
	bool preCOPPA;
	bool useCustomSkin;
	bool canShowUI;
	bool inputEnabled;


	void Awake()
	{
		preCOPPA = false;
		useCustomSkin = false;
		canShowUI = false;
		inputEnabled = true;

		// The method names in these strings must match the public handlers below exactly, so
		// renaming a handler without changing its string leaves that notification unhandled.
		Offers.registerForOffersNotification( Offers.OffersCallbackIdentifier.HasPausedDrawing,  "OffersTestMenu", "OnPauseDrawing" );
		Offers.registerForOffersNotification( Offers.OffersCallbackIdentifier.HasRestartedDrawing,  "OffersTestMenu", "OnRestartDrawing" );
		Offers.registerForOffersNotification( Offers.OffersCallbackIdentifier.ReleaseWindow,  "OffersTestMenu", "OnOffersReleased" );
		Offers.registerForOffersNotification( Offers.OffersCallbackIdentifier.CloseWindow,  "OffersTestMenu", "OnOffersClosed" );

		Terms.registerForTermsNotification( Terms.AgeVerificationCallbackIdentifier.PendingDialogDisplayed,  "OffersTestMenu", "OnAgeVerificationPendingDialogDisplay" );
		Terms.registerForTermsNotification( Terms.AgeVerificationCallbackIdentifier.CriteriaMet,  "OffersTestMenu", "OnAgeVerificationCriteriaMet" );
		Terms.registerForTermsNotification( Terms.AgeVerificationCallbackIdentifier.CriteriaNotMet,  "OffersTestMenu", "OnAgeVerificationCriteriaNotMet" );
	}

	void OnGUI()
	{
		GUI.Box(new Rect(10,10,420,980),"Offers Test Menu");

		int yPos = 40;
		int xPos = 30;
				
		// Index 0 to 3 follows selCornerStrings, and the Activate Offers UI button reads it to
		// pick the corner.
		selCornerInt = GUI.SelectionGrid( new Rect(xPos, yPos, 360, 40),selCornerInt, selCornerStrings, 4);
		// Each button row is 40 high and advances yPos by 60, leaving a 20 pixel gap.
		yPos += 60;

		// GUI.Button is evaluated first, so the button still draws and takes the click even when
		// inputEnabled is false; only the call is skipped.
		if(GUI.Button(new Rect(xPos, yPos, 360, 40),"Initialise Offers Session") && inputEnabled)
		{
			Offers.initialiseOffersSession( "universal", Offers.OffersInterfaceOrientationMask.All, Offers.OffersAndroidStoreType.Google);
		}
		yPos += 60;

		if(GUI.Button(new Rect(xPos, yPos, 360, 40),"Close Offers Session") && inputEnabled)
		{
			Offers.closeOffersSession();
		}
		yPos += 60;

		if(GUI.Button(new Rect(xPos, yPos, 360, 40),"Activate Offers UI") && inputEnabled)
		{
			// BottomRight is the default and covers index 0; indexes 1, 2 and 3 pick BL, TL and
			// TR, matching the grid labels.
			Offers.OffersCornerToDisplayFrom displayCorner = Offers.OffersCornerToDisplayFrom.BottomRight;
			
			if( selCornerInt == 1 )
			{
				displayCorner = Offers.OffersCornerToDisplayFrom.BottomLeft;
			}
			
			if( selCornerInt == 2 )
			{
				displayCorner = Offers.OffersCornerToDisplayFrom.TopLeft;
			}
			
			if( selCornerInt == 3 )
			{
				displayCorner = Offers.OffersCornerToDisplayFrom.TopRight;
			}

			Offers.activateOffersUI( displayCorner);
		}
		yPos += 60;

		if(GUI.Button(new Rect(xPos, yPos, 360, 40),"Deactivate Offers UI") && inputEnabled)
		{			
			Offers.deactivateOffersUI();
		}
		yPos += 60;


		if(GUI.Button(new Rect(xPos, yPos, 360, 40),"Set Frame Interval") && inputEnabled)
		{			
			Offers.setOffersFrameInterval( Offers.OffersUIFrameInterval.EveryFomHandFive);
		}
		yPos += 60;

		if(GUI.Button(new Rect(xPos, yPos, 360, 40),"Set Update Method") && inputEnabled)
		{			
			Offers.setOffersUpdateMethod( Offers.OffersUIUpdateMethod.Timer);
		}
		yPos += 60;

		preCOPPA = GUI.Toggle( new Rect(xPos, yPos, 360,60), preCOPPA, "preCOPPA?");
		yPos += 40;

		useCustomSkin = GUI.Toggle( new Rect(xPos, yPos, 360,60), useCustomSkin, "use custom skin?");
		yPos += 40;

		// Selection of Compliant, Sensitive or Gated, stored as index 0, 1 or 2 for the Terms
		// initialise call.
		selGridInt = GUI.SelectionGrid( new Rect(xPos, yPos, 360, 40),selGridInt, selStrings, 3);
		yPos += 60;

		if(GUI.Button(new Rect(xPos, yPos, 360, 40),"Initialie Terms") && inputEnabled)
		{
			// The grid index is cast straight to Terms.ComplianceLevel, so the order of selStrings
			// must follow that enum's numbering.
			Terms.initialiseTermsSession(preCOPPA, useCustomSkin, (Terms.ComplianceLevel)selGridInt );
		}
		yPos += 60;
		
		if(GUI.Button(new Rect(xPos, yPos, 360, 40),"Close Terms Session") && inputEnabled)
		{
			Terms.closeTermsSession();
		}
		yPos += 60;

		// Only usable after the pending age-verification dialog notification has set canShowUI.
		if(GUI.Button(new Rect(xPos, yPos, 360, 40),"Show Terms UI") && inputEnabled && canShowUI)
		{
			Terms.showTermsUI();
		}
		yPos += 60;

		if(GUI.Button(new Rect(xPos, yPos, 360, 40),"URL for EULA") && inputEnabled)
		{
			string url = Terms.urlForEULA();
		}
		yPos += 60;
	
		if(GUI.Button(new Rect(xPos, yPos, 360, 40),"URL for TOS") && inputEnabled)
		{
			string url = Terms.urlForTOS();
		}
		yPos += 60;

		if(GUI.Button(new Rect(xPos, yPos, 360, 40),"URL for PrivacyPolicy") && inputEnabled)
		{
			string url = Terms.urlForPrivacyPolicy();

			// A null url is reported as a failure instead of being logged.
			if( url != null)
			{
				Debug.Log(url);
			}
			else
			{
				Debug.Log("Failed to obtain url");
			}
		}


	}

	public void OnPauseDrawing( string message )
	{
		Debug.Log("[OffersTestMenu] OnPauseDrawing message received");
	}

	public void OnRestartDrawing( string message )
	{
		Debug.Log("[OffersTestMenu] OnRestartDrawing message received");
	}

	public void OnInstalledVersionDiffers( string message )
	{
		Debug.Log("[OffersTestMenu] OnInstalledVersionDiffers message received");
		Debug.Log( message );
	}

	public void OnOffersReleased( string message )
	{
		Debug.Log("[OffersTestMenu] OnOffersReleased message received");
		// Blocks all panel buttons until OnOffersClosed restores input.
		inputEnabled = false;
	}

	public void OnOffersClosed( string message )
	{
		Debug.Log("[OffersTestMenu] OnOffersClosed message received");
		inputEnabled = true;
	}

	public void OnAgeVerificationCriteriaMet( string message )
	{
		Debug.Log("[OffersTestMenu] OnAgeVerificationCriteriaMet message received");
		// Both age-verification outcomes hide access to the Terms UI again.
		canShowUI = false;
	}
	
	public void OnAgeVerificationCriteriaNotMet( string message )
	{
		Debug.Log("[OffersTestMenu] OnAgeVerificationCriteriaNotMet message received");
		canShowUI = false;
	}
	
	public void OnAgeVerificationPendingDialogDisplay( string message )
	{
		Debug.Log("[OffersTestMenu] OnAgeVerificationPendingDialogDisplay message received");
		canShowUI = true;
	}

	/// <summary>
	/// Labels for the compliance grid; their positions are the values cast to
	/// Terms.ComplianceLevel.
	/// </summary>
	string[] selStrings = new string[] {"Compliant", "Sensitive", "Gated"};
	string[] selCornerStrings = new string[] {"BR", "BL", "TL", "TR"};

	/// <summary>
	/// Both indexes start at 0, so the first compliance level and the bottom-right corner are
	/// selected until the user changes them.
	/// </summary>
	int selGridInt;
	int selCornerInt;
}
