/*
 * Draws an immediate-mode editing panel for level settings kept on the LevelDataEditor on the same
 * GameObject. Awake must run before OnGUI, because every field is read from that component and
 * written straight back to it. On each OnGUI pass, a text field shows the current value, the
 * returned text is parsed to int and stored, so an edit takes effect on the next GUI event. A
 * middle area lists the task IDs for reference, and a right area lists per-grid data, with buttons
 * that call AddGrid, RemoveGrid and SaveData.
 */
using UnityEngine;
using DG.Tweening;


public class LevelParamsUI : MonoBehaviour {

	/// <summary>
	/// Assigned once in Awake from the same GameObject, and used by every statement in OnGUI.
	/// </summary>
	LevelDataEditor m;

	// Use this for initialization
	void Awake () {
        m = GetComponent<LevelDataEditor>();
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	private string levelString = "1";

    int levelNumberForLoad; 
    /// <summary>
    /// Kept as a field so the grid list keeps its scroll offset between OnGUI calls;
    /// BeginScrollView returns the updated offset, which is stored again.
    /// </summary>
    Vector2 scrollPos;
    void OnGUI()
    {
        GUILayout.Label("need level: ");
        // The second TextField argument caps the input length; 3 characters allow level numbers up
        // to 999. The parsed value is written back on every pass.
        m.levelNumber = int.Parse(GUILayout.TextField(m.levelNumber.ToString(), 3));
        if (GUILayout.Button("Select Level"))
        {
            // Uses the number parsed just above, so the button acts on whatever the field
            // currently holds.
            m.ReloadSceneAndSelectNeedLevel(m.levelNumber);
        }

        // Steps per level, then time per level; the time field allows up to 9 characters.
        GUILayout.Label("шаги на уровень:");
        m.Steps = int.Parse(GUILayout.TextField(m.Steps.ToString(), 5));
        GUILayout.Label("время на уровень:");
        m.TimeInSeconds = int.Parse(GUILayout.TextField(m.TimeInSeconds.ToString(), 9));

        // Star thresholds: the score needed for the third star, then the steps and time for the
        // second star.
        GUILayout.Label("Данные для получение звезд за уровень");
        GUILayout.Label("очков для 3й звезды:");
        m.ScoreForthreeStar = int.Parse(GUILayout.TextField(m.ScoreForthreeStar.ToString(), 5));
        GUILayout.Label("шагов для 2й звезды:");
        m.StepsForSecondStar = int.Parse(GUILayout.TextField(m.StepsForSecondStar.ToString(), 5));
        GUILayout.Label("время для 2й звезды:");
        m.TimeForSecondStar = int.Parse(GUILayout.TextField(m.TimeForSecondStar.ToString(), 9));
        
        // Level goals: a target score, then three task slots built the same way, each a task ID
        // plus value fields chosen by that ID.
        GUILayout.Label("Задачи на уровень");
        GUILayout.Label("набрать очков:");
        m.TargetScore = int.Parse(GUILayout.TextField(m.TargetScore.ToString(), 7));

        // The horizontal group keeps the task ID field and its value fields on one row.
        GUILayout.BeginHorizontal();
        GUILayout.Label("первая задача:");
        m.firstTaskID = int.Parse(GUILayout.TextField(m.firstTaskID.ToString(), 2));
        // The ID picks which value fields appear. IDs 4 and 5 show only a label and store no
        // value, ID 6 shows a count and a time, and the other listed IDs show one value. An
        // unlisted ID, such as 0 or 2, shows nothing and leaves firstTaskValue unchanged.
        switch (m.firstTaskID)
        {
            case 1: GUILayout.Label("разобрать первую сетку за время:");
                    m.firstTaskValue = int.Parse(GUILayout.TextField(m.firstTaskValue.ToString(), 9));  break;
            case 3: GUILayout.Label("довести спид матч до уровня:");
                    m.firstTaskValue = int.Parse(GUILayout.TextField(m.firstTaskValue.ToString(), 9));  break;
            case 4: GUILayout.Label("разлочить все залоченные тайлы");break;
            case 5: GUILayout.Label("заматчить все ассоциативные тайлы");break;
            case 6: GUILayout.Label("разобрать сеток:");
                     m.firstTaskValue = int.Parse(GUILayout.TextField(m.firstTaskValue.ToString(), 9));
                     GUILayout.Label("за время:");
                     // Only ID 6 uses the second value field of a task.
                     m.firstTaskSecondValue = int.Parse(GUILayout.TextField(m.firstTaskSecondValue.ToString(), 9)); break;
            case 7: GUILayout.Label("заматчить ассоциативных пар:");
                     m.firstTaskValue = int.Parse(GUILayout.TextField(m.firstTaskValue.ToString(), 9)); break;
            case 8: GUILayout.Label("цепь из ассоциативных пар до уровня:");
                     m.firstTaskValue = int.Parse(GUILayout.TextField(m.firstTaskValue.ToString(), 9)); break;
            case 9: GUILayout.Label("разлочить тайлов:");
                     m.firstTaskValue = int.Parse(GUILayout.TextField(m.firstTaskValue.ToString(), 9)); break;
            case 10: GUILayout.Label("цепь до уровня:");
                     m.firstTaskValue = int.Parse(GUILayout.TextField(m.firstTaskValue.ToString(), 9)); break;
			case 11: GUILayout.Label("мультиматч до уровня:");
					m.firstTaskValue = int.Parse(GUILayout.TextField(m.firstTaskValue.ToString(), 9)); break;
        }

        GUILayout.EndHorizontal();

        // Second task slot; the ID mapping is the same as for the first slot, but the values go to
        // the second-task fields.
        GUILayout.BeginHorizontal();
        GUILayout.Label("вторая задача:");
        m.secondTaskID = int.Parse(GUILayout.TextField(m.secondTaskID.ToString(), 2));
        switch (m.secondTaskID)
        {
            case 1:
                GUILayout.Label("разобрать первую сетку за время:");
                m.secondTaskValue = int.Parse(GUILayout.TextField(m.secondTaskValue.ToString(), 9)); break;
            case 3:
                GUILayout.Label("довести спид матч до уровня:");
                m.secondTaskValue = int.Parse(GUILayout.TextField(m.secondTaskValue.ToString(), 9)); break;
            case 4: GUILayout.Label("разлочить все залоченные тайлы"); break;
            case 5: GUILayout.Label("заматчить все ассоциативные тайлы"); break;
            case 6:
                GUILayout.Label("разобрать сеток:");
                m.secondTaskValue = int.Parse(GUILayout.TextField(m.secondTaskValue.ToString(), 9));
                GUILayout.Label("за время:");
                m.secondTaskSecondValue = int.Parse(GUILayout.TextField(m.secondTaskSecondValue.ToString(), 9)); break;
            case 7:
                GUILayout.Label("заматчить ассоциативных пар:");
                m.secondTaskValue = int.Parse(GUILayout.TextField(m.secondTaskValue.ToString(), 9)); break;
            case 8:
                GUILayout.Label("цепь из ассоциативных пар до уровня:");
                m.secondTaskValue = int.Parse(GUILayout.TextField(m.secondTaskValue.ToString(), 9)); break;
            case 9:
                GUILayout.Label("разлочить тайлов:");
                m.secondTaskValue = int.Parse(GUILayout.TextField(m.secondTaskValue.ToString(), 9)); break;
            case 10:
                GUILayout.Label("цепь до уровня:");
                m.secondTaskValue = int.Parse(GUILayout.TextField(m.secondTaskValue.ToString(), 9)); break;
			case 11: GUILayout.Label("мультиматч до уровня:");
					m.secondTaskValue = int.Parse(GUILayout.TextField(m.secondTaskValue.ToString(), 9)); break;
        }

        GUILayout.EndHorizontal();

        // Third task slot, with the same mapping; its ID field is ThirdTaskID, with a capital T,
        // while its values use thirdTask names.
        GUILayout.BeginHorizontal();
        GUILayout.Label("третья задача:");
        m.ThirdTaskID = int.Parse(GUILayout.TextField(m.ThirdTaskID.ToString(), 2));
        switch (m.ThirdTaskID)
        {
            case 1:
                GUILayout.Label("разобрать первую сетку за время:");
                m.thirdTaskValue = int.Parse(GUILayout.TextField(m.thirdTaskValue.ToString(), 9)); break;
            case 3:
                GUILayout.Label("довести спид матч до уровня:");
                m.thirdTaskValue = int.Parse(GUILayout.TextField(m.thirdTaskValue.ToString(), 9)); break;
            case 4: GUILayout.Label("разлочить все залоченные тайлы"); break;
            case 5: GUILayout.Label("заматчить все ассоциативные тайлы"); break;
            case 6:
                GUILayout.Label("разобрать сеток:");
                m.thirdTaskValue = int.Parse(GUILayout.TextField(m.thirdTaskValue.ToString(), 9));
                GUILayout.Label("за время:");
                m.thirdTaskSecondValue = int.Parse(GUILayout.TextField(m.thirdTaskSecondValue.ToString(), 9)); break;
            case 7:
                GUILayout.Label("заматчить ассоциативных пар:");
                m.thirdTaskValue = int.Parse(GUILayout.TextField(m.thirdTaskValue.ToString(), 9)); break;
            case 8:
                GUILayout.Label("цепь из ассоциативных пар до уровня:");
                m.thirdTaskValue = int.Parse(GUILayout.TextField(m.thirdTaskValue.ToString(), 9)); break;
            case 9:
                GUILayout.Label("разлочить тайлов:");
                m.thirdTaskValue = int.Parse(GUILayout.TextField(m.thirdTaskValue.ToString(), 9)); break;
            case 10:
                GUILayout.Label("цепь до уровня:");
                m.thirdTaskValue = int.Parse(GUILayout.TextField(m.thirdTaskValue.ToString(), 9)); break;
			case 11: GUILayout.Label("мультиматч до уровня:");
					m.thirdTaskValue = int.Parse(GUILayout.TextField(m.thirdTaskValue.ToString(), 9)); break;
        }

        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("количество типов тайлов:");
        // Unlike the other fields, this one has no length cap.
        m.customCubesTypesCount = int.Parse(GUILayout.TextField(m.customCubesTypesCount.ToString()));
        GUILayout.EndHorizontal();


        // Reference panel sized from the screen: on 1920 by 1080 it starts at x 768, y 54 and is
        // 480 by 972 pixels. Its list matches the switch cases above, with ID 2 absent from both.
        GUILayout.BeginArea(new Rect(Screen.width * 0.4f, Screen.height * 0.05f, Screen.width * 0.25f, Screen.height *0.9f), "TASKS IDs");
        GUILayout.Label("id 1: разобрать первую фигуру за время t");
        GUILayout.Label("id 3: довест спид матч до N");
        GUILayout.Label("id 4: разлочить все залоченные тайлы");
        GUILayout.Label("id 5: заматчить все ассоциативные");
        GUILayout.Label("id 6: разобрать N фигур за T секунд");
        GUILayout.Label("id 7: удалить N ассоциативных");
        GUILayout.Label("id 8: цепь из ассоциативных до N");
        GUILayout.Label("id 9: разлочить N");
        GUILayout.Label("id 10: цепь до N");
		GUILayout.Label("id 11: мультиматч до N");
        GUILayout.EndArea();


        // Grid panel on the right: on 1920 by 1080 it starts at x 1344 and is about 518 pixels
        // wide. Everything up to EndArea is placed inside it.
        GUILayout.BeginArea(new Rect(Screen.width * 0.7f, Screen.height * 0.05f, Screen.width * 0.27f, Screen.height * 0.9f), "Grids Data");
        scrollPos = GUILayout.BeginScrollView(scrollPos);
        // Blank labels serve only as vertical spacing.
        GUILayout.Label(" ");
        GUILayout.Label(" ");
        // Counts only non-null grids, so the round labels stay consecutive: for the entries A,
        // null, B the labels are ROUND 1 and ROUND 2, while the list indexes are 0 and 2.
        int roundCountNormal = 0;
        for (int Round = 0; Round < m._GridsData.Count; Round++)
        {
            if (m._GridsData[Round] != null)
            {
                roundCountNormal++;
                GUILayout.Label(" ");
                GUILayout.Label(" ");
                GUILayout.Label("ROUND " + roundCountNormal);

                // The label shows the name as it was at the start of this pass, above the editable
                // copy.
                GUILayout.Label(m._GridsData[Round].gridName);
                if (m._GridsData[Round].gridName != string.Empty)
                {
                    m._GridsData[Round].gridName = GUILayout.TextField(m._GridsData[Round].gridName);
                }
                else
                {
                    // An empty name gets a field preset to gridName1; because TextField returns
                    // the text it shows, the name becomes gridName1 on this same pass.
                    m._GridsData[Round].gridName = GUILayout.TextField("gridName1");
                }

                GUILayout.Label("custom locked count:");
                // Custom locked and associative locked counts are capped at 3 characters, so at
                // most 999.
                m._GridsData[Round].customLockedTiles = int.Parse(GUILayout.TextField(m._GridsData[Round].customLockedTiles.ToString(),3));

                GUILayout.Label("assoc locked count: ");
                m._GridsData[Round].assocLockedtiles = int.Parse(GUILayout.TextField(m._GridsData[Round].assocLockedtiles.ToString(), 3));

                GUILayout.Label("  associate pairs");
                // One field for each entry already in associatePairs; this loop edits the counts
                // but never changes the list length.
                for (int i = 0; i < m._GridsData[Round].associatePairs.Count; i++)
                {
                    GUILayout.Label("count this type: ");
                    m._GridsData[Round].associatePairs[i] = int.Parse(GUILayout.TextField(m._GridsData[Round].associatePairs[i].ToString(),3));
                }

                if (GUILayout.Button("Remove Grid"))
                {
                    // Passes the list index rather than the round number, so null entries earlier
                    // in the list do not change which grid is targeted.
                    m.RemoveGrid(Round);
                }
            }
        }
        GUILayout.EndScrollView();

        // Add Grid and SaveData sit below the scroll view but inside the area, so they stay in
        // place while the grid list scrolls.
        if (GUILayout.Button("Add Grid"))
        {
            m.AddGrid();
        }

        if (GUILayout.Button("SaveData"))
        {
            m.SaveData();
        }
        GUILayout.EndArea();

    }


    
	
}
