/*
 * Runs one tutorial event: a character and a dialog box fade in and out as the player steps
 * through the event's dialogs. ApplyCharacterData places the speaker and picks a transition. The
 * tween-finish handlers, guided by direction flags, chain on to ApplyDialogBoxData, which fills
 * the box, and DoFUEAction, which lifts the pointed-at UI element and opens the next-button gate.
 * ClickNextButton restores that element, advances dialogsIterator and either shows the next dialog
 * or fades the character out, ending in DestroyFue. FUEEventsData holds the string keys and enums
 * that events are matched against.
 */
using System.Collections;
using System.Collections.Generic;
using Core;
using Core.Managers;
using DG.Tweening;
using UnityEngine;
using fue;
using ui;

namespace FUE
{
    public class FUEController : MonoBehaviour
    {
        private const string AndyImagePathLow = "UI/Andy";
        private const string AndyImagePathHd = "UI/FueHd/Andy";
        private const string SpiritImagePathLow = "UI/Spirit";
        private const string SpiritImagePathHd = "UI/FueHd/Spirit";

        private UIAnchor _uiAnchor;
        public UIAnchor[] AllElementsAnchors;
        /// <summary>
        /// Index into _FueData._Dialogs of the dialog on screen. ClickNextButton raises it by one,
        /// and a value equal to the list count means the sequence is over, which the fade-out
        /// handler and PlayDeactivateCharacterAnimation both test.
        /// </summary>
        public int dialogsIterator;
        public UILabel dialogText;
        public Vector2 AnimationLabelPosAndy;
        public Vector2 AnimationLabelPosGhost;
        public Vector2 SizeAndy;
        public Vector2 SizeGhost;
        public Vector2 AndyRightAnchor;
        public Vector2 AndyLeftAnchor;
        public Vector2 AndyDialogRightAnchor;
        public Vector2 AndyDialogLeftAnchor;
        public UIAnchor dialogWindowAnchor;
        public Vector2 GhostRightAnchor;
        public Vector2 GhostLeftAnchor;
        public Vector2 GhostDialogRightAnchor;
        public Vector2 GhostDialogLeftAnchor;
        public string AndyOkText;
        public UIButton ButtonForTap;
        public GameObject LAbelForTap;
        public UITexture _CharacterSprite;
        public UISprite _DialogBoxSprite;
        public UIWidget _widgetCharacter;
        public UIWidget _widgetDiaogBox;
        public Transform animationTapLabel;
        private GameDataManager _dataManager;
        public FUEMANAGER _fuemanager;
        /// <summary>
        /// The tutorial event being played. Its _Dialogs list, taskID, fue_id, KeyMoment,
        /// KeyParameter and behaviour flags drive nearly every branch in this class, so it must be
        /// set before ApplyCharacterData is first called.
        /// </summary>
        public FUEEvent _FueData;
        public UIButton _buttonOmComix;
        public bool FueInGame;
        private int old_depth;
        /// <summary>
        /// Holds the depth helper of the element DoFUEAction lifted for the current dialog, so
        /// ClickNextButton can call backDepth on it and then clear it. Only the cases that go
        /// through ChangeAllElementsDepth set it; elements whose UISprite depth is set directly are
        /// not put back through this field.
        /// </summary>
        public ChangeAllElementsDepth ChangeAllElementsDepth;
        private bool needSpawnSpiritAnim;
        private bool needSpawnAndyAnim;
        private bool needSpawnDialogAnim;
        private bool needDeActiveDialogAnim;
        private bool needDeactiveCharacterAnim;
        public float SpawnCharactersTime;
        public float SpawnDialogsTime;
        public float DeActivateDialogsTime;
        public float DeActivateCharactersTime;
        private bool needChangeDialog;
        private bool needChangeCharacter;
        private bool needDestroyFUEAnimation;
        /// <summary>
        /// Root of the tutorial UI; DestroyFue destroys its GameObject to end the event.
        /// </summary>
        public UIWidget _parent;
        public TweenAlpha _TweenAlphaCharacter;
        public TweenAlpha _TweenAlphaDialogBox;
        /// <summary>
        /// Direction flags for the character tween: each is set just before PlayForward or
        /// PlayReverse and cleared in CharacterAnimationOnFinish, which uses them to tell a
        /// finished fade-in from a finished fade-out.
        /// </summary>
        private bool CharacterAnimationPlayedForward;
        private bool CharacterAnimationPlayedBack;
        /// <summary>
        /// Same scheme for the dialog box tween, read by DialogBoxAnimationOnFinish.
        /// </summary>
        private bool DialogBoxAnimationPlayedForward;
        private bool DialogBoxAnimationPlayedBack;
        public TweenAlpha _TweenAlphaBackBlack;
        /// <summary>
        /// Gate for ClickNextButton. DoFUEAction opens it once a dialog's data is applied and
        /// ClickNextButton closes it first thing, so clicks during a character transition do
        /// nothing until the next dialog is set up.
        /// </summary>
        public bool canClickNextButton;
        private AudioManager _audioManager;
        public FxController SpiritAnimationFx;
        private TweenAlpha _tweenAlphaLabel;
        public MultiResolutionTextureLoader CharacterTextureController;
        private int _fastClickCounter;
        /// <summary>
        /// Cubes scanned by AddFueToCubs; the list starts empty and is read nowhere else in this
        /// class.
        /// </summary>
        public List<Cube> _CubesInGame = new List<Cube>();
        private string startSpeakerName = string.Empty;
        /// <summary>
        /// Speaker of the previous dialog, written by ClickNextButton. The literal string "null",
        /// set here and again in Start, marks that no character is on screen yet, which sends
        /// ApplyCharacterData down the spawn path.
        /// </summary>
        private string oldCharacterName = "null";

        /// <summary>
        /// Messenger key for advancing. Awake subscribes ClickNextButton to it, and DoFUEAction and
        /// the boosts panel hand it to highlighted buttons so that pressing them moves the tutorial
        /// on.
        /// </summary>
        public static string NextButtonMessage = "ClickNextButton";


        private void Awake()
        {
            // ObjectsManager.FueController is what both static getters return and what OnDestroy
            // compares against, so the most recently woken controller owns the slot.
            ObjectsManager.FueController = this;
            _audioManager = ObjectsManager.AudioManager;
            // Paired with the RemoveListener call in OnDestroy.
            Messenger.AddListener(NextButtonMessage, ClickNextButton);
            _dataManager = GameDataManager.GetInstance();
            _uiAnchor = GetComponent<UIAnchor>();
			// Pause and the boost menu stay disabled while the tutorial is up. DestroyFue or
			// OnDestroy turns them back on.
			Messenger.Broadcast(Pause.MessageDeActivatePauseBtn);
			Messenger.Broadcast(OpenBoostsMenuButton.CanDeActivateBoostMenuKey);
        }

        private void OnDestroy()
        {
            Messenger.RemoveListener(NextButtonMessage, ClickNextButton);
            // A hint closed with its window, not by DestroyFue, gives pause and the boost menu back
            // too, unless a newer hint has already taken them.
            if (ObjectsManager.FueController == this)
            {
                Messenger.Broadcast(Pause.MessageActivatePauseBtn);
                // The boost menu comes back only when level data exists with a markerId above
                // zero; with no level data or marker 0 it stays disabled. DestroyFue uses the same
                // rule.
                if (ObjectsManager.MainController.ActualLevelData != null && ObjectsManager.MainController.ActualLevelData.markerId > 0)
                {
                    Messenger.Broadcast(OpenBoostsMenuButton.CanActivateBoostMenuKey);
                }
            }
            // Map particles switched off in Start return only when no in-game window is still
            // open.
            if (ObjectsManager.UiManager.ActiveWindowsInGame.Count == 0)
            {
                ObjectsManager.ActivateParticlesOnMap();
            }
            

            if (ObjectsManager.GiftsavailabilityControllerl != null)
            {
                ObjectsManager.GiftsavailabilityControllerl.UpdateGiftButton();
            }
            
        }

        private void Start()
        {
            // Cached for ActivateTapforNext, which zeroes this tween's value each time the tap
            // label is shown.
            _tweenAlphaLabel = LAbelForTap.GetComponent<TweenAlpha>();
            oldCharacterName = "null";
            if (_buttonOmComix != null)
            {
                _buttonOmComix.enabled = false;
            }
            ObjectsManager.DeActiveParticlesOnMap();
            
        }

        /// <summary>
        /// Marks cubes for the tutorial by level number. Level 3 hides goals, gives every cube at
        /// local y exactly 1 the second effect and every locked cube the first, so a locked cube at
        /// y 1 gets both. Level 4 hides goals and marks associated cubes. Level 10 marks only the
        /// first locked cube in list order, through the inner break, and leaves goals shown. Level
        /// 1 and any other value do nothing.
        /// </summary>
        public void AddFueToCubs(int level)
        {
            switch (level)
            {
                case 1:
                    break;
                case 3:
                    Messenger.Broadcast("DeactiveGoalsInGame");
                    foreach (Cube cub in _CubesInGame)
                    {
                        if (cub.transform.localPosition.y == 1)
                        {
                            cub.AddFueEffectForCubeTwo();
                        }
                    }
                    foreach (Cube cub in _CubesInGame)
                    {
                        if (cub.IsLocked)
                        {
                            cub.AddFueEffectForCube();
                        }
                    }
                    break;
                case 4:
                    Messenger.Broadcast("DeactiveGoalsInGame");
                    foreach (Cube cub in _CubesInGame)
                    {
                        if (cub.isAssociate)
                        {
                            cub.AddFueEffectForCube();
                        }
                    }
                    break;
                case 10:
                    foreach (Cube cub in _CubesInGame)
                    {
                        if (cub.IsLocked)
                        {
                            cub.AddFueEffectForCube();
                            break;
                        }
                    }
                    break;
            }

        }

        /// <summary>
        /// Points every anchor in AllElementsAnchors at the given container and camera;
        /// ApplyCharacterData passes this object's own anchor settings, so all elements follow the
        /// same root.
        /// </summary>
        public void ChangeRoot(GameObject container, Camera _camera)
        {
            foreach (UIAnchor anchor in AllElementsAnchors)
            {
                anchor.container = container;
                anchor.uiCamera = _camera;
            }
        }

        /// <summary>
        /// Sets up the speaker for the current dialog, then picks a transition. The first dialog
        /// spawns the character, a new speaker fades the old one out first, and the same speaker
        /// only swaps the dialog box. The fade-out's finish handler spawns the new speaker; the
        /// others go on to ApplyDialogBoxData.
        /// </summary>
        public void ApplyCharacterData()
        {
            // b is true, so each else-if testing isLeftPosition == b runs exactly when the flag is
            // true, and each pair covers both values.
            const bool b = true;

            ChangeRoot(_uiAnchor.container, _uiAnchor.uiCamera);
            // Only "Spirit" and "Andy" are handled; any other speaker keeps the texture, size,
            // anchors and scales left by the previous dialog.
            switch (_FueData._Dialogs[dialogsIterator].speaker)
            {
                case "Spirit":
                    CharacterTextureController.LoadForcibly(SpiritImagePathHd, SpiritImagePathLow);
                    _CharacterSprite.width = (int) SizeGhost.x;
                    _CharacterSprite.height = (int) SizeGhost.y;
                    animationTapLabel.localPosition = new Vector3(animationTapLabel.localPosition.x,
                        AnimationLabelPosGhost.y, animationTapLabel.localPosition.z);
                    // A centred Spirit uses a zero horizontal offset with GhostRightAnchor's y and
                    // does not touch the tap label's scale, so the label keeps whatever mirroring
                    // the last dialog left.
                    if (_FueData._Dialogs[dialogsIterator].isCenterPosition)
                    {
                        _CharacterSprite.gameObject.GetComponent<UIAnchor>().side = UIAnchor.Side.Center;
                        _CharacterSprite.gameObject.GetComponent<UIAnchor>().pixelOffset = new Vector2(0,
                            GhostRightAnchor.y);
                        _CharacterSprite.transform.localScale = new Vector3(1,1,1);
                    }
                    else
                    {
                        if (!_FueData._Dialogs[dialogsIterator].isLeftPosition)
                        {
                            _CharacterSprite.gameObject.GetComponent<UIAnchor>().side = UIAnchor.Side.Right;
                            _CharacterSprite.gameObject.GetComponent<UIAnchor>().pixelOffset = GhostRightAnchor;
                            _CharacterSprite.transform.localScale = new Vector3(1,1,1);
                            animationTapLabel.localScale = new Vector3(1,1,1);
                        }
                        else if (_FueData._Dialogs[dialogsIterator].isLeftPosition == b)
                        {
                            _CharacterSprite.gameObject.GetComponent<UIAnchor>().side = UIAnchor.Side.Left;
                            _CharacterSprite.gameObject.GetComponent<UIAnchor>().pixelOffset = GhostLeftAnchor;
                            // A negative x scale mirrors the character horizontally on the left
                            // side, and the tap label is mirrored with it.
                            _CharacterSprite.transform.localScale = new Vector3(-1, 1, 1);
                            animationTapLabel.localScale = new Vector3(-1, 1, 1);
                        }
                    }
                    break;
                case ("Andy"):
                    CharacterTextureController.LoadForcibly(AndyImagePathHd, AndyImagePathLow);
                    _CharacterSprite.width = (int) SizeAndy.x;
                    _CharacterSprite.height = (int) SizeAndy.y;
                    animationTapLabel.localPosition = new Vector3(animationTapLabel.localPosition.x,
                        AnimationLabelPosAndy.y, animationTapLabel.localPosition.z);
                    // Andy has no centre option; isLeftPosition alone picks the side.
                    if (!_FueData._Dialogs[dialogsIterator].isLeftPosition)
                    {
                        _CharacterSprite.gameObject.GetComponent<UIAnchor>().side = UIAnchor.Side.Right;
                        _CharacterSprite.gameObject.GetComponent<UIAnchor>().pixelOffset = AndyRightAnchor;
                        _CharacterSprite.transform.localScale = new Vector3(1, 1, 1);
                        animationTapLabel.localScale = new Vector3(1, 1, 1);
                    }
                    else if (_FueData._Dialogs[dialogsIterator].isLeftPosition == b)
                    {
                        _CharacterSprite.gameObject.GetComponent<UIAnchor>().side = UIAnchor.Side.Left;
                        _CharacterSprite.gameObject.GetComponent<UIAnchor>().pixelOffset = AndyLeftAnchor;
                        _CharacterSprite.transform.localScale = new Vector3(-1, 1, 1);
                        animationTapLabel.localScale = new Vector3(-1, 1, 1);
                    }
                    break;
            }
            // With a black backing the tap button is shown; otherwise both the tap label and the
            // button are hidden.
            if (_FueData._Dialogs[dialogsIterator].needBackBlack)
            {
                ButtonForTap.gameObject.SetActive(true);
            }
            else
            {
                LAbelForTap.SetActive(false);
                ButtonForTap.gameObject.SetActive(false);
            }

            // needStopTime halts grid and UI timers for this dialog; otherwise, when a grid
            // controller exists, both run, so each dialog sets the timers afresh.
            if (_FueData._Dialogs[dialogsIterator].needStopTime)
            {
                ObjectsManager.GridController.needTimerForGrids = false;
                UIManager.GetUiManager().needTimer = false;
            }else if (ObjectsManager.GridController != null)
            {
                ObjectsManager.GridController.needTimerForGrids = true;
                UIManager.GetUiManager().needTimer = true;
            }
            // Tap-to-advance dialogs block grid input and keep the tap label and button off for
            // 0.8 s, then ActivateTapforNext shows the label and enables the button. Other dialogs
            // leave the button disabled, except for the one fue_id tested here.
            if (_FueData._Dialogs[dialogsIterator].canNextOnTap)
            {
                ObjectsManager.GridController.EnableControl = false;
                LAbelForTap.SetActive(false);
                ButtonForTap.enabled = false;
                DOVirtual.DelayedCall(0.8f, ActivateTapforNext);
            }
            else
            {
                LAbelForTap.SetActive(false);
                ButtonForTap.enabled = false;
                if (_FueData.fue_id == 44838)
                {
                    ButtonForTap.enabled = true;
                }
            }

            // ClickNextButton saves oldCharacterName before dialogsIterator moves, so here it
            // holds the previous dialog's speaker, not the current one.
            if (oldCharacterName == "null")
            {
                PlaySpawnCharacterAnimation();
            }
            else
            {
                if (oldCharacterName != _FueData._Dialogs[dialogsIterator].speaker)
                {
                    PlayDeactivateCharacterAnimation();

                }
                else 
                    if (oldCharacterName == _FueData._Dialogs[dialogsIterator].speaker)
                {
                    PlayDeactivateDialogBoxAnimation();
                }
            }
        }

        /// <summary>
        /// Gives grid input back, fades the black backing out and hides the tap button 0.7 s later,
        /// so the button stays in place while the fade runs.
        /// </summary>
        private void StartDeActivateBlackBack()
        {
            ObjectsManager.GridController.EnableControl = true;
            _TweenAlphaBackBlack.PlayReverse();
            DOVirtual.DelayedCall(0.7f, DeActiveBlackButton);
        }

        private void DeActiveBlackButton()
        {
            ButtonForTap.gameObject.SetActive(false);
        }

        /// <summary>
        /// Places the dialog box for the current speaker and side, fills its localised text, runs
        /// DoFUEAction and fades the box in. The box is always anchored Center; the side only picks
        /// the pixel offset, and a left-hand dialog mirrors the text's x scale. It is reached after
        /// a character fade-in or, for a same-speaker swap, after the box fade-out.
        /// </summary>
        private void ApplyDialogBoxData()
        {
            const bool b = true;
            switch (_FueData._Dialogs[dialogsIterator].speaker)
            {
                case "Spirit":
                    if (!_FueData._Dialogs[dialogsIterator].isLeftPosition)
                    {
                        dialogText.transform.localScale = new Vector3(1, 1, 1);
                        dialogWindowAnchor.side = UIAnchor.Side.Center;
                        dialogWindowAnchor.pixelOffset = GhostDialogRightAnchor;
                        dialogWindowAnchor.transform.localScale = new Vector3(1, 1, 1);
                    }
                    else
                        if (_FueData._Dialogs[dialogsIterator].isLeftPosition == b)
                    {
                        dialogText.transform.localScale = new Vector3(-1, 1, 1);
                        dialogWindowAnchor.side = UIAnchor.Side.Center;
                        dialogWindowAnchor.pixelOffset = GhostDialogLeftAnchor;
                        dialogWindowAnchor.transform.localScale = new Vector3(1, 1, 1);
                    }
                    break;
                case "Andy":
                    if (!_FueData._Dialogs[dialogsIterator].isLeftPosition)
                    {
                        dialogText.transform.localScale = new Vector3(1, 1, 1);
                        dialogWindowAnchor.side = UIAnchor.Side.Center;
                        dialogWindowAnchor.pixelOffset = AndyDialogRightAnchor;
                        dialogWindowAnchor.transform.localScale = new Vector3(1, 1, 1);
                    }
                    else if (_FueData._Dialogs[dialogsIterator].isLeftPosition == b)
                    {
                        dialogText.transform.localScale = new Vector3(-1, 1, 1);
                        dialogWindowAnchor.side = UIAnchor.Side.Center;
                        dialogWindowAnchor.pixelOffset = AndyDialogLeftAnchor;
                        dialogWindowAnchor.transform.localScale = new Vector3(1, 1, 1);
                    }
                    break;
            }
            // DialogText is a key passed to Language.Get, not the text shown.
            dialogText.text = Language.Get(_FueData._Dialogs[dialogsIterator].DialogText);
            DoFUEAction();
            PlaySpawnDialogBoxAnimation();
        }

        /// <summary>
        /// Per-dialog side effects: opens the next-button gate, lifts the dialog's uiObject, hands
        /// highlight data to the boosts panel, updates task highlights and may start auto-advance.
        /// </summary>
        private void DoFUEAction()
        {
            // The gate opens before the 0.7 s box fade-in starts, so a next click can land while
            // the box is still fading.
            canClickNextButton = true;
            if (ObjectsManager.GridController != null)
            {
                // On marker 0 in round 1, grid input is turned back on for every dialog. The
                // character fade-in takes 1.0 s and ApplyControllData runs 0.2 s in, so on the
                // spawn path this re-enable comes after any stopGameControll block.
                if (MainController.GetMainController().ActualLevelData.markerId == 0 && ObjectsManager.GridController.roundIndex == 1)
                {
                    ObjectsManager.GridController.EnableControl = true;
                }
            }
            // uiObject names the element to lift for this dialog. Most cases set depth 11001 and
            // FirstTotem sets 12001. A name with no case lifts nothing here but still reaches
            // HightLightBoostLink below.
            switch (_FueData._Dialogs[dialogsIterator].uiObject)
            {
                case "ShopButton":
                {
                    // This case and the next three set their UISprite depth directly and do not
                    // store a ChangeAllElementsDepth, so ClickNextButton does not put their depth
                    // back.
                    _fuemanager.btnShop.GetComponent<UISprite>().depth = 11001;
                    break;
                }
                case "NewsButton":
                {
                    _fuemanager.btnNews.GetComponent<UISprite>().depth = 11001;
                    break;
                }
                case "GiftButton":
                    {
                    _fuemanager.btnGifts.GetComponent<UISprite>().depth = 11001;
                    break;
                    }
                case "MessengesButton":
                    {
                    _fuemanager.btnMessenges.GetComponent<UISprite>().depth = 11001;
                    break;
                    }
                case "LevelInfoByBoostButton":
                    {
                        _fuemanager.btnByBoost.GetComponent<UISprite>().depth = 11001;
                        // Pointing the button's messageKey at NextButtonMessage makes pressing it
                        // advance the dialog.
                        _fuemanager.btnByBoost.GetComponent<UIElementFUE>().messageKey = NextButtonMessage;
                        break;
                    }
                case "LevelInfoAddBoostButton":
                    {
                        // Storing the helper after ChangeDepth lets ClickNextButton call backDepth
                        // on it when the dialog ends.
                        _fuemanager.btnAddBoost.GetComponent<ChangeAllElementsDepth>().ChangeDepth(11001);
                        ChangeAllElementsDepth = _fuemanager.btnAddBoost.GetComponent<ChangeAllElementsDepth>();
                        _fuemanager.btnAddBoost.GetComponent<UIElementFUE>().messageKey = NextButtonMessage;
                        break;
                    }
                case "InviteFriendsButton":
                    {
                        _fuemanager.btnInviteFriends.GetComponent<UISprite>().depth = 11001;
                        break;
                    }
                case "InGameGoalsPanel":
                    {
                        _fuemanager.InGameGoals.GetComponent<ChangeAllElementsDepth>().ChangeDepth(11001);
                        ChangeAllElementsDepth = _fuemanager.InGameGoals.GetComponent<ChangeAllElementsDepth>();
                        break;
                    }
                case "InGameBoostsSlots":
                    {
                        _fuemanager.InGameBoostsSlots.GetComponent<ChangeAllElementsDepth>().ChangeDepth(11001);
                        ChangeAllElementsDepth = _fuemanager.InGameBoostsSlots.GetComponent<ChangeAllElementsDepth>();
                        break;
                    }
                case "InGameTimeOrStepsPanel":
                    {
                        _fuemanager.InGameTimeOrSteps.GetComponent<ChangeAllElementsDepth>().ChangeDepth(11001);
                        ChangeAllElementsDepth = _fuemanager.InGameTimeOrSteps.GetComponent<ChangeAllElementsDepth>();
                        break;
                    }
                // Reparents the level marker under the UI Root. Its localPosition value is copied
                // across rather than its world position, camera dragging on it is turned off and
                // its layer becomes the UI Root's layer.
                case "FirstTotem":
                {
                    var uiRoot = GameObject.Find("UI Root");
                    _fuemanager.levelMarker.GetComponent<ChangeAllElementsDepth>().ChangeDepth(12001);
                    Vector3 local = _fuemanager.levelMarker.transform.localPosition;
                    _fuemanager.levelMarker.transform.parent = uiRoot.transform;
                    _fuemanager.levelMarker.transform.localPosition = local;
                    _fuemanager.levelMarker.GetComponent<UIDragCamera>().enabled = false;
                    _fuemanager.levelMarker.layer = uiRoot.layer;
                    foreach (Transform child in _fuemanager.levelMarker.GetComponents<Transform>())
                    {
                        child.gameObject.layer = uiRoot.layer;
                    }
                        ChangeAllElementsDepth = _fuemanager.levelMarker.GetComponent<ChangeAllElementsDepth>();
                    break;
                }
                case "InGameBoostsShopButton":
                    {
                        
                        // Re-enables the boost menu that Awake disabled so this button can be
                        // pressed, and its messageForClick becomes NextButtonMessage.
                        Messenger.Broadcast(OpenBoostsMenuButton.CanActivateBoostMenuKey);
                        _fuemanager.InGameBoostsShopButton.GetComponent<ChangeAllElementsDepth>().ChangeDepth(11001);
                        ChangeAllElementsDepth = _fuemanager.InGameBoostsShopButton.GetComponent<ChangeAllElementsDepth>();
                        _fuemanager.InGameBoostsShopButton.GetComponent<OpenBoostsMenuButton>().messageForClick = NextButtonMessage;
                        break;
                    }
            }
            // Runs for every dialog, not only the switch cases, and passes the raw uiObject name
            // together with the advance message.
            if (ObjectsManager.BoostsToolsPanel != null)
            {
                ObjectsManager.BoostsToolsPanel.HightLightBoostLink(_FueData._Dialogs[dialogsIterator].uiObject, NextButtonMessage);
            }
            // For CompletedTaskInLevel events with KeyParameter 2, dialog 1 drops the first task's
            // highlight and dialog 2 highlights the second; ClickNextButton drops that one after
            // the last dialog.
            if (_FueData.KeyMoment == FUEEventsData.GameMomentsNames.CompletedTaskInLevel && _FueData.KeyParameter == 2)
            {
                if (dialogsIterator == 1)
                {
                    Messenger.Broadcast(Task_hightlightForFue.DeHightLightTask1);
                }
                if (dialogsIterator == 2)
                {
                    Messenger.Broadcast(Task_hightlightForFue.hightLightTask2);
                }
            }
            if (_FueData.AutoChangeComix)
            {
                // Auto-advance calls ClickNextButton after the interval. If the player advances
                // first, ClickNextButton stops the pending call.
                StartCoroutine(ChangeComix());
            }
        }

        /// <summary>
        /// Runs 0.8 s after a tap-to-advance dialog is applied: zeroes the label's alpha tween
        /// value, shows the label and enables the tap button.
        /// </summary>
        private void ActivateTapforNext()
        {
            _tweenAlphaLabel.value = 0;
            LAbelForTap.SetActive(true);
            ButtonForTap.enabled = true;
        }
        IEnumerator ChangeComix()
        {
            yield return new WaitForSeconds(_FueData.intervalForChangeComixs);
            ClickNextButton();
        }


        /// <summary>
        /// Both getters return ObjectsManager.FueController as it is, which is null when no
        /// controller is registered.
        /// </summary>
        public static FUEController GetFueControllerDef()
        {
            if (ObjectsManager.FueController != null)
            {
                return ObjectsManager.FueController;
            }
            else
            {
                return null;
            }
        }

        public static FUEController GetFUEControllerInGame()
        {
            if (ObjectsManager.FueController != null)
            {
                return ObjectsManager.FueController;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Taps on this object advance only when the event sets nextOnComixTap, and
        /// ClickNextButton's gate still applies.
        /// </summary>
        private void OnClick()
        {
            if (_FueData.nextOnComixTap)
            {
                ClickNextButton();
            }
        }


        public void ClickNextButton()
        {
            Mlog.Log("click next button point1");
            // For taskID 21 this task-2 highlight runs on every call while dialog 0 is current,
            // before the gate below is checked.
            if (dialogsIterator == 0)
            {
                Mlog.Log("click next button point2");
                if (_FueData.taskID == 21)
                {
                    Mlog.Log("click next button point3");
                    Messenger.Broadcast(Task_hightlightForFue.hightLightTask2);
                    Mlog.Log("click next button point4");
                }
                Mlog.Log("click next button point5");
            }
            Mlog.Log("click next button point6");

            // Closing the gate first means a second click in the same transition is ignored;
            // StopAllCoroutines also cancels a pending auto-advance so it cannot skip a further
            // dialog.
            if (canClickNextButton)
            {
                canClickNextButton = false;
                StopAllCoroutines();
                Mlog.Log("click next button point7");
                // taskIDs 52 and 42 turn ParamsManager.NeedTimers on at each accepted click.
                if (_FueData.taskID == 52)
                {
                    ParamsManager.NeedTimers = true;
                }
                if (_FueData.taskID == 42)
                {
                    ParamsManager.NeedTimers = true;
                }
                // The speaker is read only while dialogsIterator is inside the list.
                if (_FueData._Dialogs.Count > dialogsIterator)
                {
                    oldCharacterName = _FueData._Dialogs[dialogsIterator].speaker;
                }
                Mlog.Log("click next button point8");
                if (ChangeAllElementsDepth != null)
                {
                    Mlog.Log("click next button point9");
                    ChangeAllElementsDepth.backDepth();
                    ChangeAllElementsDepth = null;
                }
                // Example with three dialogs: from index 1 the iterator becomes 2 and
                // ApplyCharacterData shows the third; from index 2 it becomes 3, which equals the
                // count, so the character fades out and CharacterAnimationOnFinish then calls
                // DestroyFue.
                dialogsIterator++;
                Mlog.Log("click next button point10");
                if (dialogsIterator >= _FueData._Dialogs.Count)
                {
                    if (_FueData.KeyMoment == FUEEventsData.GameMomentsNames.CompletedTaskInLevel &&
                        _FueData.KeyParameter == 2)
                    {
                        Messenger.Broadcast(Task_hightlightForFue.DeHightLightTask2);
                    }
                    PlayDeactivateCharacterAnimation();
                    Mlog.Log("click next button point11");
                }
                Mlog.Log("click next button point11.5");
                if (dialogsIterator < _FueData._Dialogs.Count)
                {
                    ApplyCharacterData();
                    Mlog.Log("click next button point12");
                }
                Mlog.Log("click next button point13");
            }
        }

        public void DestroyFue()
        {
            // Undoes ApplyControllData and any stopped timers, whichever flags this event set.
            if (ObjectsManager.CameraController != null)
            {
                ObjectsManager.CameraController.ControllEnabled = true;
            }
            if (ObjectsManager.GridController != null)
            {
                ObjectsManager.GridController.EnableControl = true;
                ObjectsManager.GridController.needTimerForGrids = true;
                UIManager.GetUiManager().needTimer = true;
            }
            // ShowGoalsInGame is the counterpart of the DeactiveGoalsInGame broadcast in
            // AddFueToCubs.
            if (_FueData.KeyMoment == FUEEventsData.GameMomentsNames.StartLevelN)
            {
                Messenger.Broadcast("ShowGoalsInGame");
            }

            // Records the event as shown under a key built from its id, e.g. fue_id 7 gives
            // "fuealreadyshow7", with the value "true".
            SavesManager.SaveParameter("fuealreadyshow" + _FueData.fue_id, "true");
            if (_FueData.KeyMoment == FUEEventsData.GameMomentsNames.StartLevelN)
            {
                ObjectsManager.GridController.needTimerForGrids = true;
                UIManager.GetUiManager().needTimer = true;
            }
		    // Returns pause and, when the marker is above zero, the boost menu, both of which
		    // Awake disabled.
		    Messenger.Broadcast(Pause.MessageActivatePauseBtn);
            if (ObjectsManager.MainController.ActualLevelData != null && ObjectsManager.MainController.ActualLevelData.markerId > 0)
            {
               Messenger.Broadcast(OpenBoostsMenuButton.CanActivateBoostMenuKey);
            }
            // Removes the whole tutorial UI rooted at _parent.
            Destroy(_parent.gameObject);
        }

        /// <summary>
        /// Called when the character tween finishes. A fade-in stops the spirit effect and moves on
        /// to the dialog box; a fade-out either ends the event or spawns the new speaker. Each flag
        /// is cleared before its branch runs, so a later finish cannot repeat that step.
        /// </summary>
        public void CharacterAnimationOnFinish()
        {

            if (CharacterAnimationPlayedForward)
            {
                CharacterAnimationPlayedForward = false;
                SpiritAnimationFx.StopFX();
                ApplyDialogBoxData();
            }

            if (CharacterAnimationPlayedBack)
            {
                CharacterAnimationPlayedBack = false;
                // Fade-out after the last dialog ends the tutorial. Otherwise the new speaker
                // fades in.
                if (dialogsIterator >= _FueData._Dialogs.Count)
                {
                        DestroyFue();
                }
                if (dialogsIterator < _FueData._Dialogs.Count)
                {
                    PlaySpawnCharacterAnimation();
                }
            }
        }
        
        /// <summary>
        /// A finished fade-in only clears its flag. A finished fade-out comes from a same-speaker
        /// swap, so ApplyDialogBoxData fills the box with the new dialog and fades it back in.
        /// </summary>
        public void DialogBoxAnimationOnFinish ()
        {
            if (DialogBoxAnimationPlayedForward)
            {
                DialogBoxAnimationPlayedForward = false;
            }

            if (DialogBoxAnimationPlayedBack)
            {
                DialogBoxAnimationPlayedBack = false;
                ApplyDialogBoxData();
            }
        }

        /// <summary>
        /// Fades the character in over 1.0 s, and taskID 21 blocks grid input first. The spirit
        /// effect starts only for the Spirit speaker and is stopped when the fade-in finishes.
        /// </summary>
        private void PlaySpawnCharacterAnimation()
        {
            if (_FueData.taskID == 21)
            {
                ObjectsManager.GridController.EnableControl = false;
            }
            _audioManager.InstanceSound(AudioManager.SoundsType.SpawnHelper);
			if(_FueData._Dialogs[dialogsIterator].speaker == "Spirit")
			{
				SpiritAnimationFx.PlayFX();
			}
            CharacterAnimationPlayedForward = true;
            _TweenAlphaCharacter.duration = 1.0f;
            _TweenAlphaCharacter.PlayForward();
            // Invoke looks the method up by name, so renaming ApplyControllData without updating
            // this string stops the camera and grid locks from applying.
            Invoke("ApplyControllData", 0.2f); 
        }

        /// <summary>
        /// Blocks camera and grid input if the event asks for it; DestroyFue turns both back on.
        /// </summary>
        void ApplyControllData()
        {
            if (_FueData.stopCameraControll)
            {
                ObjectsManager.CameraController.ControllEnabled = false;
            }
            if (_FueData.stopGameControll)
            {
                ObjectsManager.GridController.EnableControl = false;
            }
        }

        /// <summary>
        /// Fades the character out over 1.0 s, both for a speaker change and after the last dialog.
        /// Only at the end, with a grid controller present, is grid input returned here; taskIDs
        /// 21, 41, 51 and 61 also undo their task highlights.
        /// </summary>
        private void PlayDeactivateCharacterAnimation()
        {
            if (dialogsIterator == _FueData._Dialogs.Count && ObjectsManager.GridController != null)
            {
                ObjectsManager.GridController.EnableControl = true;
            }
            if (_FueData.taskID == 21)
            {
                Messenger.Broadcast(Task_hightlightForFue.DeHightLightTask2);
                ObjectsManager.GridController.EnableControl = true;
            }
            if (_FueData.taskID == 41)
            {
                ObjectsManager.TaskHightlightForFue.backDepth();
            }
            if (_FueData.taskID == 51)
            {
                ObjectsManager.TaskHightlightForFue.backDepth();
            }
            if (_FueData.taskID == 61)
            {
                ObjectsManager.TaskHightlightForFue.backDepth();
            }
            CharacterAnimationPlayedBack = true;
            _TweenAlphaCharacter.duration = 1.0f;
            _TweenAlphaCharacter.PlayReverse();
        }

        /// <summary>
        /// The dialog box fades over 0.7 s, shorter than the 1.0 s character fade.
        /// </summary>
        private void PlaySpawnDialogBoxAnimation()
        {
            DialogBoxAnimationPlayedForward = true;
            _TweenAlphaDialogBox.duration = 0.7f;
            _TweenAlphaDialogBox.PlayForward();
        }

        private void PlayDeactivateDialogBoxAnimation()
        {
            DialogBoxAnimationPlayedBack = true;
            _TweenAlphaDialogBox.duration = 0.7f;
            _TweenAlphaDialogBox.PlayReverse();
        }

		public void ByLifeButtonFUE()
        {
            
        }

		public void GiftButtonFUE()
        {
            
        }
		public void MessengesButtonFUE()
        {
        }
		public void StartLevelOnTotemFUE()
        {
            
        }
		public void InShopAllFUE()
        {
            
        }
		public void InShopShowDescriptionFUE()
        {
            
        }
		public void LevelInfoByBoostFUE()
        {
            
        }
		public void LevelInfoAddBoostFUE()
        {
            
        }
	}

    /// <summary>
    /// Groups the string keys and enums that tutorial events are matched on; the struct carries no
    /// instance data.
    /// </summary>
    public struct FUEEventsData
    {
        /// <summary>
        /// uiObject names whose values match the case labels in DoFUEAction, e.g. LevelTotem is
        /// "FirstTotem". Keys with no case there, such as ShopItem, are only passed on to
        /// HightLightBoostLink.
        /// </summary>
        public struct UIElementsKeys
        {
            public static string ShopButton = "ShopButton";
            public static string GiftButton = "GiftButton";
            public static string MessengesButton = "MessengesButton";
            public static string ByLivesButton = "ByLivesButton";
            public static string ByMoneyButton = "ByMoneyButton";
            public static string ByStarsButton = "ByStarsButton";
            public static string LevelTotem = "FirstTotem";
            public static string ShopItem = "ShopItem";
            public static string LevInfoByBoostBtn = "LevelInfoByBoostButton";
            public static string LevInfoAddBoostBtn = "LevelInfoAddBoostButton";
            public static string LevInfoRemoveSlctdBoostBtn = "LevelInfoRemoveSelectedBoost";
            public static string InviteFriendsBtn = "InviteFriendsButton";
            public static string NewsBtn = "NewsButton";
            public static string InGameGoalsPanel = "InGameGoalsPanel";
            public static string InGameTaskPanel = "InGameTaskPanel";
            public static string InGameScoreLabel = "InGameScoreLabel";
            public static string InGameNeedScoreLabel = "InGameNeedScoreLabel";
            public static string InGameSteps = "InGameSteps";
            public static string InGameTimer = "InGameTimer";
            public static string InGameFBShareButton = "InGameFBShareButton";
            public static string InGameTimeOrStepsPanel = "InGameTimeOrStepsPanel";
            public static string InGameBoostsSlotsPanel = "InGameBoostsSlots";
        }

        public enum FUEuiElements
        {
            ShopButton,
            LivesButton,
            GiftsButton,
            MessengesButton,
            LevelMarker,
            InShopBonusItem,
            LevelInfoAddBoost,
            LevelInfoByBoost,
            ByMoneyButton,
            ByStarsButton,
            LevelInfoRemoveSlctdBoost,
            InviteFriendsButton,
            NewsButton,
            InGameTaskPanel,
            InGameScoreLabel,
            InGameNeedScoreLabel,
            InGameSteps,
            InGameTimer,
            InGameFBShare


        }

        public enum KeyMoments
        {
            OpenMainMap,
            CompletedLevelN,
            OpenShopWindow,
            OpenLevelInfo,
            OpenFinishPopUp,
            StartLevelN
        }

        /// <summary>
        /// KeyMoment values; this class compares against CompletedTaskInLevel and StartLevelN. Some
        /// values differ from their field names, e.g. CompletedLevel is "CompletedLevelN".
        /// </summary>
        public struct GameMomentsNames
        {
            public static string CompletedTaskInLevel = "CompletedTaskInLevel";
            public static string OpenBoostsShopWindow = "OpenBoostsShopWindow";
            public static string OpenMainMap = "OpenMainMap";
            public static string CompletedLevel = "CompletedLevelN";
            public static string OpenShop = "OpenShopWindow";
            public static string OpenLevInfo = "OpenLevelInfo";
            public static string OpenFinishWindow = "OpenFinishPopUP";
            public static string StartLevelN = "StartLevelN";
        }
    }
}
