/*
 * Chooses and displays first-use hints at fixed game moments. Start copies the event list from
 * GameDataManager and splits it into one list per moment by KeyMoment. Each public trigger then
 * filters its list by saved show-once markers and by level or task, takes the event with the
 * lowest priority value, and spawns a hint prefab under the matching UI root. The instance
 * registers itself in ObjectsManager and survives scene loads, so callers reach it through
 * GetFuemanager. Triggers called before Start find empty lists and show nothing.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using fue;
using FUE;
using Core.Managers;
using UnityEngine;


    public class FUEMANAGER : MonoBehaviour
    {
        /// <summary>
        /// Parents for spawned hints: map-open and completed-level hints go under UIRootMainMap,
        /// shop hints under UIRootShop, and level info, task, finish and level start hints under
        /// UIRootInGame.
        /// </summary>
        public GameObject UIRootMainMap;
        public GameObject UIRootShop;
        public GameObject UIRootInGame;

        /// <summary>
        /// Overwritten in Start with the list held by GameDataManager, so Inspector contents do not
        /// survive Start.
        /// </summary>
        public List<FUEEvent> _FueEvents;
        /// <summary>
        /// ApplyDataToFue instantiates this prefab; it must contain an FUEController child that
        /// carries a UIAnchor.
        /// </summary>
        public GameObject FUEPrefab;
        public GameObject FUEGamePrefab;
        GameDataManager _dataManager;
        private int OpenMapIterator;

        //boosts
        List<FUEEvent> OpenBoostsMenuSortedEvents = new List<FUEEvent>();

        //map
        List<FUEEvent> OpenMapSortedEvents = new List<FUEEvent>();

        //complete
        List<FUEEvent> CompletedLevelSortedEvents = new List<FUEEvent>();

        //shop
        List<FUEEvent> openShopSortedEvents = new List<FUEEvent>();

        //levelPopUp
        List<FUEEvent> OpenLevelInfoSortedEvents = new List<FUEEvent>();

        //task completed popUp
        List<FUEEvent> CompletedTaskSortedEvents = new List<FUEEvent>();


        //level completed popUp
        List<FUEEvent> OpenFinishPopUpSortedEvents = new List<FUEEvent>();

        //level start
        List<FUEEvent> StartLevelSortedEvents = new List<FUEEvent>();

        public GameObject btnInviteFriends;
        public GameObject btnBottomPanel;
        public GameObject btnNews;
        public GameObject btnMessenges;
        public GameObject btnGifts;
        public GameObject btnShop;

        public GameObject btnAddBoost;
        public GameObject btnByBoost;


        public GameObject InGameGoals;
        public GameObject InGameTimeOrSteps;
        public GameObject InGameBoostsSlots;
        public GameObject levelMarker;
        public GameObject InGameBoostsShopButton;

        public GameObject finishPopUp;

        public GameObject BoostLink;


        /// <summary>
        /// The per-moment lists are built once here as new lists, so events added to the data
        /// manager's list after Start never reach them.
        /// </summary>
        void Start()
        {
            // Registration makes the instance reachable through GetFuemanager, and
            // DontDestroyOnLoad keeps both the object and the registration across scene loads.
            ObjectsManager.Fuemanager = this;
            DontDestroyOnLoad(gameObject);

            _dataManager = GameDataManager.GetInstance();
            _FueEvents = _dataManager._FueEvents;

            CompletedTaskSortedEvents = SortFUEEventsByGameMoment(FUEEventsData.GameMomentsNames.CompletedTaskInLevel);
            OpenBoostsMenuSortedEvents = SortFUEEventsByGameMoment(FUEEventsData.GameMomentsNames.OpenBoostsShopWindow);
            OpenMapSortedEvents = SortFUEEventsByGameMoment(FUEEventsData.GameMomentsNames.OpenMainMap);
            CompletedLevelSortedEvents = SortFUEEventsByGameMoment(FUEEventsData.GameMomentsNames.CompletedLevel);
            openShopSortedEvents = SortFUEEventsByGameMoment(FUEEventsData.GameMomentsNames.OpenShop);
            OpenLevelInfoSortedEvents = SortFUEEventsByGameMoment(FUEEventsData.GameMomentsNames.OpenLevInfo);
            OpenFinishPopUpSortedEvents = SortFUEEventsByGameMoment(FUEEventsData.GameMomentsNames.OpenFinishWindow);
            StartLevelSortedEvents = SortFUEEventsByGameMoment(FUEEventsData.GameMomentsNames.StartLevelN);
        }

        /// <summary>
        /// Keeps, in their original order, the events whose KeyMoment equals the key exactly;
        /// ordering by priority happens later in each trigger. Returns an empty list when none
        /// match.
        /// </summary>
        List<FUEEvent> SortFUEEventsByGameMoment(string gameMomentKey)
        {
            List<FUEEvent> sortedEvents = new List<FUEEvent>();

            foreach (FUEEvent fueEvent in _FueEvents)
            {
                if (fueEvent.KeyMoment == gameMomentKey)
                {
                    sortedEvents.Add(fueEvent);
                }
            }

            return sortedEvents;
        }


        /// <summary>
        /// Returns null before an instance's Start has run or after it is destroyed, because
        /// OnDestroy clears the shared reference.
        /// </summary>
        public static FUEMANAGER GetFuemanager()
        {
            return ObjectsManager.Fuemanager;
        }

        void OnDestroy()
        {
            ObjectsManager.Fuemanager = null;
        }

        /// <summary>
        /// Unlike the other triggers, this does not order by priority. The first matching event in
        /// list order goes to the OpenBoostsMenuButton found in the scene, which must exist
        /// whenever an event matches; no UI root is used.
        /// </summary>
        public void OpenBoostsMenu(int level)
        {
            List<FUEEvent> sortedEvents = new List<FUEEvent>();

            foreach (var fueEvent in OpenBoostsMenuSortedEvents)
            {
                // The two ShowOne branches never both run for one event. A show-once event
                // qualifies only while nothing is saved under "fuealreadyshow" plus its fue_id,
                // and other events qualify every time. Both kinds then need KeyParameter equal to
                // the level.
                if (fueEvent.ShowOne)
                {
                    if (SavesManager.SelectParameter("fuealreadyshow" + fueEvent.fue_id) == string.Empty)
                    {
                        if (level == fueEvent.KeyParameter)
                        {
                            sortedEvents.Add(fueEvent);
                        }
                    }
                }

                if (!fueEvent.ShowOne)
                {
                    if (level == fueEvent.KeyParameter)
                    {
                        sortedEvents.Add(fueEvent);
                    }
                }
            }

            if (sortedEvents.Count > 0)
            {
                FindObjectOfType<OpenBoostsMenuButton>().ShowFueInBoostsMenu(sortedEvents[0]);
            }
        }

        /// <summary>
        /// Ignores KeyParameter, so every map event that passes the show-once check competes on
        /// priority alone.
        /// </summary>
        public void OpenMainMap()
        {
            List<FUEEvent> sortedEvents = new List<FUEEvent>();

            foreach (var fueEvent in OpenMapSortedEvents)
            {
                if (fueEvent.ShowOne)
                {
                    if (SavesManager.SelectParameter("fuealreadyshow" + fueEvent.fue_id) == string.Empty)
                    {
                        sortedEvents.Add(fueEvent);
                    }
                }

                if (!fueEvent.ShowOne)
                {
              
                            sortedEvents.Add(fueEvent);
                    
                }
            }

            if (sortedEvents.Count > 0)
            {
                // OrderBy sorts ascending and is stable, so the smallest priority wins and ties
                // keep list order; for example, priorities 5, 2, 2 show the first event with 2.
                // Only one hint is spawned per call.
                sortedEvents = sortedEvents.OrderBy(o => o.priority).ToList();
                ApplyDataToFue(sortedEvents[0], UIRootMainMap);
            }
        }

        /// <summary>
        /// Uses the same level filter as the in-level triggers but places the hint under
        /// UIRootMainMap rather than UIRootInGame.
        /// </summary>
        public void CompletedLevel(int level)
        {
            List<FUEEvent> sortedEvents = new List<FUEEvent>();

            foreach (var fueEvent in CompletedLevelSortedEvents)
            {
                if (fueEvent.ShowOne)
                {
                    if (SavesManager.SelectParameter("fuealreadyshow" + fueEvent.fue_id) == string.Empty)
                    {
                        if (fueEvent.KeyParameter == level)
                        {
                            sortedEvents.Add(fueEvent);
                        }
                    }
                }
                
                if (!fueEvent.ShowOne)
                {
                    if (fueEvent.KeyParameter == level)
                    {
                        sortedEvents.Add(fueEvent);
                    }
                }
            }

            if (sortedEvents.Count > 0)
            {
                sortedEvents = sortedEvents.OrderBy(o => o.priority).ToList();
                ApplyDataToFue(sortedEvents[0], UIRootMainMap);
            }
        }

        /// <summary>
        /// Spawns one hint. The prefab root goes under the given UI root, and its FUEController
        /// child receives the event data and a reference back to this manager before its content is
        /// applied.
        /// </summary>
        void ApplyDataToFue(FUEEvent _fueEvent, GameObject _uiRoot)
        {
            GameObject fuePrefab = Instantiate(FUEPrefab, transform.position, Quaternion.identity) as GameObject;
            GameObject FueController = fuePrefab.GetComponentInChildren<FUEController>().gameObject;
            // Assigning parent keeps the world transform, so local position and scale are reset
            // afterwards to centre the hint in the root at unit scale; setting them before
            // reparenting would be overwritten.
            fuePrefab.transform.parent = _uiRoot.transform;
            fuePrefab.transform.localPosition = Vector3.zero;
            fuePrefab.transform.localScale = Vector3.one;

            FueController.transform.localScale = Vector3.one;
            // Anchors the controller to the same UI root. Z is zeroed so the hint sits in the
            // root's plane, while x and y keep the prefab's offsets.
            FueController.GetComponent<UIAnchor>().container = _uiRoot;
            FueController.transform.localPosition = new Vector3(FueController.transform.localPosition.x, FueController.transform.localPosition.y, 0);

            FUEController scriptComponent = FueController.GetComponent<FUEController>();
            // Data and manager must be assigned before ApplyCharacterData runs, whether it runs
            // immediately or after the delay.
            scriptComponent._FueData = _fueEvent;
            scriptComponent._fuemanager = this;

            // A delayed event only fills in character data when the delay elapses. Until then the
            // controller exists without content.
            if (_fueEvent.Delay > 0f)
            {
                // Each delayed hint waits for its own controller and is skipped if that
                // controller has been destroyed in the meantime.
                StartCoroutine(ApplyDataAfterDelay(scriptComponent, _fueEvent.Delay));
            }
            else
            {
                scriptComponent.ApplyCharacterData();
            }
        }

        /// <summary>
        /// Runs on this manager, so the wait does not depend on the hint object staying alive.
        /// WaitForSeconds counts scaled time, so a time scale of zero holds the hint empty. The
        /// null check also catches a destroyed controller, because Unity's equality treats
        /// destroyed objects as null.
        /// </summary>
        private IEnumerator ApplyDataAfterDelay(FUEController controller, float delay)
        {
            yield return new WaitForSeconds(delay);
            if (controller != null)
            {
                controller.ApplyCharacterData();
            }
        }

        /// <summary>
        /// There is no level filter here; candidates collect in sortedEvents2, and the winner is
        /// placed under UIRootShop.
        /// </summary>
        public void OpenShopWindow()
        {
            List<FUEEvent> sortedEvents = new List<FUEEvent>();
            List<FUEEvent> sortedEvents2 = new List<FUEEvent>();

            foreach (var fueEvent in openShopSortedEvents)
            {
                if (fueEvent.ShowOne)
                {
                    if (SavesManager.SelectParameter("fuealreadyshow" + fueEvent.fue_id) == string.Empty)
                    {
                        sortedEvents2.Add(fueEvent);
                    }
                }

                if (!fueEvent.ShowOne)
                {
                    sortedEvents2.Add(fueEvent);
                }
            }

            if (sortedEvents2.Count > 0)
            {
                sortedEvents2 = sortedEvents2.OrderBy(o => o.priority).ToList();
                ApplyDataToFue(sortedEvents2[0], UIRootShop);
            }
        }

        /// <summary>
        /// Shows the level info hint for the given level under UIRootInGame, or spawns nothing when
        /// no event matches.
        /// </summary>
        public void OpenLevelInfo(int level)
        {
            List<FUEEvent> sortedEvents = new List<FUEEvent>();

            foreach (var fueEvent in OpenLevelInfoSortedEvents)
            {
                if (fueEvent.ShowOne)
                {
                    if (SavesManager.SelectParameter("fuealreadyshow" + fueEvent.fue_id) == string.Empty)
                    {
                        if (fueEvent.KeyParameter == level)
                        {
                            sortedEvents.Add(fueEvent);
                        }
                    }
                }

                if (!fueEvent.ShowOne)
                {
                    if (fueEvent.KeyParameter == level)
                    {
                        sortedEvents.Add(fueEvent);
                    }
                }
            }

            if (sortedEvents.Count > 0)
            {
                sortedEvents = sortedEvents.OrderBy(o => o.priority).ToList();
                ApplyDataToFue(sortedEvents[0], UIRootInGame);
            }
        }

        /// <summary>
        /// Both the level and the task must match. For example, level 4 with task 2 selects only
        /// events with KeyParameter 4 and taskID 2.
        /// </summary>
        public void CompletedTask(int level, int taskID)
        {
            List<FUEEvent> sortedEvents = new List<FUEEvent>();

            foreach (var fueEvent in CompletedTaskSortedEvents)
            {
                if (fueEvent.ShowOne)
                {
                    if (SavesManager.SelectParameter("fuealreadyshow" + fueEvent.fue_id) == string.Empty)
                    {
                        if (fueEvent.KeyParameter == level && fueEvent.taskID == taskID)
                        {
                            sortedEvents.Add(fueEvent);
                        }
                    }
                }

                if (!fueEvent.ShowOne)
                {
                    if (fueEvent.KeyParameter == level && fueEvent.taskID == taskID)
                    {
                        sortedEvents.Add(fueEvent);
                    }
                }
            }

            if (sortedEvents.Count > 0)
            {
                sortedEvents = sortedEvents.OrderBy(o => o.priority).ToList();
                ApplyDataToFue(sortedEvents[0], UIRootInGame);
            }
        }

        /// <summary>
        /// Shows the finish popup hint for the given level, chosen by the same show-once, level and
        /// priority rules as the other in-level triggers.
        /// </summary>
        public void OpenFinishPopUp(int level)
        {
            List<FUEEvent> sortedEvents = new List<FUEEvent>();

            foreach (var fueEvent in OpenFinishPopUpSortedEvents)
            {
                if (fueEvent.ShowOne)
                {
                    if (SavesManager.SelectParameter("fuealreadyshow" + fueEvent.fue_id) == string.Empty)
                    {
                        if (fueEvent.KeyParameter == level)
                        {
                            sortedEvents.Add(fueEvent);
                        }
                    }
                }

                if (!fueEvent.ShowOne)
                {
                    if (fueEvent.KeyParameter == level)
                    {
                        sortedEvents.Add(fueEvent);
                    }
                }
            }

            if (sortedEvents.Count > 0)
            {
                sortedEvents = sortedEvents.OrderBy(o => o.priority).ToList();
                ApplyDataToFue(sortedEvents[0], UIRootInGame);
            }
        }


        /// <summary>
        /// Called when a level starts. With no qualifying event for that level, nothing is spawned.
        /// </summary>
        public void StartLevelN(int level)
        {
            List<FUEEvent> sortedEvents = new List<FUEEvent>();

            foreach (var fueEvent in StartLevelSortedEvents)
            {
                if (fueEvent.ShowOne)
                {
                    if (SavesManager.SelectParameter("fuealreadyshow" + fueEvent.fue_id) == string.Empty)
                    {
                        if (fueEvent.KeyParameter == level)
                        {
                            sortedEvents.Add(fueEvent);
                        }
                    }
                }

                if (!fueEvent.ShowOne)
                {
                    if (fueEvent.KeyParameter == level)
                    {
                        sortedEvents.Add(fueEvent);
                    }
                }
            }

            if (sortedEvents.Count > 0)
            {
                sortedEvents = sortedEvents.OrderBy(o => o.priority).ToList();
                ApplyDataToFue(sortedEvents[0], UIRootInGame);
            }
        }
    }
