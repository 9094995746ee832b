/*
 * Shows in-game overlays for added time, score multipliers and added score, hiding most of them
 * again with delayed Invoke calls. Score effects also slow the game to half speed through the
 * global Time.timeScale. DeActiveScoreEffect, DeActiveFreezeEffect and OnDestroy set it back to 1.
 */
using UnityEngine;

public class UIEffectsController : MonoBehaviour
{
    public UILabel AddTimeLabel;
    public GameObject AddTimeEffect;
    public Animation AddTimeAnimation;
    public FxController AddTimeFX;

    public UILabel ScoreMultiplierLabel;
    public GameObject ScoreMultiplierEffect;
    public FxController ScoreMultiplierFX;
    public Animation ScoreMultiplierAnimation;

    public GameObject AddScoreEffect;
    public FxController AddScoreFX;
    public Animation AddScoreAnimation;
    public UILabel AddScoreLabel;

    public GameObject ScoreEffect;
    public GameObject TimeEffect;

    public void ShowAddTimeEffect(string text, int time)
    {
        // An empty text skips the label and animation, but the time effect is still shown and the
        // 1-second hide is still scheduled.
        if (text != string.Empty)
        {
            AddTimeLabel.text = text;
            AddTimeEffect.SetActive(true);
            AddTimeAnimation.Play();
        }
        ShowTimeEffect(time);
        Invoke("DeActiveAddTimeEffect", 1f);
    }

    public void ShowScoreMultiplierEffect(int mLevel)
    {
        // An effect that is already showing is stopped and hidden first so its animation restarts;
        // no hide is scheduled here.
        if (ScoreMultiplierEffect.activeSelf)
        {
            ScoreMultiplierFX.StopFX();
            ScoreMultiplierAnimation.Stop();
            ScoreMultiplierEffect.SetActive(false);
        }
        ScoreMultiplierLabel.text = "x" + mLevel;
        ScoreMultiplierEffect.SetActive(true);
        ScoreMultiplierAnimation.Play();
        ShowScoreEffect();
    }

    public void ShowAddScore(int score)
    {
        // A score of 25 shows "+25%".
        AddScoreLabel.text = "+" + score + "%";
        AddScoreEffect.SetActive(true);
        AddScoreAnimation.Play();
        Invoke("DeActiveAddScoreEffect", 1f);
        ShowScoreEffect();
    }

    void DeActiveAddScoreEffect()
    {
        AddScoreAnimation.Stop();
        AddScoreFX.StopFX();
        AddScoreEffect.SetActive(false);
    }

    public void DeActiveFreezeEffect()
    {
        ObjectsManager.AudioManager.StopTimeBoostSound();
        Time.timeScale = 1f;
        TimeEffect.SetActive(false);
    }

    void DeActiveAddTimeEffect()
    {
        AddTimeAnimation.Stop();
        AddTimeFX.StopFX();
        AddTimeEffect.SetActive(false);
    }

    void ShowScoreEffect()
    {
        Time.timeScale = 0.5f;
        ScoreEffect.SetActive(true);
        // Invoke delays run in scaled time, so at this 0.5 scale the 4-second delay lasts about 8
        // real seconds.
        Invoke("DeActiveScoreEffect", 4f);
    }

    void ShowTimeEffect(int time)
    {
        TimeEffect.SetActive(true);
    }

    private void OnDestroy()
    {
        ObjectsManager.AudioManager.StopTimeBoostSound();
        // timeScale is global, so it is reset here; otherwise the slowdown would outlast this
        // component.
        Time.timeScale = 1f;
    }

    void DeActiveScoreEffect()
    {
        Time.timeScale = 1f;
        ScoreEffect.SetActive(false);
    }
}
