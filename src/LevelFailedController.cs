/*
 * Shows the level-failed popup as a UI window. InstantiateLevelFailed loads one of two prefabs
 * from Resources; for the additive one it copies the flags and calls ApplyData, then parents
 * either popup under the LevelEndPopups object at unit scale and zero local position. Start
 * registers the static Instance and opens the window, saving the current game state; OnDestroy
 * clears Instance and closes the window, restoring that state.
 */
using ui;
using UnityEngine;

public class LevelFailedController : UIWindow
{
    private const string CHAIN_MATCH_LOCALIZATION_KEY      = "Chain_Match_Description_In_Level_Failed";
    private const string ASSOC_CHAIN_MATCH_LOCALIZATION_KEY= "AssociateChain_Match_Description_In_Level_Failed";
    
    private const string LEVEL_FAIL_PATH                    = "Prefabs/LevelFailedPrefab";
    private const string ADDITIVE_LEVEL_FAIL_PATH           = "Prefabs/LevelFailedAdditivePrefab";

    public bool NeedAdditionalLevelFailed;
    public bool NeedAssociateChain;
    
    public UILabel ChainMatchDescription;
  
    /// <summary>
    /// Set by each popup's Start and cleared by any popup's OnDestroy.
    /// </summary>
    public static LevelFailedController Instance;
    
    // Use this for initialization
    private void Start ()
    {
        Instance = this;

        CreateUiWindow ();
    }

    private void OnDestroy ()
    {
        Instance = null;
        
        CloseUiWindow ();
    }
    
    //тут у нас 2 попапа лузовых, обычный где можно пройти и опять, и донаторский (который есть везде) - там можно или пройти, или сменить уровень,
    public static void InstantiateLevelFailed (bool needAdditionalWindow, bool needAssociateChainDescript)
    {
        //если нет необходимости создавать "необычный" попап (типа AssociateChain), то создаём обыкновенный 
        if(!needAdditionalWindow)
        {
            // The plain popup is only instantiated and placed; no flags are set and ApplyData is
            // not called.
            GameObject levelFailed = Instantiate<GameObject>((GameObject) Resources.Load (LEVEL_FAIL_PATH));
            levelFailed.transform.parent         = GameObject.Find ("LevelEndPopups").transform;
            levelFailed.transform.localScale     = Vector3.one;
            levelFailed.transform.localPosition  = Vector3.zero;
            
            
        }else
        {
            
            GameObject additionLevelFailed = Instantiate<GameObject>((GameObject) Resources.Load (ADDITIVE_LEVEL_FAIL_PATH));
            
            LevelFailedController levelFailedController    = additionLevelFailed.GetComponent<LevelFailedController> ();
          
            //можно было бы брать из префаба, но ладно, будем перебрасывать в переменные
            levelFailedController.NeedAdditionalLevelFailed = needAdditionalWindow;
            levelFailedController.NeedAssociateChain        = needAssociateChainDescript;
        
            //вызываем метод, который определяет, что долно быть в попапе - на экран выводится только нужная информация
            levelFailedController.ApplyData ();
        
            additionLevelFailed.transform.parent         = GameObject.Find ("LevelEndPopups").transform;
            additionLevelFailed.transform.localScale     = Vector3.one;
            additionLevelFailed.transform.localPosition  = Vector3.zero;
           
        }
    }

    public override void CloseUiWindow ()
    {
        base.CloseUiWindow ();
        ObjectsManager.UiManager.GameStateNow = ObjectsManager.UiManager.PreviousGameState;
    }
    
    
    public void ApplyData ()
    {
        // Only the additional popup changes the text: it uses the associate-chain key when
        // NeedAssociateChain is set and the plain chain key otherwise.
        if (NeedAdditionalLevelFailed)
        {
            if (NeedAssociateChain)
            {
                ChainMatchDescription.text = Language.Get (ASSOC_CHAIN_MATCH_LOCALIZATION_KEY);
            }else
            {
                ChainMatchDescription.text = Language.Get (CHAIN_MATCH_LOCALIZATION_KEY);
            }
        }
    }
    
    
    public override void CreateUiWindow (bool needAnimation = true)
    {
        // The needAnimation argument is not used; the base call always animates.
        base.CreateUiWindow (true);
        
        // The state saved here is what CloseUiWindow restores, so the two calls must stay paired.
        ObjectsManager.UiManager.PreviousGameState = ObjectsManager.UiManager.GameStateNow;
        ObjectsManager.UiManager.GameStateNow = ui.UIManager.GameState.LevelInfoInGame;
        
    }

    private void OnEnable ()
    {
        // Plays the popup-open sound and tells the pause button to deactivate each time the popup
        // becomes enabled.
        ObjectsManager.AudioManager.InstanceSound (AudioManager.SoundsType.PopUpOpen);
        Messenger.Broadcast (Pause.MessageDeActivatePauseBtn);
    }
}
