using Core.Data;
using UnityEngine;

/// <summary>
/// Window for a level that needs more than the previous level to open: it shows the stars and
/// friends the level asks for and the stars the player has.
/// </summary>
public class AdditionalUnlockLevelController : MonoBehaviour
{
    public LevelData _LevelData;
    public levelPointerController _LevelPointerController;

    public UILabel StarsNeedLabel;
    public UILabel FriendsNeedLabel;
    public UILabel UserStarsLabel;

    /// <summary>
    /// Called by MapResizer once _LevelData and _LevelPointerController are set.
    /// </summary>
    public void StartInit()
    {
        if (StarsNeedLabel != null)
        {
            StarsNeedLabel.text = _LevelData.starsForUnlock.ToString();
        }
        if (FriendsNeedLabel != null)
        {
            FriendsNeedLabel.text = _LevelData.friendsForUnlock.ToString();
        }
        if (UserStarsLabel != null && ObjectsManager.MainController != null)
        {
            UserStarsLabel.text = ObjectsManager.MainController.AllUserStars.ToString();
        }
    }
}
