/// <summary>
/// Wrapper for Params Remote Config Plugin
/// </summary>
public class RaltaRixAdsParams  {
	/// <summary>
	/// Amount of seconds no ads will be shown after "Remove Ads" purchase
	/// </summary>
	public int timer_reward_disable_ads = 0;
	
	/// <summary>
	/// Minimum seconds interval shown between two videos.
	/// </summary>
	public int timer_floodcontrol_video = 120;
	
	/// <summary>
	/// Minimum seconds interval shown between two static ads.
	/// </summary>
	public int timer_floodcontrol_static = 30;
	
	/// <summary>
	/// Defines if static ad will be shown after scoreboard
	/// </summary>
	public bool postresultsFlag = true;
	
	/// <summary>
	/// Defines if static ad will be shown when game starts
	/// </summary>
	public bool startupFlag = true;
	
	/// <summary>
	/// Defines if static ad will be shown when user terminates a game
	/// </summary>
	public bool quitgameFlag = true;
	
	/// <summary>
	/// Defines if "Remove Ads" button will be visible
	/// </summary>
	public bool removeads_visibleFlag = true;
	
	/// <summary>
	/// Parameter is not used
	/// </summary>
	public int Interstitial_firstad_sessions = 1; //parameter is not used
	
	/// <summary>
	/// Minimal amount of levels user must complete until first ad will be shown.
	/// </summary>
	public int interstitial_firstad_levels = 3;
}
