/*
 * Drives a bonus-level bar whose sprite fill tracks a level. ChangeValue sets the target level and
 * fill fraction. Update animates the fill up toward that target and then, for speed or multi match
 * bars, drains it against the grid controller's wait timers. A particle effect is kept at the
 * bar's leading edge by mapping the fill amount onto a row of points computed once in Start.
 * ChangeDepth and backDepth raise this widget and its companion elements by one shared offset and
 * later lower them by it, so they are meant to be called as a pair.
 */
using UnityEngine;
using System.Collections.Generic;
using Core;

public class BonusMatchScaleController : MonoBehaviour {

    public UILabel labelNumber;

    public UISprite ScalePanel;

    /// <summary>
    /// Target fill fraction set by ChangeValue; Update moves ScalePanel.fillAmount up to it.
    /// </summary>
    float needFillAmount;

    public TweenAlpha TweenAlpha;
    /// <summary>
    /// needFillAmountAnim stays true while the fill is still rising; needFillAmountBack becomes
    /// true once the target is reached and turns on the timer-driven drain in Update.
    /// </summary>
    bool needFillAmountAnim;
    bool needFillAmountBack;

    public bool isSpeedMatch;

    private int counterForFue;

    private int oldDepth;
    /// <summary>
    /// Offset applied by the last ChangeDepth; backDepth subtracts this same value, so a second
    /// ChangeDepth before backDepth replaces it.
    /// </summary>
    private int deltaDepth;

    public List<GameObject> _otheElements;

    public bool ItIsChain;
    public bool ItIsAssociateChain;
    public int MaxChain;
    public int MaxAssociateChain;

    public FxController ParticlesEffect;
    private Transform _particlesEffect;
    public Vector3 Center;
    public float Radius;
    private List<Vector3> _progressBarPoss;
    private float _theta_scale = 0.05f;

    float _delayTime;
    float _lastFillAmount;

    float _maxVal;

    /// <summary>
    /// Last level passed to ChangeValue, used to ignore repeated calls with the same level.
    /// </summary>
    float _needVal;

    Core.Data.ParamsData _paramsData;

    bool _needMoveParticles;


    private Animator _animator;

    void Awake()
    {
        // Seeding 1 lets the following ChangeValue(1, 0) pass its same-level check, so the bar
        // starts empty, faded out and labelled 0.
        _needVal = 1;
        ChangeValue(1, 0);
    }

    void Start()
    {
        if (ParticlesEffect != null)
        {
            _particlesEffect = ParticlesEffect.transform;
        }
        _paramsData = Core.Managers.GameDataManager.GetInstance().paramData;
        CalculateProgressBarPoints();
        // Chain bars return before _delayTime is set; Update also returns before the drain code
        // for them, so their zero delay is never read.
        if (ItIsChain || ItIsAssociateChain)
        {
            return;
        }
        if (isSpeedMatch)
        {
            _delayTime = _paramsData.SpeedMatchDelaySeconds;
        }
        else
        {
            _delayTime = _paramsData.MultiMatchDelaySeconds;
        }
    }

    public Vector3 StartLinePos;
    public Vector3 EndLinePos;

    private Vector3 GetPosForProgressBarParticles()
    {
        // Fill is rounded to a whole percent, then scaled to a point index: with 201 points and
        // fill 0.25, val is 25 and need is round(2.01 * 25) = 50; for a full bar the clamp turns
        // 201 into the last index, 200.
        int val = Mathf.RoundToInt(ScalePanel.fillAmount * 100);
        int need = Mathf.RoundToInt((_progressBarPoss.Count / 100f)*val);
        need = Mathf.Clamp(need, 0, _progressBarPoss.Count-1);
        return _progressBarPoss[need];
    }

    void Update()
    {
        if (ParticlesEffect != null)
        {
            if (_needMoveParticles)
            {
               _particlesEffect.localPosition = GetPosForProgressBarParticles();
            }
        }
        if (needFillAmountAnim)
        {
            // Reaching the target ends the rise and arms the drain; a fill already above a lower
            // target also stops here and is not lowered.
            if (ScalePanel.fillAmount >= needFillAmount)
            {
                needFillAmountAnim = false;
                
                if (!needFillAmountBack) 
                {
                    needFillAmountBack = true;
                }
            } 
            else
            {
                if (_animator != null)
                {
                      _animator.enabled = true;
                    _animator.Play("PlayAnimation");
                }
                // The Lerp factor is deltaTime * 65; at 60 fps that is about 1.08, which Lerp
                // clamps to 1, so the fill lands on the target in a single frame.
                ScalePanel.fillAmount = Mathf.Lerp(ScalePanel.fillAmount, needFillAmount, Time.deltaTime * 65);
                if (ParticlesEffect != null)
                {
                    ParticlesEffect.PlayFX();
                }
            }
        }
        if (ItIsChain || ItIsAssociateChain)
        {
            return;
        }
        if (needFillAmountBack && ParamsManager.NeedTimers)
        {
            float _lastTime = 0;
            if (isSpeedMatch)
            {
                _lastTime = ObjectsManager.GridController.WaitTimeSpeedMatch;
            }
            else
            {
                _lastTime = ObjectsManager.GridController.WaitTimeMultyMatch;
            }
            // The drain scales the target by the unspent share of the delay: with a delay of 4 and
            // a wait time of 1, fill = (1 - 0.25) * needFillAmount, three quarters of the target.
            ScalePanel.fillAmount = (1 - _lastTime / _delayTime) * needFillAmount;
        }
    }

    public void ChangeValue(float maxLevel, float nowLevel)
    {
        if (_needVal == nowLevel)
        {
            return;
        }
        if (_animator != null)
        {
            _animator.enabled = false;
        }
        _maxVal = maxLevel;
        _needVal = nowLevel;
        // At level 5 or above, achievement progress is added on every level change; speed match
        // bars report one key, plain multi match bars the other, and chain bars report none.
        if (nowLevel >= 5)
        {
            if (isSpeedMatch)
            {
                AchievementsManager.AddProgressToAchievement("reach_sm_to_5", string.Empty);
            }else
            if (!ItIsAssociateChain && !ItIsChain)
            {
                AchievementsManager.AddProgressToAchievement("reach_mm_to_5", string.Empty);
            }
        }
        this.TweenAlpha.enabled = true;
        this.TweenAlpha.duration = 0.7f;
     
        // Level zero empties the bar instantly and fades it out instead of animating.
        if (nowLevel == 0)
        {
            needFillAmount = 0;
            this.TweenAlpha.duration = 0.7f;
            this.TweenAlpha.PlayReverse();
            
            ScalePanel.fillAmount = needFillAmount;
        }
        else
        {
            // For chain bars the passed maximum is replaced, with MaxChain winning if both flags
            // are set; for example, level 3 with MaxChain 6 gives a target of 0.5.
            if (ItIsAssociateChain)
            {
                maxLevel = MaxAssociateChain;
            }
            if (ItIsChain)
            {
                maxLevel = MaxChain;
            }
            needFillAmount = nowLevel / maxLevel;
            needFillAmountAnim = true;
            needFillAmountBack = false;
            this.TweenAlpha.PlayForward();
        }
        labelNumber.text = nowLevel.ToString();
    }

    public void ChangeValCompleted()
    {

    }

    /// <summary>
    /// Only the first of UISprite, UILabel or UITexture found on this object gets the new depth;
    /// with none of them, oldDepth stays 0 and every companion is still shifted by the full depth.
    /// </summary>
    public void ChangeDepth(int depth)
    {
        oldDepth = 0;
        if (this.GetComponent<UISprite>() != null)
        {
            oldDepth = this.GetComponent<UISprite>().depth;
            this.GetComponent<UISprite>().depth = depth;
        }
        else if (this.GetComponent<UILabel>() != null)
        {
            oldDepth = this.GetComponent<UILabel>().depth;
            this.GetComponent<UILabel>().depth = depth;
        }
        else if (this.GetComponent<UITexture>() != null)
        {
            oldDepth = this.GetComponent<UITexture>().depth;
            this.GetComponent<UITexture>().depth = depth;
        }
        // Example: an own depth of 10 and ChangeDepth(12000) give deltaDepth 11990, which is then
        // added to each element in _otheElements.
        deltaDepth = depth - oldDepth;
        foreach (var g in _otheElements)
        {

            if (g.GetComponent<UISprite>() != null)
            {
                g.GetComponent<UISprite>().depth += deltaDepth;
            }
            else if (g.GetComponent<UILabel>() != null)
            {
                g.GetComponent<UILabel>().depth += deltaDepth;
            }
            else if (g.GetComponent<UITexture>() != null)
            {
                g.GetComponent<UITexture>().depth += deltaDepth;
            }
        }
    }

    /// <summary>
    /// Builds 201 evenly spaced points from StartLinePos along +x over the start-to-end distance,
    /// keeping y and z from StartLinePos, so only that distance is taken from EndLinePos; then lets
    /// Update move the particles.
    /// </summary>
    void CalculateProgressBarPoints()
    {
        _progressBarPoss = new List<Vector3>();
        var _pts = new List<Vector3>();
        int count = 200;
        float dist = 1;
        
            dist = Vector3.Distance(EndLinePos, StartLinePos);
        
        float _x = dist / count;
        for (int i = 0; i <= count; i++)
        {
            Vector3 pos = new Vector3(StartLinePos.x + _x * i, StartLinePos.y, StartLinePos.z);
            _progressBarPoss.Add(pos);
        }
        _needMoveParticles = true;
    }

    /// <summary>
    /// Undoes ChangeDepth by subtracting the stored deltaDepth from this widget and from each
    /// companion.
    /// </summary>
    public void backDepth()
    {
        if (this.GetComponent<UISprite>() != null)
        {
            this.GetComponent<UISprite>().depth -= deltaDepth;
        }
        else if (this.GetComponent<UILabel>() != null)
        {
            this.GetComponent<UILabel>().depth -= deltaDepth;
        }
        else if (this.GetComponent<UITexture>() != null)
        {
            this.GetComponent<UITexture>().depth -= deltaDepth;
        }

        foreach (var g in _otheElements)
        {

            if (g.GetComponent<UISprite>() != null)
            {
                g.GetComponent<UISprite>().depth -= deltaDepth;
            }
            else if (g.GetComponent<UILabel>() != null)
            {
                g.GetComponent<UILabel>().depth -= deltaDepth;
            }
            else if (g.GetComponent<UITexture>() != null)
            {
                g.GetComponent<UITexture>().depth -= deltaDepth;
            }
        }
    }
}
