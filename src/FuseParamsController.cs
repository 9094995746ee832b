/*
 * Holds remote-tunable settings for lives refill, offer pop-ups, rate-app prompts and logging as
 * static ints with built-in defaults. Init overwrites each one from the Fuse game configuration,
 * and anything read before Init runs sees the defaults.
 */
using UnityEngine;

public static class FuseParamsController
{
	#region levels colletion parametrs

	public static int LevelsBetWeenPopTheOffers;
		
	public static int EnableLogs;
		
	#endregion

	/// <summary>
	/// 1800 seconds is 30 minutes per life unless the server sends another value.
	/// </summary>
	public static int LivesRefilTimeInSeconds = 1800;

	public static int PopTheOffersEnabled = 1;
		
		
	public static int LevelCountBeforeDisplayPopTheOffers = 22;
	public static int SessionCountBeforeDisplayPopTheOffers = 2;


	public static int EnableRateApp = 1;
	public static int LevelCompletedCountBeforeShowRateApp = 5;
	public static int LevelsBetweenRateApp = 5;
	public static int LastLevelWinRequiredSpBetweenFeatureRateapp = 3;

	public static int MaxAttemsToDisplayRate = 3;
	
	//--SERVER DATA
	public static void Init()
	{
		GetParameterByKey("max_display_attempts_feature_rateapp", ref MaxAttemsToDisplayRate);
		
		
		GetParameterByKey("one_live_refil_time_in_seconds", ref LivesRefilTimeInSeconds);

		GetParameterByKey("poptheoffer_enabled", ref PopTheOffersEnabled);

		GetParameterByKey("level_count_before_displaying_ads_poptheoffer", ref LevelCountBeforeDisplayPopTheOffers);
		GetParameterByKey("session_count_before_displaying_ads_poptheoffer", ref SessionCountBeforeDisplayPopTheOffers);
		GetParameterByKey("levels_between_ads_poptheoffer", ref LevelsBetWeenPopTheOffers);

		GetParameterByKey("rateapp_enabled", ref EnableRateApp);
		GetParameterByKey("level_completed_count_before_first_feature_rateapp", ref LevelCompletedCountBeforeShowRateApp);
		GetParameterByKey("levels_between_feature_rateapp", ref LevelsBetweenRateApp);
		GetParameterByKey("last_level_win_required_sp_between_feature_rateapp", ref LastLevelWinRequiredSpBetweenFeatureRateapp);

		GetParameterByKey("debug_log_enable", ref EnableLogs);

		

		
	}

	/// <summary>
	/// A missing or non-integer value fails TryParse and leaves the current value untouched, so
	/// defaults survive. Zero and negative numbers are accepted as sent.
	/// </summary>
	private static void GetParameterByKey(string key, ref int value)
	{
		int val;

		if(int.TryParse(FuseSDK.GetGameConfigurationValue(key), out val))
		{
			value = val;
		}
	}
}
