using System.Linq;
using Core.Data;
using Core.Managers;
using UnityEngine;

/// <summary>
/// Контроллер окна, информирующего о разблокировке или улучшении буста.
/// </summary>
public class BoostUnlockedWindowController : UIWindow
{
    /// <summary>
    /// Keys are appended to a boost's unique key to record shown windows in saves.
    /// </summary>
    public static string BoostUnlockShow = "boostUnlockShow";
    public static string BoostFueShowed = "boostFueShowed231";
    public static string BoostUnlockShowFue = "boostUnlockShowFue";
    public static string BoostUpRangKey = "boostUpRangKey";

    /// <summary>
    /// Путь для загрузки спрайтов, отвечающих за иконки бустов.
    /// </summary>
    public string IconsFolderPath;

    private GameDataManager _dataManager;
    private BoostData _boostData;

    /// <summary>
    /// Иконка буста
    /// </summary>
    public UITexture BoostIcon;
    public UITexture PreviosIcon;

    /// <summary>
    /// Контроллер, генерирующий описание для бустов
    /// </summary>
    public BoostUnlockDescriptionController BoostDescriptionController;
    public bool IsUpRangWindow;

    /// <summary>
    /// Текстовое поле для отображения имени буста.
    /// </summary>
    public UILabel BoostName;

    /// <summary>
    /// Текстовое поле для отображение описания буста.
    /// </summary>
    public UILabel BoostDescription;

    [SerializeField]
    private BoostIconAnimationsController[] _iconAnimationsControllers;

    public UILabel PreviosBoostName;
    public UILabel PreviosBoostDescription;

    bool _needPlaySoundOnEnable;

    /// <summary>
    /// The unlock sound is created here once; OnEnable and OnDisable only pause and resume it.
    /// </summary>
    private void Start()
    {
        ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.UnlockBoost);
        ObjectsManager.AudioManager.UnPauseBoostWindowSound();
        CreateUiWindow(true);
    }

    /// <summary>
    /// Запускаем звук, если окно включилось.
    /// </summary>
    private void OnEnable()
    {
        ObjectsManager.AudioManager.UnPauseBoostWindowSound();
    }

    /// <summary>
    /// Сопровождение выключением звука.
    /// </summary>
    private void OnDisable()
    {
        ObjectsManager.AudioManager.PauseBoostWindowSound();
    }

    /// <summary>
    /// Применить данные по бусту.
    /// </summary>
    /// <param name="_boost">Текущие данные по бусту</param>
    public void ApplyData(BoostData _boost)
    {
           _boostData = _boost;

           // ActualRang is 1-based, so the current rank is at ActualRang - 1.
           BoostName.text = _boostData.Rangs[_boostData.ActualRang - 1].RangName;
           // Если разблокировка
           if (!IsUpRangWindow)
           {
               FuseAnaliticsTrackController.TrackUnlockPower(_boostData.UniqueBoostKey, 1);
               // Получаем ключ про трекинг ачивок
               string _key = string.Empty;
               // Ids without a case leave the key empty, which is still passed on.
               switch (_boostData.Id)
               {
                    case 2:
                    _key = "unlock_freeze_power_achiev";
                        break;
                    case 3:
                        _key = "unlock_destruct_power_achiev";
                        break;
                    case 4:
                        _key = "unlock_sm_power_achiev";
                        break;
                    case 5:
                        _key = "unlock_metamorphose_power_achiev";
                        break;
                    case 6:
                        _key = "unlock_explosive_power_achiev";
                        break;
               }
               AchievementsManager.AddProgressToAchievement(_key, string.Empty);

               BoostDescriptionController.ApplyText(_boostData.Rangs[_boostData.ActualRang - 1].LevelForUpRang.ToString(), false);
               // Saved so this boost's unlock window is recorded as shown.
               SavesManager.SaveParameter(_boostData.UniqueBoostKey + BoostUnlockShow, bool.TrueString);
           }
           // Если это окно улучшения 
            else
           {
               // A rank-up window needs a previous rank, so ActualRang must be at least 2 here.
               PreviosIcon.mainTexture = Resources.Load(IconsFolderPath + _boostData.Rangs[_boostData.ActualRang - 2].IconName) as Texture;
               BoostDescriptionController.ApplyText(_boostData.Rangs[_boostData.ActualRang - 1].LevelForUpRang.ToString(), true);

               FuseAnaliticsTrackController.TrackUnlockPower(
  _boostData.UniqueBoostKey, _boostData.ActualRang);
               // The rank number is part of the key, so each rank-up is recorded separately.
               SavesManager.SaveParameter(_boostData.UniqueBoostKey+ BoostUpRangKey + _boostData.ActualRang, "true");
           }       
           // Перебираем все контроллеры эффектов в иконках бустов и активируем необходимый
           foreach (var item in _iconAnimationsControllers)
           {
               // Only the first controller that lists the rank's Uid is activated.
               if (item.UidsForEffect.Contains(_boostData.Rangs[_boostData.ActualRang - 1].Uid))
               {
                   item.gameObject.SetActive(true);
                   item.Icon.spriteName = _boostData.Rangs[_boostData.ActualRang - 1].IconName;
                   break;
               }
           }
    }

    /// <summary>
    /// Запрос на закрытие окна
    /// </summary>
    public override void CloseUiWindow()
    {
        // Level blocking ends when the window starts to close, before it is destroyed.
        ParamsManager.NeedBlockLevels = false;
        // Set before the base close so the window is unloaded once closing finishes.
        WindowClosedCallBack = DestroyWindow;
        base.CloseUiWindow();
    }

    void DestroyWindow()
    {
        if (ObjectsManager.GiftsavailabilityControllerl != null)
        {
            ObjectsManager.GiftsavailabilityControllerl.UpdateGiftButton();
        }
        ui.UIManager.GetUiManager().UnloadBoostUnlockedWindow(gameObject);
    }

    /// <summary>
    /// Событие нажатия кнопки Ок
    /// </summary>
    public void OkButtonClick()
    {
        CloseUiWindow();
    }
}
