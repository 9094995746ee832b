/*
 * Shows the score on a UILabel while a game is active, switched on and off by the
 * "scoreLabelStart" and "scoreLabelEnd" messages. StartAdd writes needScore only while inGame, and
 * EndGame resets score to 0 and shows it. PlayAnimation activates and plays the score FX once per
 * instance.
 */
using UnityEngine;
using System.Collections;

public class scoreLabelSmooth : MonoBehaviour
{
    public int score;
    public int needScore;
    public int oldScore;

    public bool coroutineStartet;

    private UILabel _label;

    private int delta;

    private bool inGame;

    public FxController FxControllerScore;

    private bool fxPlayed;
    // Use this for initialization
    void Start()
    {
        coroutineStartet = false;
        _label = GetComponent<UILabel>();
        // The label stays empty until EndGame or StartAdd writes to it.
        _label.text = string.Empty;

        // The listeners added here are removed in OnDestroy, so the messenger does not call back
        // into a destroyed label.
        Messenger.AddListener("scoreLabelStart", StartGame);
        Messenger.AddListener("scoreLabelEnd", EndGame);

    }

    void OnDestroy()
    {
        Messenger.RemoveListener("scoreLabelStart", StartGame);
        Messenger.RemoveListener("scoreLabelEnd", EndGame);
    }

    public void PlayAnimation()
    {
        if (!fxPlayed)
        {
            FxControllerScore.gameObject.SetActive(true);
            FxControllerScore.PlayFX();
            fxPlayed = true;
        }
    }

    public void StopAnimation()
    {
        FxControllerScore.StopFX();
    }

    // Update is called once per frame
    void Update()
    {

    }


    public void StartGame()
    {
        inGame = true;
    }

    public void EndGame()
    {
        score = 0;
        _label.text = score.ToString();
        inGame = false;
    }

    public void StartAdd()
    {
        if (inGame)
        {
            _label.text = needScore.ToString();
        }
    }

    /// <summary>
    /// After 1 s, raises score by the gap between needScore and oldScore, spread over 0.7 s. For
    /// example, a gap of 10 waits 0.07 s per step. A gap of 0 skips the loop and its division.
    /// </summary>
    IEnumerator addScore()
    {
        delta = Mathf.Abs(needScore - oldScore);
        coroutineStartet = true;
        yield return new WaitForSeconds(1f);

        for (int i = 0; i < delta; i++)
        {
            float waitTime = 0.7f / delta;
            yield return new WaitForSeconds(waitTime);
            score++;
        }
        coroutineStartet = false;
    }


    void TestSmothing()
    {
    }

}
