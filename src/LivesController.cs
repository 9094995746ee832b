/*
 * Counts the player's lives, refills them one at a time on a countdown, and keeps the count right
 * across pauses and restarts. The state lives in Lives, livesNeedRepair (lives still to come back)
 * and _timerTime (seconds until the next one); SaveLivesData writes them to SavesManager with the
 * current Unix time on pause, quit or losing a life. On start and on resume, AfterCheckConnection
 * reads them back and takes the elapsed seconds off the countdown. Update runs the countdown only
 * after _preloadIsCompleted is set, and AddLive moves it to the next pending life.
 */
using System.Collections;
using SimpleJSON;
using UnityEngine;
using System;
using System.Globalization;

public class LivesController : MonoBehaviour {
    private const string _infinitySymbol = "∞";

    public int Lives;
    public int livesNeedRepair = 0;
    public double _timerTime = 0;
    MainController _mainController;

    public int RecreateLiveTimeInSeconds;
    public bool needTimer = false;
    Core.Managers.UserDataManager _userDataManager;
    public bool _IsOnline = false;
    public UILabel _livelLabelCounter;
    public UILabel _livesLabelTime;
    public int defaultLifeCount = 0;
    public string _timerText;
    int minuts = 0;
    public GameObject AddLiveWindow;
    public GameObject[] objctsWithScroll;

    /// <summary>
    /// Only one no-lives window may exist: while LivesWindow holds one, nothing new is created. A
    /// new window is put under the "UI Root" object.
    /// </summary>
    public void ShowNoLivesWindow()
    {
        if (LivesWindow != null)
            return; //нельзя больше одного окна 
        var window = Instantiate(AddLiveWindow) as GameObject;
        window.transform.parent = GameObject.Find("UI Root").transform;
        window.transform.localScale = Vector3.one;
        window.transform.localPosition = Vector3.zero;

    }

    int seconds = 0;
    public string tempString;
    public long _serverTime = 0;
    void Start()
    {
        QuitWindowController.AndroidCloseEvent += QuitFromApp;
        RaltaRixController.PauseFromAdsAction += ApplicationPause;
        // A remote refill time from FuseSDK replaces the inspector value only when connected and
        // when the value parses as an integer; otherwise RecreateLiveTimeInSeconds keeps its
        // inspector setting.
        if (FuseSDK.Connected())
        {
            int second_int = 1800;
            string second = FuseSDK.GetGameConfigurationValue("one_live_refil_time_in_seconds");
            if (Int32.TryParse(second, out second_int))
            {
                RecreateLiveTimeInSeconds = second_int;
            }
        }
        
        DontDestroyOnLoad(this.gameObject);
        _isPause = false;
        _mainController = this.GetComponent<MainController>();
        GetDateTimeNow();
        

    }

	void Awake()
	{
		ObjectsManager.LivesController = this;
	    _userDataManager = Core.Managers.UserDataManager.GetUserData();
	}

    public static LivesController GetLivesController()
    {
        return ObjectsManager.LivesController;
    }

    //проверка соединения
    private void AfterCheckConnection()
    {
        
        bool second = false;
        // The saved state is restored only when the "second" value parses as a boolean;
        // SaveLivesData always writes it, so it is missing only before the first save, when the
        // configured start lives are used.
        second = bool.TryParse(SavesManager.SelectParameter("second"), out second);
        Mlog.Log(SavesManager.SelectParameter("second"));
        Mlog.Log("scnd: " + second);
        if (second)
        {
            var lives = SavesManager.LoadValueAsInt("lives");
            // A saved countdown is resumed only when "needTimer" is saved and fewer than five
            // lives are stored.
            if (SavesManager.SelectParameter("needTimer") != string.Empty && lives < 5)
            {
                if (bool.Parse(SavesManager.SelectParameter("needTimer")))
                {
                    //существует сохраненное время => запускаем таймер 
                    bool onlineNow = false;
                    onlineNow = bool.Parse(SavesManager.SelectParameter("isonline"));
                    //подгружаем данные из сейвов
                    livesNeedRepair = SavesManager.LoadValueAsInt("livesforrecreate");
                    // The timer is written with the invariant culture; replacing commas with dots
                    // also reads values written with a comma as the decimal separator.
                    var time = double.Parse(SavesManager.SelectParameter("timer").Replace(',', '.'), CultureInfo.InvariantCulture);
                    //если сейчас онлайн И раньше сохранилось - то восстанавливаем все параметры
                    if (_IsOnline && onlineNow)
                    {
                        //получаем разницу дат и вычисляем время жизни
                        var currentSecondstime = _serverTime;
                        var lastSecondsTime = double.Parse(SavesManager.SelectParameter("date"));
                        var seconds = currentSecondstime - lastSecondsTime;
                        dt = seconds;
                        // Total seconds that were left until every missing life was back, the saved timer
                        // running for the first. For example, timer 600 with 2 lives pending gives 2400 s.
                        var timeFromLastLife = time + (livesNeedRepair - 1) * RecreateLiveTimeInSeconds;
                        // Subtracting the seconds since the last save gives what is still left of
                        // the whole refill.
                        var timerGamePlayTime = timeFromLastLife - seconds;
                        if (timerGamePlayTime <= 0) //вдруг он был настолько долго
                        {
                            Lives = lives + livesNeedRepair;
                            livesNeedRepair = 0;
                            needTimer = false;
                        }
                        else //если нет, то рассчитываем
                        {
                            // The pending lives less those still to come (the next one included) came back.
                            var livesToCome = (int)Math.Ceiling(timerGamePlayTime / RecreateLiveTimeInSeconds);
                            // With 3 pending lives, 1800 s per life and 2000 s left, livesToCome
                            // is 2, so one life comes back and the next countdown starts at 200 s.
                            Lives = lives + livesNeedRepair - livesToCome;
                            livesNeedRepair = livesToCome;
                            // What remains for the next life becomes its countdown.
                            _timerTime = timerGamePlayTime - (livesToCome - 1) * RecreateLiveTimeInSeconds;
                            needTimer = true;
                        }
                    }
                    else //если не онлайн - то восстанавливаем часть действий
                    {

                        // Without a valid time the elapsed seconds are unknown, so the saved
                        // countdown simply resumes where it stopped.
                        Lives = lives;
                        _timerTime = time;
                        needTimer = true;

                    }
                }
                else
                {
                    Lives = lives;
                }
            }
            else
            {
                Lives = lives;
                needTimer = false;
            }

        }
        else
        {
            defaultLifeCount = Core.Managers.GameDataManager.GetInstance().paramData.startLives;

            Lives = defaultLifeCount;
        }
    }

    private double dt = 0;

    //получаем время для вычислений
    private void GetDateTimeNow()
    {
        DateTime time = DateTime.UtcNow;
        _serverTime = Selrelia.MyMetods.DateTimeToUnixTimeStamp(time);
        _IsOnline = true;
        if(!_isPause)
        AfterCheckConnection();
    }

    IEnumerator waitURLandCheckConnection()
    {
        string url = "https://games.example/gamedata/fairytiles_fb/params";
        WWW www = new WWW(url);
        yield return www; // Ожидание загрузки
        if (www.error == null)
        {
            
            JSONNode _node = JSONNode.Parse(www.text);
            double timeInMilliSec = _node["timestamp"].AsDouble;
            // The timestamp is in milliseconds and dropping its last three digits gives seconds,
            // so "1500123" becomes 1500.
            tempString = timeInMilliSec.ToString().Substring(0, (timeInMilliSec.ToString().Length - 3));
           
            _serverTime = long.Parse(tempString);
                _IsOnline = true;
        }
        else
        {
            _IsOnline= false;
        }
        if (!_isPause)
        AfterCheckConnection();
    }


	void Update () 
    {
        // Nothing runs until _preloadIsCompleted is set, including the lives label.
        if (_preloadIsCompleted)
        {
            if (LivesLableCounter != null)
        {
            LivesLableCounter.SetPostion(!needTimer);
        }
        if (needTimer) //если таймер запущен
        {
            //считаем время до следующей жизни
            _timerTime -= Time.deltaTime;
            // Formats the remaining time as mm:ss with zero padding; 125.7 s gives minuts 2,
            // seconds 5 and the text "02:05".
            minuts = (int)(_timerTime / 60);
            seconds = (int)(_timerTime % 60);
            if (minuts > 9)
            {

                if (seconds > 9)
                    _timerText = minuts.ToString() + ":" + seconds.ToString();
                else
                    _timerText = minuts.ToString() + ":0" + seconds.ToString();
            }
            else if (seconds > 9)
                _timerText = "0" + minuts.ToString() + ":" + seconds.ToString();
            else
                _timerText = "0" + minuts.ToString() + ":0" + seconds.ToString();


            // One life is added each time the countdown reaches zero; AddLive resets _timerTime or
            // stops the timer.
            if (_timerTime <= 0) //если прошло время для создания одной жизни
            {
                AddLive();

            }

            if (_livesLabelTime != null)
            {
                _livesLabelTime.text = _timerText;
            }
        }
        else
        {
            if (_livesLabelTime != null)
            {
                {
                    _livesLabelTime.text = string.Empty;
                }
            }
        }
        if (_livelLabelCounter != null)
        {
            _livelLabelCounter.text = Lives.ToString();

        }
        }


    }

    private bool _livesCounterInCenter;
    public static LivesLabel LivesLableCounter;
    

    /// <summary>
    /// Each refill uses up one pending life. The countdown restarts only while lives are still
    /// pending and there are fewer than five; otherwise the pending count is cleared and the timer
    /// stops.
    /// </summary>
    public void AddLive()
    {
        
        Lives++;
        if (livesNeedRepair > 0) //если есть об чем говорить
        {
            livesNeedRepair--;
            if (livesNeedRepair > 0 && Lives<5) //если нужен еще попутчик
            {
                _timerTime = RecreateLiveTimeInSeconds;
            }
            else //удаляем все данные
            {
                livesNeedRepair = 0;
                needTimer = false;
            }
        }
        else
        {
            needTimer = false;
        }

    }
    /// <summary>
    /// Starts a fresh countdown only when none is running and nothing is pending, and counts the
    /// lost life as pending only below five lives. It saves even when there was no life to take.
    /// </summary>
    public void DeleteLive()
    {
        if (Lives > 0)
        {
            Lives--;

            if (!needTimer && livesNeedRepair == 0 && Lives < 5)
            {
                needTimer = true;
                _timerTime = RecreateLiveTimeInSeconds;
             }
            if (Lives < 5)
            {
                livesNeedRepair++;
            }
        }
        SaveLivesData();
    }

    public livespopp LivesWindow;
    public bool _preloadIsCompleted = false;
    bool _isPause = false;
    /// <summary>
    /// On pause the current UTC time is recorded and everything is saved; on resume the time is
    /// taken again and GetDateTimeNow recalculates the lives from the saves.
    /// </summary>
    public void ApplicationPause(bool pauseStatus)
    {        
        if (pauseStatus)
        {
            _isPause = true;
            GetDate();
            if (!_isPause)
                AfterCheckConnection();
            SaveLivesData();
        }
            
        else
        {
            _isPause = false;
            GetDateTimeNow();
            _IsOnline = true;
           
        }
    }
    void OnApplicationPause(bool pauseStatus)
    {
        ApplicationPause(pauseStatus);
    }

    public void QuitFromApp()
    {
        _isPause = true;
        GetDate();
        SaveLivesData();
    }
    void OnApplicationQuit()
    {
        QuitFromApp();
    }
    private void GetDate()
    {
        DateTime time= DateTime.UtcNow;
        _serverTime = Selrelia.MyMetods.DateTimeToUnixTimeStamp(time);
        _IsOnline = true;
    }

    /// <summary>
    /// Every key AfterCheckConnection reads is written here, and "second" marks that a save exists.
    /// </summary>
    void SaveLivesData()
    {
        SavesManager.SaveParameter("lives",Lives);
        SavesManager.SaveParameter("livesforrecreate", livesNeedRepair);
        SavesManager.SaveParameter("needTimer", needTimer.ToString());
        SavesManager.SaveParameter("timer", _timerTime.ToString(CultureInfo.InvariantCulture));
        SavesManager.SaveParameter("date", _serverTime.ToString());
        SavesManager.SaveParameter("isonline", _IsOnline.ToString());
        SavesManager.SaveParameter("second",bool.TrueString);
		SavesManager.SaveGame();
    }
    void OnDestroy()
    {
        ObjectsManager.LivesController = null;
        // Only the ads pause handler is unsubscribed here; the AndroidCloseEvent handler added in
        // Start stays attached.
        RaltaRixController.PauseFromAdsAction -= ApplicationPause;
    }
}
