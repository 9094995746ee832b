/*
 * Loops a shop highlight sequence with DOTween delayed calls. Wait glows button 0 and resets the
 * counter. Then PlayAnimation runs every delayTime for i from 1 to 7: it plays coin animation i-1
 * (a bag for 1 to 6, the chest for 7), plays a coin sound and glows button i. After step 7 it
 * waits timeInterval and starts again from Wait. The arrays need at least 7 coin entries and 8
 * button entries.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class moneyShopAnimationsController : MonoBehaviour
{

    public float delayTime;
    public float timeInterval;
    public Animation[] Animations;
    public TimeScaleIndependentAnimation[] CoinsAnimation;
    public TimeScaleIndependentAnimation[] ButtonsAnimations;
    public Animation[] ButtonAnimations;
    /// <summary>
    /// Step counter shared by Wait and PlayAnimation.
    /// </summary>
    int i;
    // Use this for initialization
    void Start()
    {

        Wait();
    }

    IEnumerator PlayAnimations()
    {
        ButtonsAnimations[0].Play("Button-Glow-anim");

        yield return new WaitForSeconds(delayTime);

        i++;

        foreach (TimeScaleIndependentAnimation animation in CoinsAnimation)
        {

            yield return new WaitForSeconds(delayTime);
        }

        StartCoroutine(WaitInterval());
    }

    private void Wait()
    {
        i = 0;

        ButtonsAnimations[i].Play("Button-Glow-anim");

        i++;
        DOVirtual.DelayedCall(delayTime, PlayAnimation);
    }

    private void PlayAnimation()
    {
        // After the chest step i becomes 8, so the next call schedules the restart instead of
        // playing.
        if (i > 7)
        {
            DOVirtual.DelayedCall(timeInterval, Wait);
            return;
        }

        string playAnimName = "BagAnim";

        if (i == 7)
        {
            playAnimName = "ChestAnim";
        }

        CoinsAnimation[i - 1].Play(playAnimName);

        ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ShopCoins);

        ButtonsAnimations[i].Play("Button-Glow-anim");

        if (i <= 7)
        {
            i++;
            DOVirtual.DelayedCall(delayTime, PlayAnimation);
        }
    }

    private IEnumerator WaitInterval()
    {
        yield return new WaitForSeconds(timeInterval);

        StartCoroutine(PlayAnimations());
    }

    // Update is called once per frame
    void Update()
    {

    }
}
