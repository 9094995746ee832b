/*
 * Facebook button on the level-completed window. The label shows login text or share text
 * depending on the social manager's login state. Update polls that state every frame: the first
 * time it sees a login, it switches to share mode and shows the leaderboard. A click shares when
 * logged in; otherwise it starts a Facebook connection and closes the connect window if one is
 * open.
 */
using UnityEngine;
using Core.Data;

public class FBButtonOnLevelCompleted : MonoBehaviour
{

    public UILabel _Label;

    private bool _isLogIn;
    public string notLogInText;
    public string isLigInText;

    private SocialNetManager _socialNetManager;

    public LeaderBoardController _LeaderBoardController;
    public levelCompletedWinManager LevelCompletedController;
    public ChangeAllElementsDepth DepthController;

    private bool _lbStartLoad = false;
	// Use this for initialization
	void Start () {

        ObjectsManager.FBLogInButtonDepthController = DepthController;

        notLogInText = Language.Get("popup_levelCompleted_btn_FBLogin");
        isLigInText = Language.Get("popup_levelCompleted_btn_FBShare");

	   
        _socialNetManager = SocialNetManager.GetSocialNetManager();
        

        // The label is set here only for the first frame; Update takes over afterwards.
        if (_socialNetManager.IsLogin)
        {
            _isLogIn = true;
            _Label.text = isLigInText;
        }
        else
        {
            _Label.text = notLogInText;
        }
    }
	
	// Update is called once per frame
	void Update () {

        // _lbStartLoad makes this block run once, even though login is polled every frame. If the
        // player was already logged in at Start, it runs on the first Update and shows the
        // leaderboard straight away.
        if (_socialNetManager.IsLogin && !_lbStartLoad)
        {
            _lbStartLoad = true;
            _isLogIn = true;
            _Label.text = isLigInText;
            LevelCompletedController.LeaderBoard.SetActive(true);
            
        }
	}

    void OnClick()
    {
        ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ButtonStandart);

        if (_isLogIn)
        {
            _socialNetManager.FbShare("levelCompleted",string.Empty);
        }
        else
        {
            // The connection result is not awaited here. A later login is picked up by the polling
            // in Update, which flips _isLogIn, so the next click shares.
            SocialNetManager.TryConnectToFb();
            if (ObjectsManager.ConnectToFbWindow != null)
            {
                ObjectsManager.ConnectToFbWindow.ClosePopUp();
            }
        }
    }
}
