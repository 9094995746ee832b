/*
 * Plain record of one achievement's state, identifiers and step progress, with public fields and
 * no logic or checks of its own.
 */
using System.Collections.Generic;

public class AchievementData
{
    public enum AchievementState
    {
        STATE_HIDDEN,
        STATE_UNLOCKED
    };

    /// <summary>
    /// Defaults to STATE_HIDDEN when never set, since that member is the enum's zero value.
    /// </summary>
    public AchievementState State;
    public string InternalId;
    public string GpId;
    public string IosId;
    public int TotalSteps;
    public int ActualStep;
    public string AchievementName;
    public bool IsIncremental;
    public List<AchievementStep> Steps;
}
