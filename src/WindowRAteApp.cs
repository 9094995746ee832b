#define FUSE_SDK


using UnityEngine;
using System.Linq;

public class WindowRAteApp : UIWindow
{
    private const string PREFAB_PATH = "UI/RateAppWindow";
    private const string LOCALIZATION_PATH = "LocalizationFuseKeys";
    private const string KEY_FOR_SAVE_LAST_LEVEL_BEFORE_RATE = "KEY_FOR_SAVE_LAST_LEVEL_BEFORE_RATE";
    private const string ATTEMS_FOR_RATE_APP_COUNTER_SAVE_KEY = "ATTEMS_FOR_RATE_APP_COUNTER_KEY";

    public UILabel Description;
    public UILabel LabelButtonRate;
    public UILabel LabelButtonNo;

    public UILabel LabelTag;

    public int NowLevel;

    public string[] AllowLanguages;
    
    private static void CreateRateAppWindow(int level)
    {
        GameObject currentRateAppWindow = Instantiate(Resources.Load(PREFAB_PATH)) as GameObject;
        currentRateAppWindow.GetComponent<WindowRAteApp>().NowLevel =level;
        currentRateAppWindow.transform.parent = GameObject.Find("UI Root Settings").transform;
        currentRateAppWindow.transform.localScale = Vector3.one;
        currentRateAppWindow.transform.localPosition = Vector3.zero;
    }

    public static void CheckNeedRateApp(int lastLevel,int starsFromLastLevel)
    {
       
      int lastLevelBeforeRate = SavesManager.LoadValueAsInt(KEY_FOR_SAVE_LAST_LEVEL_BEFORE_RATE);
      int attemsForRateAppCounter = SavesManager.LoadValueAsInt(ATTEMS_FOR_RATE_APP_COUNTER_SAVE_KEY);
		
      Mlog.Log("enable rate app: " + FuseParamsController.EnableRateApp + " LevelCompletedCountBeforeShowRateApp: " + FuseParamsController.LevelCompletedCountBeforeShowRateApp + "last level with rate app: " + lastLevelBeforeRate);
      Mlog.Log("last level: " + lastLevel + " stars from last level: " + starsFromLastLevel +"fuse is connected: "+ FuseSDK.Connected());
      Mlog.Log("levels between rate app: " + FuseParamsController.LevelsBetweenRateApp + " attems: " + attemsForRateAppCounter + " need stars: "+ FuseParamsController.LastLevelWinRequiredSpBetweenFeatureRateapp + " max attems: " + FuseParamsController.MaxAttemsToDisplayRate);
      
      if (!FuseSDK.Connected() || FuseParamsController.EnableRateApp == 0)
		 return;

      if (FuseParamsController.LevelCompletedCountBeforeShowRateApp > lastLevel)
		 return;
		
      if (lastLevelBeforeRate >= lastLevel)
		 return;

      if (FuseParamsController.LevelsBetweenRateApp > lastLevel - lastLevelBeforeRate)
		 return;

      if(starsFromLastLevel < FuseParamsController.LastLevelWinRequiredSpBetweenFeatureRateapp)
		 return;

      if (attemsForRateAppCounter >= FuseParamsController.MaxAttemsToDisplayRate)
		 return;
		
      CreateRateAppWindow(lastLevel);
    }
    
    void Start() {
		
       CreateUiWindow();

       TextAsset localizationTextFile = Resources.Load(LOCALIZATION_PATH) as TextAsset;
       SimpleJSON.JSONNode configJsonNodeAllLocalizations = new SimpleJSON.JSONNode();
       #if FUSE_SDK
       configJsonNodeAllLocalizations = SimpleJSON.JSONNode.Parse(localizationTextFile.text);
       #endif

       string fuseKeyRateDescription = (string)configJsonNodeAllLocalizations["English"]["RateAppDescription"];
       string fuseKeyRateButton = (string)configJsonNodeAllLocalizations["English"]["RateAppButton"];
       string fuseKeyNoButton = (string)configJsonNodeAllLocalizations["English"]["NoButton"];
       string fuseKeyTag = (string)configJsonNodeAllLocalizations["English"]["Tag"];


		string systemLanguage = Application.systemLanguage.ToString();
		
       if(LocalizationController.IsChineseSimplified) systemLanguage = SystemLanguage.ChineseSimplified.ToString();
       if(LocalizationController.IsChineseTraditional) systemLanguage = SystemLanguage.ChineseTraditional.ToString();
		
		
       if (AllowLanguages.Contains(systemLanguage) && FuseSDK.Connected())
       {
           fuseKeyRateDescription = (string)configJsonNodeAllLocalizations[systemLanguage]["RateAppDescription"];
           fuseKeyRateButton = (string)configJsonNodeAllLocalizations[systemLanguage]["RateAppButton"];
           fuseKeyNoButton = (string)configJsonNodeAllLocalizations[systemLanguage]["NoButton"];
           fuseKeyTag = (string)configJsonNodeAllLocalizations[systemLanguage]["Tag"];
           
       }
       
       Mlog.Log("ds: "+ fuseKeyRateDescription + " bt: "+  fuseKeyRateButton);

#if FUSE_SDK
       Description.text = FuseSDK.GetGameConfigurationValue(fuseKeyRateDescription);
       LabelButtonRate.text = FuseSDK.GetGameConfigurationValue(fuseKeyRateButton);
       LabelButtonNo.text = FuseSDK.GetGameConfigurationValue(fuseKeyNoButton);
       LabelTag.text = FuseSDK.GetGameConfigurationValue(fuseKeyTag);
#endif
		
      int attemsForRateAppCounter = SavesManager.LoadValueAsInt(ATTEMS_FOR_RATE_APP_COUNTER_SAVE_KEY);
      attemsForRateAppCounter++;
      SavesManager.SaveParameter(ATTEMS_FOR_RATE_APP_COUNTER_SAVE_KEY,attemsForRateAppCounter);
		
    }
	
	public override void CreateUiWindow(bool needAnimation = true)
	{
		ObjectsManager.DeActiveParticlesOnMap();
		
		base.CreateUiWindow ();
        
        ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.PopUpOpen);
		
	}
	
	public override void CloseUiWindow()
	{
		SavesManager.SaveParameter(KEY_FOR_SAVE_LAST_LEVEL_BEFORE_RATE, NowLevel);
		WindowClosedCallBack = DestroyWindow;
		base.CloseUiWindow();
		
	}
	
	private void DestroyWindow()
	{
		Destroy(gameObject);
        if(ObjectsManager.UiManager.ActiveWindowsInGame.Count == 0)
          ObjectsManager.ActivateParticlesOnMap();
	}

    public void Rate()
    {        
        ObjectsManager.RaltaRixController.TrackEventRateApp(1);
        FuseAnaliticsTrackController.TrackRateApp();

        string application_url = string.Empty;
        if (Application.platform == RuntimePlatform.Android)
        {
#if FUSE_SDK
           application_url = FuseSDK.GetGameConfigurationValue("android_application_url");
#endif
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
#if FUSE_SDK
           application_url = FuseSDK.GetGameConfigurationValue("ios_app_url");
#endif
        }

        Application.OpenURL(application_url);

        CloseUiWindow();
    }

}
