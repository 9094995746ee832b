/*
 * Plays an Animation state by stepping its normalizedTime with the base class's deltaTime instead
 * of letting the Animation advance it. Awake disables the component, so neither Start nor Update
 * runs until something enables it.
 */
using UnityEngine;
using System;

public class TimeScaleIndependentAnimation : TimeScaleIndependentUpdate
{
    public bool playOnStart;
    public string playOnStartStateName;

    private AnimationState currentState;
    private Action currentCompletionHandler;
    private float elapsedTime;
    private bool playing;

    public Animation animation;

    // Use this for initialization
    void Start()
    {
        foreach(AnimationState state in animation)
        {
            // Overwrites playOnStartStateName with the first state in the Animation, whatever
            // value it held before.
            playOnStartStateName = state.name;
            break;
        }

        if (playOnStart)
        {
            Play(playOnStartStateName);
        }
    }

    protected override void Awake()
    {
        enabled = false;
    }

    protected override void Update()
    {
        base.Update();

        if (playing)
        {
            elapsedTime += this.deltaTime;

            // E.g. a 2-second state after 0.5 seconds gets a normalizedTime of 0.25.
            currentState.normalizedTime = elapsedTime / currentState.length;

            if (elapsedTime >= currentState.length)
            {
                playing = false;

                if (currentState.wrapMode == WrapMode.Loop)
                {
                    // Looping restarts from zero, dropping any overshoot and the completion
                    // handler; a non-looping state calls the handler once.
                    Play(currentState.name);
                }
                else
                {
                    if (currentCompletionHandler != null)
                    {
                        currentCompletionHandler();
                    }
                }
            }
        }
    }

    public void Play(string stateName = "", Action completionHandler = null)
    {
        elapsedTime = 0;

        currentState = animation[stateName];
        currentState.normalizedTime = 0;

        currentState.enabled = true;
        currentState.weight = 1;

        currentCompletionHandler = completionHandler;

        playing = true;
    }
}
