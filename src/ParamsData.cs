/*
 * Plain containers for starting values, end-level bonuses, match scores and speed match settings;
 * MainParams holds one of each as public fields.
 */
using UnityEngine;
using SimpleJSON;


public class beginGameParams
{
    public int beginGame_Money;
    public int beginGame_Stars;
    public int beginGame_Lives;
}

public class endLevelBonusesParams 
{
	public int endLevel_ScoreFromOneStep;
	public int endLevel_ScoreFromOneSecond;
	public int endLevel_ScoreForOneMonet;
}

public class scoreParams
{
	public int score_customMatch;
	public int score_AssociateMatch;
	public int score_UnlockCustom;
	public int score_UnlockAssociate;
}

public class SpeedMatchParams {
	public int delayTime;
	public int maxLevel;
	public int maxScoreForLevel;
}
