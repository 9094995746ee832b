/*
 * Shows the in-level row of boost buttons and lets the player collapse or expand it. Awake
 * registers the panel and calls InitData, which reads per-level slot priorities from a JSON
 * resource and then calls UpdateBoostsInPanel. That method picks the unlocked or owned boosts,
 * sorts them and binds them to BoostSlots in that order. HightLightBoostLink depends on that
 * order, because it uses a boost's index in BoostsForLevel as its slot index. ClickArrow toggles
 * between OpenPanel and HidePanel, both guarded by _canInput, and Update plays a glow on a slot at
 * a fixed interval.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Core.Data;
using Core.Managers;
using DG.Tweening;
using UnityEngine;

public class BoostsToolsPanel : MonoBehaviour
{
    public   Transform Score;
    public   Transform StepsAndTime;
    public   Vector2[] AdditionsSlotsStartPoss;
    public Transform[] AdditionsSlots;
    public string ClipPanelAnimationName = "BoostsPanelAnimation";
    public Animation ClipPanelAnimation;
    public Animation ArrowAnimation;
    public Animation ScoreAnimation;
    public Animation TimeMovesAnimation;
    public float   SlotsGap;
    public Vector2[] ScorePoss;
    public Vector2[] StepsAndTimePoss;
    public BoostLinkInGame[] BoostSlots;
    public Transform ThirdItem;
    /// <summary>
    /// True while the panel is collapsed; ClickArrow reads it to choose between OpenPanel and
    /// HidePanel.
    /// </summary>
    private bool      _itemsIsHide;
    public GameObject Arrow;
    public string     ScoreAnimationName;
    public string     TimeMovesAnimationName;
    public string[] ArrowAnimationsName;
    /// <summary>
    /// Number of boosts shown. With four or more it selects the arrow clip: 4 boosts use
    /// ArrowAnimationsName[0], 6 boosts use ArrowAnimationsName[2].
    /// </summary>
    private int _boostsLength;
    /// <summary>
    /// Cleared while a collapse or expand animation runs, so another arrow click is ignored until
    /// the timed wait sets it back.
    /// </summary>
    private bool _canInput = true;
    private OpenBoostsMenuButton _openBoostsMenuButton;
    private List<Core.Data.BoostData> BoostsForLevel = new List<Core.Data.BoostData>();

    public float BoostsGlowInterval;
    private float _timerForGlow;
    private int _avaliableBoosts;

    /// <summary>
    /// Cleared when a boost is used from the panel; ClickBoostLinq ignores every click while it is
    /// false.
    /// </summary>
    public bool CanInteract;

    void Awake()
    {
        // Overrides any inspector value, so a glow plays every 6 seconds of counted time.
        BoostsGlowInterval = 6;
        ObjectsManager.BoostsToolsPanel = this;
        SavesManager.SaveParameter("help_boost" + BoostUnlockedWindowController.BoostUnlockShow, bool.TrueString);
        Arrow.SetActive(false);
        // Every slot starts hidden and gets this panel as its Parent; UpdateBoostsInPanel
        // re-enables only as many slots as there are boosts.
        foreach (BoostLinkInGame boostSlot in BoostSlots)
        {
            boostSlot.Parent = this;
            boostSlot.gameObject.SetActive(false);
        }

        // InitData reads ObjectsManager.MainController.ActualLevelData.markerId, so the main
        // controller and its level data must already be set when Awake runs.
        InitData();
    }

    /// <summary>
    /// Maps a boost id to its slot priority 1..6 for the current level; UpdateBoostsInPanel gives
    /// priority 6 to ids that are not in the map.
    /// </summary>
    private Dictionary<int,int> _priorityList = new Dictionary<int, int>();

    public void InitData()
    {
        TextAsset data = Resources.Load("params/suitableBoostsData") as TextAsset;
        SimpleJSON.JSONNode n = SimpleJSON.JSONNode.Parse(data.text);
        // Scans every entry whose Level equals the current markerId. Columns boost1..boost6 give
        // the priority, an id of 0 marks an empty column, and the first column naming an id wins:
        // boost1=12 and boost3=12 give id 12 priority 1.
        for (int i = 0; i < n["list"].Count; i++)
        {
            if (n["list"][i]["Level"].AsInt == ObjectsManager.MainController.ActualLevelData.markerId)
            {
                SimpleJSON.JSONClass c = n["list"][i].AsObject;
                for (int j = 1; j < 7; j++)
                {

                    int boostId = c["boost" + j].AsInt;
                    if(boostId == 0)
                        continue;
                    if (!_priorityList.ContainsKey(boostId))
                    {
                        _priorityList.Add(boostId, j);
                    }
                }
            }
        }

        CanInteract = true;
        UpdateBoostsInPanel();
    }

    public void UpdateBoostsInPanel()
    {
        // The list is rebuilt on each call, so calling again after a purchase does not duplicate
        // entries.
        BoostsForLevel = new List<Core.Data.BoostData>();
        foreach (Core.Data.BoostData boost in GameDataManager.GetInstance().boostData)
        {
            bool canAdd = false;

            // canAdd stays false unless the saved unlock flag parses as true; a missing or
            // unparsable value leaves it false.
            if (bool.TryParse(SavesManager.SelectParameter(boost.UniqueBoostKey+ BoostUnlockedWindowController.BoostUnlockShow), out canAdd))
            {
                canAdd = bool.Parse(SavesManager.SelectParameter(boost.UniqueBoostKey + BoostUnlockedWindowController.BoostUnlockShow));
            }

            // A boost is shown if it was unlocked or if userBoosts has any entry for its key,
            // whatever the stored count.
            if (canAdd || ObjectsManager.MainController.userBoosts.ContainsKey(boost.UniqueBoostKey))
            {
                if (_priorityList.ContainsKey(boost.Id))
                {
                    boost.PriorityOnPanel = _priorityList[boost.Id];
                }
                else
                {
                    boost.PriorityOnPanel = 6;
                }
              
                    BoostsForLevel.Add(boost);
              
            }
               
        }

        // With nothing to show, the panel disables itself and the slot and arrow setup below is
        // skipped.
        if (BoostsForLevel.Count == 0)
        {
            this.gameObject.SetActive(false);
            return;
        }
        _boostsLength = BoostsForLevel.Count;
        // When the level has a priority table, boosts are ordered by PriorityOnPanel, so listed
        // ones come first and unlisted ones (priority 6) come last. Otherwise they are ordered by
        // UnlockLevel, lowest first.
        if (_priorityList.Count > 0)
        {
            foreach (BoostData boost in BoostsForLevel)
            {
                Mlog.Log("***Before sort: boost id:" + boost.Id + " prior: " + boost.PriorityOnPanel);
            }
            Mlog.Log("prior count:" + _priorityList.Count);
            BoostsForLevel.Sort((a, b) => a.PriorityOnPanel.CompareTo(b.PriorityOnPanel));
            foreach (BoostData boost in BoostsForLevel)
            {
                Mlog.Log("*** after sort: boost id:" + boost.Id + " prior: " + boost.PriorityOnPanel);
            }
        }
        else
        {
            BoostsForLevel.Sort((a, b) => a.UnlockLevel.CompareTo(b.UnlockLevel));
        }
        Core.Data.BoostData[] arr = BoostsForLevel.ToArray();
        Mlog.Log("BSTSQueueuCount: " + arr.Length);
        // Slot i receives the i-th sorted boost. BoostSlots must hold at least as many slots as
        // there are boosts, or the index throws.
        for (int i = 0; i < arr.Length; i++)
        {
            BoostSlots[i].gameObject.SetActive(true);
            BoostSlots[i].ApplyData(arr[i]);
        }
       
        // With more than three boosts the panel starts collapsed: only the first three slots are
        // visible and the arrow is shown to expand the rest.
        if (arr.Length > 3)
        {

            Arrow.SetActive(true);
            _itemsIsHide = true;
        }
        else
        {
            Arrow.SetActive(false);
        }

        // On the level with markerId 0 the panel stays hidden even though its slots were filled;
        // ShowBoosts can enable it later.
        if (ObjectsManager.MainController.ActualLevelData.markerId == 0)
            this.gameObject.SetActive(false);

        _avaliableBoosts = arr.Length;
    }

    public void ShowBoosts()
    {
        this.gameObject.SetActive(true);
    }



    /// <summary>
    /// Uses the boost if the player holds at least one; otherwise it opens the purchase prefab for
    /// that boost id. Nothing happens when CanInteract is false, when SwitchCompleted returns true,
    /// or when the boosts menu cannot open.
    /// </summary>
    public void ClickBoostLinq(Core.Data.BoostData thisBoost)
    {

        if (!CanInteract)
            return;
       

        _openBoostsMenuButton = FindObjectOfType<OpenBoostsMenuButton>();
        Mlog.Log("can open boosts: " + _openBoostsMenuButton.CanOpenBoostMenu);
        if (!ObjectsManager.MainController.SwitchCompleted() && _openBoostsMenuButton.CanOpenBoostMenu)
        {
            int countOfBoost = 0;
            if (ObjectsManager.MainController.userBoosts.ContainsKey(thisBoost.UniqueBoostKey))
            {
                countOfBoost = ObjectsManager.MainController.userBoosts[thisBoost.UniqueBoostKey];
            }
            
            if (countOfBoost > 0)
            {
                // Stays false until other code sets CanInteract again, so a second tap cannot
                // start another boost process.
                CanInteract = false;
                ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ClickBoost);
                ObjectsManager.GridController.ActivateBoostProcess(thisBoost);
                ObjectsManager.UpdatePrices();
            }
            else
            {
                FindObjectOfType<OpenBoostsMenuButton>().InstantiatePrefab(thisBoost.Id);
            }

            // On the markerId 0 level at round 4, this also broadcasts that the boosts menu may be
            // deactivated.
            if (ObjectsManager.MainController.ActualLevelData.markerId == 0 &&
                ObjectsManager.GridController.roundIndex == 4)
            {
                Messenger.Broadcast(OpenBoostsMenuButton.CanDeActivateBoostMenuKey);
            }
        }
    }

    public void ClickArrow()
    {
        if (_itemsIsHide)
            OpenPanel();
        else
        {
            StartCoroutine(HidePanel());

        }
    }

    /// <summary>
    /// Collapses the panel. It plays the clip panel animation backward at 1.5x and waits half a
    /// second. It then reverses the score, time/moves and arrow clips and snaps Score and
    /// StepsAndTime to their index 0 positions. Input stays blocked for about 1.5 seconds in total.
    /// </summary>
    private IEnumerator HidePanel() 
        {

        
        if (_canInput)
        {
            _canInput = false;
            _itemsIsHide = true;


            // A negative speed with time set to the clip length plays the clip backward from its
            // end.
            ClipPanelAnimation[ClipPanelAnimationName].speed = -1.5f;
            ClipPanelAnimation[ClipPanelAnimationName].time = ClipPanelAnimation[ClipPanelAnimationName].length;
            ClipPanelAnimation.Play(ClipPanelAnimationName);

            yield return new WaitForSeconds(.5f);

            ScoreAnimation[ScoreAnimationName].speed = -1;
            ScoreAnimation[ScoreAnimationName].time = ScoreAnimation[ScoreAnimationName].length;
            ScoreAnimation.Play(ScoreAnimationName);

            TimeMovesAnimation[TimeMovesAnimationName].speed = -1;
            TimeMovesAnimation[TimeMovesAnimationName].time = TimeMovesAnimation[TimeMovesAnimationName].length;
            TimeMovesAnimation.Play();

            // The index is _boostsLength - 4, so it is in range only with at least four boosts,
            // which is when the arrow is shown.
            ArrowAnimation[ArrowAnimationsName[_boostsLength - 4]].speed = -1.3f;
            ArrowAnimation[ArrowAnimationsName[_boostsLength - 4]].time = ArrowAnimation[ArrowAnimationsName[_boostsLength - 4]].length; 
            ArrowAnimation.Play(ArrowAnimationsName[_boostsLength - 4]);

            Score.localPosition = ScorePoss[0];
            StepsAndTime.localPosition = StepsAndTimePoss[0];

            yield return new WaitForSeconds(1f);
            _canInput = true;
        }

    }

    /// <summary>
    /// Expands the panel. It plays the same clips forward from time 0 and moves Score and
    /// StepsAndTime to their index 1 positions. WaitForAnimation then re-enables input after one
    /// second.
    /// </summary>
    void OpenPanel()
    {
        if (_canInput)
        {
            _canInput = false;
            _itemsIsHide = false;
            ScoreAnimation[ScoreAnimationName].speed = 1;
            ScoreAnimation[ScoreAnimationName].time = 0;
            ScoreAnimation.Play(ScoreAnimationName);

            TimeMovesAnimation[TimeMovesAnimationName].speed = 1;
            TimeMovesAnimation[TimeMovesAnimationName].time = 0;
            TimeMovesAnimation.Play();

            ClipPanelAnimation[ClipPanelAnimationName].speed = 1;
            ClipPanelAnimation[ClipPanelAnimationName].time = 0;
            ClipPanelAnimation.Play();

            ArrowAnimation[ArrowAnimationsName[_boostsLength - 4]].speed = 1.3f;
            ArrowAnimation[ArrowAnimationsName[_boostsLength - 4]].time = 0;
            ArrowAnimation.Play(ArrowAnimationsName[_boostsLength - 4]);

            Score.localPosition = ScorePoss[1];
            StepsAndTime.localPosition = StepsAndTimePoss[1];

            StartCoroutine(WaitForAnimation());
        }
    }

    IEnumerator WaitForAnimation()
    {
        yield return new WaitForSeconds(1f);
        _canInput = true;
    }

    /// <summary>
    /// Finds the shown boost whose Id equals ukey and returns at once if ukey is not numeric.
    /// boostI counts the position in BoostsForLevel, which matches BoostSlots because
    /// UpdateBoostsInPanel filled the slots in that order.
    /// </summary>
    public void HightLightBoostLink(string ukey, string clickCb)
    {
         int boostI = 0 ;
        int resultOfParse = -2;
        if (!Int32.TryParse(ukey, out resultOfParse))
        {
            return;
        }

        foreach (Core.Data.BoostData boost in BoostsForLevel)
        {
            if (Int32.Parse(ukey) == boost.Id)
            {
                Mlog.Log("boost for fue finded");
                Messenger.Broadcast(OpenBoostsMenuButton.CanActivateBoostMenuKey);
                // Raises the slot's depth and sets clickCb as the message key of its UIElementFUE.
                // It also hands the depth changer to FueController.
                ChangeAllElementsDepth chAe = BoostSlots[boostI].GetComponent<ChangeAllElementsDepth>();
                chAe.ChangeDepth(11001);

                BoostSlots[boostI].GetComponent<UIElementFUE>().messageKey = clickCb;

                

                ObjectsManager.FueController.ChangeAllElementsDepth = chAe;

               
                // Indexes 3 and above sit in the collapsed part of the panel, so the panel is
                // expanded to make the slot visible.
                if (boostI > 2)
                {
                    Mlog.Log("boost for fue is not visible on start");
                    OpenPanel();
                }
                return;
            }
            boostI++;
        }
    }


    /// <summary>
    /// The timer advances only while ParamsManager.NeedTimers is true. Once it reaches
    /// BoostsGlowInterval, PlayRandomGlow resets it to 0, so one glow plays per interval.
    /// </summary>
    void Update()
    {
        if (ParamsManager.NeedTimers)
        {
            if (_timerForGlow < BoostsGlowInterval)
            {
                _timerForGlow += Time.deltaTime;
                if (_timerForGlow >= BoostsGlowInterval)
                {
                    PlayRandomGlow();
                }
            }
        }
    }

    void PlayRandomGlow()
    {
        if (_timerForGlow >= BoostsGlowInterval)
        {
            // Range with int arguments excludes the upper bound, so only slot 0 or slot 1 glows.
            int random  = UnityEngine.Random.Range(0, 2);
            BoostSlots[random].PlayGlowAnimation();
            _timerForGlow = 0;
        }
    }
}
