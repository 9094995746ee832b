/*
 * Static holder of cross-scene parameters: level names pending load, the current level data,
 * per-platform leaderboard ids, map animation counts and timer flags. Only NeedTimers starts at a
 * non-default value, true.
 */
using Core;
using Core.Data;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public static class ParamsManager
{
    public static string NeedLevelLoadAfterLives;
    public static string NeedLevelLoad;

    public static LevelData ActualLevelData;

    public static bool CriteriaMet;

    public const string LEADERBOARD_ID_GP = "YOUR_GP_LEADERBOARD_ID";
	public const string LEADERBOARD_ID_IOS = "YOUR_IOS_LEADERBOARD_ID";

    public const int ScoreFromLastTile = 1;

    public static bool NeedBlockLevels;

	public static int CoinsForMapAnimation;
	public static int StarsForMapAnimation;
	
	public static bool NeedTimers = true;

	public static bool NeedStopMatchsMultTimer;
}
