/*
 * Shows a scrollable leaderboard for the current level, and in the level-complete view it also
 * submits the player's scores and checks whether the player just overtook someone. GetLeaderBoard
 * runs only when SocialNetManager reports a login; its async callbacks parse the JSON response
 * into _UsersInLb (user to score), record the player's row in _meIndex, then call
 * InstanceLeaderBoardData, which spawns one row prefab per user under Parent. LBWhere picks the
 * mode: inLevCompleted makes two requests, a read then an update, while inLevInfo makes one read.
 * OnEnable starts a fetch only while _UsersInLb is empty, and the GoTo buttons spring the scroll
 * view to a built row.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using SimpleJSON;

public class LeaderBoardController : MonoBehaviour {

    public UIScrollView ScrollView;
    public Vector3 FirstItemPos;
    public float Gap;
    public GameObject LbItemPrefab;
    public GameObject leaderBoardObject;
    public string leaderBoardResponse;
    private int lberror;

    private bool _passFriendShowed;

    private int _posBefore;
    private int _nowLevel;
    public Transform ScrollViewTrnsform;
    private Transform _lbTransform;
    public GameObject GoToFirstButton;
    public GameObject GoToMeButton;

    public enum LBType
    {
        inLevCompleted,
        inLevInfo
    }

    public LBType LBWhere;

    public SocialNetManager SocialManager;
    public Dictionary<string, string> _UsersData = new Dictionary<string, string>();
    public Dictionary<string, Texture2D> _UsersAvatars = new Dictionary<string, Texture2D>();

    private List<GameObject> _lbItems = new List<GameObject>(); 
	// Use this for initialization
	void Start () {
	    SocialManager = SocialNetManager.GetSocialNetManager();
        
        _lbTransform = leaderBoardObject.transform;
        // Offset between the leaderboard object and the scroll view, captured once so that Update
        // can keep the scroll view at the same distance when the leaderboard moves.
        _deltaPos = _lbTransform.localPosition - ScrollViewTrnsform.localPosition;
        GoToFirstButton.SetActive(false);
        GoToMeButton.SetActive(false);
	}
    Vector3 _deltaPos = Vector3.zero;

    public string dataFilter;

    private bool lbInstantiated;

    public UIAnchor LbAnchor;

	// Update is called once per frame
	void Update () {
        // A zero offset turns the follow off, so a scroll view that sits exactly on the
        // leaderboard object is never repositioned.
        if(_deltaPos != Vector3.zero)
        ScrollViewTrnsform.localPosition = _lbTransform.localPosition- _deltaPos;
	}

    private int _meIndex;
    private Dictionary<userData, int> _UsersInLb  = new Dictionary<userData, int>();
    public void GetLeaderBoard()
    {
        int scoreBefore = 0;
        _nowLevel = ObjectsManager.MainController.ActualLevelData.markerId;

        // The id is read before the login check, so SocialManager.FacebookData.Me has to exist
        // even when not logged in.
        string myId = SocialManager.FacebookData.Me.FbId;
        if (SocialManager.IsLogin)
        {
            leaderBoardObject.SetActive(true);
        
            if (LBWhere == LBType.inLevCompleted)
            {
                //вытаскиваем очки из прошлого уровня
                SocialManager.GetLeaderBoard(_nowLevel, 30,((resp, error) =>
                {
                    if (error != null)
                    {
                        Messenger.Broadcast("LevCompltdChangeAnchor");
                        Mlog.Log("get leaderboard error: " + error);
                        return;
                    }
                    //STRING TO JSON OBJECT!
                    JSONNode dataJsonObject = new JSONNode();
                    dataJsonObject = JSONNode.Parse(resp);

                    for (int i = 0; i < dataJsonObject["data"].Count; i++)
                    {
                        var player = dataJsonObject["data"][i].AsObject;

                        //get score
                        long playerId = 0;
                        // With a known own id the player's row is matched by id; otherwise the
                        // first row whose user has a level above 0 sets playerId, and the entry
                        // with a level above 0 is treated as the player's.
                        var currenProfilePlayerId =long.Parse( player["user"]["id"].Value);
                        if (!string.IsNullOrEmpty(myId))
                            playerId = long.Parse(myId);
                        else if (player["user"]["level"].AsInt > 0)
                            playerId = currenProfilePlayerId;
                        Mlog.Log(player["user"]["id"].Value + " -- my id: " +  myId);

                        if (currenProfilePlayerId == playerId)
                        {
                            _posBefore = i;
                            scoreBefore = player["score"].AsInt;
							Mlog.Log("score before: " + scoreBefore);
                        }
                    }
                    // No previous score puts _posBefore one past the last row, so whatever place
                    // the player gets now counts as higher than before.
                    if (scoreBefore == 0)
                    {
                            _posBefore = dataJsonObject["data"].Count;
                    }
                    
                }));
				Mlog.Log( _nowLevel);

                //собираем очки за пройденные уровни
                Dictionary<int, int> newLevscoresDic = new Dictionary<int, int>();
                // When the current level is past the stored max level, the saved scores of every
                // earlier level go into the same update. For example, level 4 with max level 2
                // sends levels 1, 2 and 3 from saves plus level 4.
                if (_nowLevel > SocialManager.FacebookData.Me.MaxLevel)
                {
					Mlog.Log("now level: " + _nowLevel + " max level: " + SocialManager.FacebookData.Me.MaxLevel);
                    for (int i = 1; i < _nowLevel; i++)
                    {
                        var id = i;
                        var score = SavesManager.LoadValueAsInt("Level " + (id) + ":score:");
                        Mlog.Log("level: " + id + " score:" + score);
                        newLevscoresDic.Add((id), score);
                    }
                }
                
                newLevscoresDic.Add(_nowLevel, SavesManager.LoadValueAsInt(
                    ObjectsManager.MainController.ActualLevelData.name + ":score"));

                // Second request, at most 40 entries: submits the scores and answers with the new
                // board, which rebuilds _UsersInLb from scratch.
                SocialManager.UpdateLeaderBoard(newLevscoresDic, _nowLevel, 40, ((resp, errorData) =>
                {
                    if (errorData != null)
                    {
                        Messenger.Broadcast("LevCompltdChangeAnchor");
						Mlog.Log("error: " + errorData);

						return;
                    }
                    //STRING TO JSON OBJECT!
                    JSONNode dataJsonObject = new JSONNode();
                    dataJsonObject = JSONNode.Parse(resp);
                    _UsersInLb = new Dictionary<userData, int>();
                    for (int i = 0; i < dataJsonObject["data"].Count; i++)
                    {
                        //found user and add him to dictionary
                        var player = dataJsonObject["data"][i].AsObject;
                        userData userData = new userData();
                        userData.FbId = player["user"]["id"].Value;
                        userData.Name = player["user"]["name"].Value;
                        userData.PictureUrl = player["user"]["avatar"].Value;

                        //get score
                        var score = player["score"].AsInt;

                        if (player["user"]["level"].AsInt > 0)
                            myId = userData.FbId;
                        if (userData.FbId == myId)
                        {
                            _meIndex = i;
							Mlog.Log("pos before: " + _posBefore + " pos now: " + i + " jsn count: " +
                                     dataJsonObject["data"].Count);
                        }
                        // The pass-friend check needs the player's own row, a better place than
                        // before, and a next row below it to compare against.
                        if (userData.FbId == myId && _posBefore > i && i < dataJsonObject["data"].Count - 1)
                        {
                            var secddata = dataJsonObject["data"][i + 1].AsObject;

                            var secdname = secddata["user"]["name"].Value;
                            var secdScore = secddata["score"].AsInt;
                            var avaSecUrl = secddata["user"]["avatar"].Value;
							Mlog.Log("score: " + score + " scnd score: " + secdScore + " pass frnd is swd: " +  _passFriendShowed + " score before: " + scoreBefore);
                            // Shown at most once per controller, and only when the new score beats
                            // the next entry's and also improves on the player's previous score.
                            if (score > secdScore && !_passFriendShowed && scoreBefore < score)
    						{
                                _passFriendShowed = true;
                                AheadFriendController.CreatePassFriendsPrefab(
                                    userData.PictureUrl,
                                    avaSecUrl,
                                    userData.Name,
                                    secdname, score,secdScore);                               
            					
    					    }

                        }
                        
                        _UsersInLb.Add(userData,score);
                    }
                    InstanceLeaderBoardData();
                }));

                // Broadcast right after the requests are sent, not after they answer.
                Messenger.Broadcast("LevCompltdChangeAnchorForLB");
            }
            if (LBWhere == LBType.inLevInfo)
            {
                Messenger.Broadcast("levInfoSetAnchorLB");
                SocialManager.GetLeaderBoard(ObjectsManager.MainController.ActualLevelData.markerId, 30, ((response, error) =>
                {
                    if (error != null)
                    {                       
                        return;
                    }
                    //STRING TO JSON OBJECT!
                    JSONNode dataJsonObject = new JSONNode();
                    dataJsonObject = JSONNode.Parse(response);
                    Mlog.Log(dataJsonObject[response]);
                    for (int i = 0; i < dataJsonObject["data"].Count; i++)
                    {
                        //found user and add him to dictionary
                        var player = dataJsonObject["data"][i].AsObject;
                        userData userData = new userData();
                        userData.FbId = player["user"]["id"].Value;
                        userData.Name = player["user"]["name"].Value;
                        userData.PictureUrl = player["user"]["avatar"].Value;

                        //get score
                        var score = player["score"].AsInt;

                        // This mode adds to _UsersInLb without clearing it first.
                        _UsersInLb.Add(userData, score);
                        if (userData.FbId == myId)
                        {
                            _meIndex = i;
                        }
                    }
                    InstanceLeaderBoardData();
                }));
            }
        }
        else
        {
			if (LBWhere == LBType.inLevCompleted)
            Messenger.Broadcast("LevCompltdChangeAnchor");
        if (LBWhere == LBType.inLevInfo)
            Messenger.Broadcast("levInfoSetAnchor");

            leaderBoardObject.SetActive(false);

        }     
    }

    
    /// <summary>
    /// Создание и определение векторов моделек лидборда. Так же здесь вызывается функция сохранения сплющенного списка отдельных моделек для конкретного вывода каждого игрока
    /// </summary>
    /// <remarks>Instantiate динамического префаба. установка параметров для каждого экземпляра</remarks>
    public void InstanceLeaderBoardData()
    {
        // The rows are built only once per controller, and only after a call that found users; a
        // call with an empty dictionary builds nothing and leaves the next call free to build.
        if (!lbInstantiated)
        {
            if(_UsersInLb.Count>0)
                lbInstantiated = true;
        var tempObject = new Dictionary<userData, int>();
        int j = 0;

            foreach (var us in _UsersInLb)
            {
               

                _lbItems.Add(Instantiate(LbItemPrefab) as GameObject);
                var obj = _lbItems[_lbItems.Count - 1];
                obj.transform.parent = Parent;
                obj.transform.localScale = Vector3.one*0.9f;
                // Row j sits at FirstItemPos moved by Gap times j on y, so the sign of Gap sets
                // which way the list grows. The rank shown is j + 1.
                obj.transform.localPosition = new Vector3(FirstItemPos.x, FirstItemPos.y + Gap*j, FirstItemPos.z);
                LBItemController temp = obj.GetComponent<LBItemController>();
                temp.Parent = this;
                temp.DragScrollView.scrollView =ScrollView ;
               
                tempObject.Add(us.Key, us.Value);
                temp.GetUserData(us.Key,us.Value,j+1);
                j++;
            }
            // The jump buttons appear only when there are more than three rows.
            if (_UsersInLb.Count > 3)
            {
                GoToFirstButton.SetActive(true);
                GoToMeButton.SetActive(true);
            }

        }
        
       

       
    }

    public Transform Parent;
    void OnDestroy()
    {
        // The scroll view object is destroyed along with this controller, and each row is cleaned
        // up through its own DestroyItem.
        Destroy(ScrollViewTrnsform.gameObject);
        foreach (var VARIABLE in _lbItems)
        {
            VARIABLE.GetComponent<LBItemController>().DestroyItem();
        }
    }

    void OnEnable()
    {
        ScrollViewTrnsform.gameObject.SetActive(true);
        // Registered on enable and removed on disable, so broadcasts of "instLeadBrd" rebuild the
        // rows only while the leaderboard is active.
        Messenger.AddListener("instLeadBrd", InstanceLeaderBoardData);
        SocialManager = SocialNetManager.GetSocialNetManager();
        if(_UsersInLb.Count==0)
        GetLeaderBoard();
       

    }
    void OnDisable()
    {
       
        Messenger.RemoveListener("instLeadBrd", InstanceLeaderBoardData);
        ScrollViewTrnsform.gameObject.SetActive(false);
    }
    public void GoToFirst()
    {
        
        // The scroll target is the negated row y plus 1.47 gaps, sprung with strength 12.
        // GoToFirst needs at least one built row.
        var xx = _lbItems[0].transform.localPosition.y + Gap*1.47f;

        var pos = new Vector3(ScrollView.transform.localPosition.x, -xx, ScrollView.transform.localPosition.z);
        SpringPanel.Begin(ScrollView.gameObject, pos, 12f);
    }
    public void GoToMe()
    {
        
        // _meIndex is the player's position in the last parsed response and is used here as an
        // index into the built rows.
        var xx = _lbItems[_meIndex].transform.localPosition.y + Gap * 1.47f;

        var pos = new Vector3(ScrollView.transform.localPosition.x, -xx, ScrollView.transform.localPosition.z);
        SpringPanel.Begin(ScrollView.gameObject, pos, 12f);
    }
}
