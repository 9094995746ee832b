/*
 * Global static registry through which scene components find each other: a component assigns its
 * own field, as TilesPoolManager and IAPItemsManager do, and other code reads it. Besides
 * references, it maps level numbers to scene names and fans out a price-update event. It also
 * tracks map particle objects so they can be shown or hidden as a group. Particles are hidden when
 * a window is open in UiManager, and they are not re-shown while a FUE controller is registered.
 */
using System;
using Core.Managers;
using FUE;
using System.Collections.Generic;
using UnityEngine;

public static class ObjectsManager
{
    public const bool CheatMode = false;

    public static BoostsRecoveryManager BoostsRecoveryManager;

    public static FUEController FueController;

    public static AudioManager AudioManager;

    public static GridController GridController;

    public static Controllers.CameraController CameraController;

    public static Controllers.GameController GameController;

    public static flyingEffectsController FlyingEffectsController;

    public static MainController MainController;

    public static ui.UIManager UiManager;

    public static LivesController LivesController;

    public static ZalrizoSDKController ZalrizoSdkController;

    public static FUEMANAGER Fuemanager;

    public static TilesPoolManager TilesPoolManager;

    public static Task_hightlightForFue TaskHightlightForFue;

    public static SocialNetManager SocialNetManager;

    public static GiftsavailabilityController GiftsavailabilityControllerl;

    public static OpenBoostsMenuButton ButtonForOpenBoostsMenu;
    public static ChangeAllElementsDepth FBLogInButtonDepthController;

    public static ConnectToFBWindow ConnectToFbWindow;

    public static levelCompletedWinManager LevelCompletedWinManager;

    public static SettingMenu SettingsMenu;

    public static taskPanelController TaskPanelController;

    public static LocationAmbientController LocationAmbientController;

    public static LocalNotificationController LocalNotificationController;

    public static IAPItemsManager IapItemsManager;

    public static IapManager IapManager;

    public static BoostsToolsPanel BoostsToolsPanel;

    public static RaltaRixController RaltaRixController;

    public static HasOffersController HasOffersController;

    public static int MaxLevel;

    public static AdsManager AdsManager;

    public static MessengesController MessengesController;

    public static int AverageFpsOnTutorial = 0;


    public static mainMapUI MapUiController;

    public static DataLoaderFromArena DataLoaderFromArena;

    public static GameObject WaitForStorePanel;

    public static newShopController ShopController;

    public static levelCompletedController LevelCompletedController;

    public static GameObject StarFromLevelAnim;

    public static GameObject CoinFromLevelAnim;

    public static MessengesWindowController MessengesWindow;

    public static DailyBonusController DailyBonusController;

    public static ZalrizoSplashScreenController SplashScreenController;

    /// <summary>
    /// Levels below 51 map to loc1, and 51 and above, e.g. 51 itself, map to Scene_snow, the same
    /// cutoff LocationsManager applies to marker ids.
    /// </summary>
    public static string GetLevelNameForLevelData(int levelN)
    {
        if (levelN < 51)
        {
            return "loc1";
        }
        else
        {
            return "Scene_snow";
        }
    }

    public delegate void UpdatePrice();
    public static event UpdatePrice CallBackForUpdatePrice;
    /// <summary>
    /// Invokes every subscriber; with none subscribed, the null check makes this a no-op.
    /// </summary>
    public static void UpdatePrices()
    {
        if (CallBackForUpdatePrice != null)
        {
            CallBackForUpdatePrice();
        }
    }

    /// <summary>
    /// Registered map particles. Entries compare equal to null once destroyed, which is why each
    /// loop checks before calling SetActive.
    /// </summary>
    private static List<GameObject> _particlesOnMap = new List<GameObject>(); 
    public static void ActivateParticlesOnMap()
    {
        // While a FUE controller is registered, this call leaves every particle as it is.
        if (FueController != null) return;

        foreach (GameObject particle in _particlesOnMap)
        {
            if(particle != null)
                particle.SetActive(true);
        }
    }

    public static void DeActiveParticlesOnMap()
    {
        foreach (GameObject particle in _particlesOnMap)
        {
            if (particle != null)
                particle.SetActive(false);
        }
    }

    public static void AddParticleOnMap(GameObject objct)
    {
        // Prunes destroyed windows first, so the count below reflects only windows that still
        // exist.
        UiManager.ActiveWindowsInGame.RemoveAll(item => item == null);

        // The Contains check keeps the list free of duplicates.
        if (!_particlesOnMap.Contains(objct))
        _particlesOnMap.Add(objct);

        // If any window is open, the new particle and all others are hidden; otherwise the new one
        // keeps its current active state.
        if (UiManager.ActiveWindowsInGame.Count > 0)
        {
            DeActiveParticlesOnMap();
        }
    }
}
