/*
 * Shows progress on one level task as a "current/needed" label and swaps it for a check mark once
 * the goal is met. Start maps the inspector-chosen _TaskType to a task id and reads the target
 * from the first value of the matching entry in the main controller's ActualLevelTasks into
 * needValue. Update then reads the matching counter from the main controller's _TaskValues every
 * frame and rewrites the label. On completion it hides the label's GameObject and shows checkMark.
 * Start must run before Update so that _label, _mainController and needValue are set.
 */
using UnityEngine;

public class customTaskLabelController : MonoBehaviour {
    /// <summary>
    /// Both Start and Update switch on this value, and each case pairs with one task id constant
    /// and one counter field of _TaskValues.
    /// </summary>
    public enum taskType { unlockNTiles, unlockAllTiles, matchAllAssociate, matchNAssociate, ChainToN, ChainAssociateToN, SpeedMatch, MultyMatch};

    /// <summary>
    /// Taken with GetComponent from this same GameObject, so deactivating _label.gameObject also
    /// deactivates this controller and stops its Update.
    /// </summary>
    private UILabel _label;
    public taskType _TaskType;
    private MainController _mainController;
    /// <summary>
    /// These ids are compared with the id field of ActualLevelTasks entries in Start to find this
    /// label's task.
    /// </summary>
    private const int taskSolveFirstGrid = 1;
    private const int taskGetNScore = 2;
    private const int taskspeedMatchToN = 3;
    private const int taskAllLocked = 4;
    private const int taskAllAssociate = 5;
    private const int tasksolveNGridsForMSeconds = 6;
    private const int taskRemoveNAssocPairs = 7;
    private const int taskChainAssociate = 8;
    private const int taskUnlockNLockedTiles = 9;
    private const int taskChain = 10;
    private const int taskmultiMatchToN = 11;
    /// <summary>
    /// Target count shown after the slash; it stays 0 when no task in ActualLevelTasks has the
    /// chosen id.
    /// </summary>
    private int needValue = 0;
    public GameObject checkMark;
    public GameObject parent;

    // Use this for initialization
    void Start() {
        // Hidden at startup; only the completion branch in Update turns it on.
        checkMark.SetActive(false);
        _mainController = MainController.GetMainController();
        _label = GetComponent<UILabel>();
        switch (_TaskType) {
            case (taskType.ChainAssociateToN):
                // The loop has no break, so when several tasks share the id the last one's
                // values[0] wins, and a matching task needs at least one value.
                foreach (var l in _mainController.ActualLevelTasks) {
                    if (l.id == taskChainAssociate) {
                        needValue = l.values[0];
                    }
                }                
                break;
            case taskType.ChainToN:
                foreach (var l in _mainController.ActualLevelTasks) {
                    if (l.id == taskChain) {
                        needValue = l.values[0];
                    }
                }
                break;
            case taskType.MultyMatch:
                foreach (var l in _mainController.ActualLevelTasks) {
                    if (l.id == taskmultiMatchToN) {
                        needValue = l.values[0];
                    }
                }
                break;
            case taskType.SpeedMatch:
                foreach (var l in _mainController.ActualLevelTasks) {
                    if (l.id == taskspeedMatchToN) {
                        needValue = l.values[0];
                    }
                }
                break;
            case taskType.matchAllAssociate:
                foreach (var l in _mainController.ActualLevelTasks) {
                    if (l.id == taskAllAssociate) {
                        needValue = l.values[0];
                    }
                }
                break;
            case taskType.matchNAssociate:
                foreach (var l in _mainController.ActualLevelTasks) {
                    if (l.id == taskRemoveNAssocPairs) {
                        needValue = l.values[0];
                    }
                }
                break;
            case taskType.unlockAllTiles:
                foreach (var l in _mainController.ActualLevelTasks) {
                    if (l.id == taskAllLocked) {
                        needValue = l.values[0];
                    }
                }
                break;
            case taskType.unlockNTiles:
                foreach (var l in _mainController.ActualLevelTasks) {
                    if (l.id == taskUnlockNLockedTiles) {
                        needValue = l.values[0];
                    }
                }
                break;           
        }
    }

    // Update is called once per frame
    void Update() {
        switch (_TaskType) {
            case taskType.ChainAssociateToN:
                // The clamp affects only the displayed number; the completion test below uses the
                // raw counter, so a count of -2 displays as "0/5" and a count of 12 with target 10
                // displays "12/10" and completes.
                _label.text = Mathf.Clamp(_mainController._TaskValues.NForChainAssociate, 0, 10000)  + "/" + needValue;
                if (_mainController._TaskValues.NForChainAssociate >= needValue) {
                    // This hides the object this controller is on, so Update stops running and the
                    // check mark stays on from then on.
                    _label.gameObject.SetActive(false);
                    checkMark.SetActive(true);
                }
                break;
            case taskType.ChainToN:
                _label.text = Mathf.Clamp(_mainController._TaskValues.NForChain, 0, 10000) + "/" + needValue;
                if (_mainController._TaskValues.NForChain >= needValue) {
                    _label.gameObject.SetActive(false);
                    checkMark.SetActive(true);
                }
                break;
            case taskType.MultyMatch:
                _label.text = Mathf.Clamp(_mainController._TaskValues.multiMatchMaxCount, 0, 10000) + "/" + needValue;
                if (_mainController._TaskValues.multiMatchMaxCount >= needValue) {
                    _label.gameObject.SetActive(false);
                    checkMark.SetActive(true);
                }
                break;
            case taskType.SpeedMatch:
                _label.text = Mathf.Clamp(_mainController._TaskValues.speedMatchMaxCount, 0, 10000) + "/" + needValue;
                if (_mainController._TaskValues.speedMatchMaxCount >= needValue) {
                    _label.gameObject.SetActive(false);
                    checkMark.SetActive(true);
                }
                break;
            case taskType.matchAllAssociate:
                _label.text = Mathf.Clamp(_mainController._TaskValues.NfromAllAssoc, 0, 10000) + "/" + needValue;
                // This case completes only on exact equality: with needValue 5, a count of 5 shows
                // the check mark, while a count of 6 leaves "6/5" on screen.
                if (_mainController._TaskValues.NfromAllAssoc == needValue) {
                    _label.gameObject.SetActive(false);
                    checkMark.SetActive(true);
                }
                break;
            case taskType.matchNAssociate:
                _label.text = Mathf.Clamp(_mainController._TaskValues.NForAssociatePairs, 0, 10000) + "/" + needValue;
                if (_mainController._TaskValues.NForAssociatePairs >= needValue) {
                    _label.gameObject.SetActive(false);
                    checkMark.SetActive(true);
                }
                break;
            case taskType.unlockAllTiles:
                _label.text = Mathf.Clamp(_mainController._TaskValues.NfromAllLocked, 0, 10000) + "/" + needValue;
                // Like matchAllAssociate, this case needs the counter to equal needValue exactly
                // rather than reach or pass it.
                if (_mainController._TaskValues.NfromAllLocked == needValue) {
                    _label.gameObject.SetActive(false);
                    checkMark.SetActive(true);
                }
                break;
            case taskType.unlockNTiles:
                _label.text = Mathf.Clamp(_mainController._TaskValues.NForUnlockTiles, 0, 10000) + "/" + needValue;
                if (_mainController._TaskValues.NForUnlockTiles >= needValue) {
                    _label.gameObject.SetActive(false);
                    checkMark.SetActive(true);
                }
                break;
        }
    }
}
