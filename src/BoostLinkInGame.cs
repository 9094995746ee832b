using UnityEngine;
using Core.Data;
using DG.Tweening;

/// <summary>
/// In-game slot icon for one boost; a lock overlay shrinks as the boost recovers and clicks are
/// passed to the panel only when available.
/// </summary>
public class BoostLinkInGame : MonoBehaviour 
{
    /// <summary>
    ///  Это используется для указания, к какому слоту относится данный UI элемент.
    /// </summary>
    public int SlotNumber;

    private const string ICONS_PATH = "boostsIcons/";

    private const string GLOW_PATH = "BoostLingGlow";

    /// <summary>
    /// Иконка буста
    /// </summary>
    public UITexture Icon;
    /// <summary>
    /// Счетчик количества бустов
    /// </summary>
    public UILabel CounterLabel;
    public BoostsToolsPanel Parent;

    /// <summary>
    /// // Данные по бусту .
    /// </summary>
    private BoostData _thisBoost; //данные по бусту

    /// <summary>
    /// Спрайт закрытости буста для покупки
    /// </summary>
    public UISprite LockedSprite;

    /// <summary>
    /// Спрайт на заднем фоне закрытости буста для покупки
    /// </summary>
    public UISprite BackLockedSprite;

    private GameObject _glow;

    bool _forLockedSetted;
    bool _forUnlockSetted;

    // Use this for initialization
    void Awake()
    {
        Icon = GetComponentInChildren<UITexture>();
        // Only slots below 4 get a glow, so PlayGlowAnimation does nothing for others.
        if (SlotNumber < 4)
        {
            InstantiateGlow();
        }
    }

    private void InstantiateGlow()
    {
        _glow = Instantiate(Resources.Load(GLOW_PATH) as GameObject);
        _glow.transform.parent = transform;
        _glow.transform.localScale = Vector3.one * 0.5f;
        _glow.transform.localPosition = Vector3.zero;
        _glow.SetActive(false);
        // Registered with the map's particles in addition to being parented here.
        ObjectsManager.AddParticleOnMap(_glow);
    }

    public void PlayGlowAnimation()
    {
        if (_glow == null)
        {
            return;
        }
        _glow.SetActive(true);
        // The glow shows for 1.5 seconds; a second call inside that window leaves two pending
        // hides.
        Invoke("GlowAnimationCompleted", 1.5f);
    }

    private void GlowAnimationCompleted()
    {
        if (_glow == null)
        {
            return;
        }
        _glow.SetActive(false);
    }

    /// <summary>
    /// обновляет счетчик количества буста
    /// </summary>
    public void UpdateCounter()
    {
        int count = 0;
        if (ObjectsManager.MainController.userBoosts.ContainsKey(_thisBoost.UniqueBoostKey))
        {
            count = ObjectsManager.MainController.userBoosts[_thisBoost.UniqueBoostKey];
        }
        // The label is only hidden when the user has stock; zero or a missing key leaves it
        // unchanged.
        if (count > 0)
        {
            CounterLabel.gameObject.SetActive(false);
        }
        else
        {

        }
    }

    /// <summary>
    /// // Обновляет данные по бусту и картинку
    /// </summary>
    /// <param name="boostData"> // Данные по бусту </param>
    public void ApplyData(BoostData boostData)
    {
        _thisBoost = boostData;
        Mlog.Log(_thisBoost.Name + " " + _thisBoost.ActualRang);
        // Uses the current rank's icon, so ActualRang must be at least 1 and within Rangs.
        Icon.mainTexture = Resources.Load(ICONS_PATH + boostData.Rangs[boostData.ActualRang - 1].IconName) as Texture;
        LockedSprite.spriteName = _thisBoost.Rangs[_thisBoost.ActualRang - 1].IconName + "-locked";
    }

    /// <summary>
    /// These flags make the fill reset run once per state change instead of every frame.
    /// </summary>
    void SetIconForAvaliable()
    {
        if (_forUnlockSetted)
        {
            return;
        }
        _forUnlockSetted = true;
        _forLockedSetted = false;
        LockedSprite.fillAmount = 0;
        BackLockedSprite.fillAmount = 0;
    }

    void SetIconForLocked()
    {
        if (_forLockedSetted)
        {
            return;
        }
        _forLockedSetted = true;
        _forUnlockSetted = false;
        LockedSprite.fillAmount = 1;
        BackLockedSprite.fillAmount = 1;
    }

    // Update is called once per frame
    void Update()
    {
        // Needs ApplyData before the first frame, since _thisBoost is read here.
        if (!_thisBoost.Avaliable)
        {
            // Получаем прогресс восстановления
            BoostRecoveryParams _recoveryData = ObjectsManager.BoostsRecoveryManager.GetRecoveryParamsForBoost(_thisBoost);
            if (_recoveryData != null)
            {
                // Overlay covers the unrecovered part: 30 percent recovered gives fill 0.7.
                float _needFillAmount = 1 - _recoveryData.RecoveryPercent;
                _forUnlockSetted = false;
                LockedSprite.fillAmount = _needFillAmount;
                BackLockedSprite.fillAmount = _needFillAmount;
            }
            else
            {
                // With no recovery data the icon is shown fully locked.
                SetIconForLocked();
            }
        }
        else
        {
            SetIconForAvaliable();
        }
    }

    void OnDestroy()
    {
    }

    /// <summary>
    /// Клик по кнопке
    /// </summary>
    void OnClick()
    {
        // Если буст доступен, тогда отправляем передачу уникального ключа выбранного буста в "BoostsToolsPanel". 
        if (_thisBoost.Avaliable)
        {
            Parent.ClickBoostLinq(_thisBoost);
        }
    }
}
