/// <summary>
/// Records one step of an incremental achievement: its Id and whether it is unlocked.
/// </summary>
public class AchievementStep
{
    #region Vars

    public bool StepUnlocked;
    public string Id;

    #endregion

}
