/*
 * Holds boost state in static fields, one BoostData per boost type plus activity flags, hint
 * permission and freeze-timer value.
 */
using Core.Data;

using UnityEngine;

public static class BoostsActionsController
{
	public static BoostData HintPower;
	public static BoostData DestructivePower;
	public static BoostData DecayMatchPower;
	public static BoostData MatchMultiplayerPower;
	public static BoostData MetamorphosisPower;
	public static BoostData BombPower;

	public static bool MetamorphosisIsActive;
	public static bool DecayIsActive;

	public static bool HintAllowed;
	public static float FreezeTimerVal;

	/// <summary>
	/// Resets the flags and freeze value, allowing hints again; the BoostData fields keep their
	/// values.
	/// </summary>
	public static void ClearData()
	{
		FreezeTimerVal = 0;
		MetamorphosisIsActive = false;
		DecayIsActive = false;
		HintAllowed = true;
	}
}
