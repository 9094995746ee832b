/*
 * Animates a UILabel counting toward a target score in a coroutine, with a looping score sound.
 * StartAnim sets the start value, step size and per-step delay. AnimateText then either moves in
 * 20 steps of 0.05 s or counts up by one per step, and finally writes the exact target.
 */
using UnityEngine;
using System.Collections;

public class SmoothChangeLabelScore : MonoBehaviour {


	public UILabel Label;
	int needVal;
	int fromVal;
	public float _time;
	bool needAnim;
	float _fps;
	int deltaVal;
	int steps = 20;
	float timeout;
	public bool needDecrease;
	public bool AnimationPlayed;
	public bool ItsTotalScore;
	// Use this for initialization
	void Start () {
	}

	public void StartAnim(int _needVal, float time, int startVal=0)
	{
		
		if(needDecrease)
		{
			// Decrease mode counts from the number already in the label, so the label must hold a
			// plain integer.
			fromVal=int.Parse(Label.text);
			timeout = (float)time/fromVal;
			deltaVal = -fromVal/steps;
			needVal=_needVal;
		}
		else
		{
			timeout = (float)time/_needVal;
			deltaVal = _needVal/steps;
			needVal=_needVal;
			
			if(startVal>0)
			{
				fromVal=startVal;
				// Example: start 40, target 240 gives (240 - 40) / 20 = 10 per step. Any
				// integer-division remainder is covered by the final write of needVal.
				deltaVal = (_needVal - startVal)/steps;
			}
			else
				fromVal=0;
		}
		StartCoroutine(AnimateText());
	}

	IEnumerator AnimateText()
	{
		AnimationPlayed=true;
		if(!GameLoaderSceneController.LoaderActive)
		{
			ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ScoreLoop);
		}

		if(Mathf.Abs(needVal)>30)
		{
			for(int i = 0; i < steps; i++)
			{
				fromVal+=deltaVal;
				Label.text = fromVal.ToString();

				yield return new WaitForSeconds(0.05f);
			}
		}
		else
		{
			for(int i = 0; i < needVal; i++)
			{
				fromVal++;
				Label.text = fromVal.ToString();
				
				yield return new WaitForSeconds(timeout);
			}

		}
		Label.text = needVal.ToString();
		// For the total score, the sound stops only if the coins label is not still animating.
		if(ItsTotalScore && ObjectsManager.LevelCompletedController!=null)
		{
			if(!ObjectsManager.LevelCompletedController.CoinsLabel.AnimationPlayed)
				ObjectsManager.AudioManager.StopScoreLoopSound();

		}else
		{
			ObjectsManager.AudioManager.StopScoreLoopSound();
		}
		AnimationPlayed=false;
	}

	// Update is called once per frame
	void Update () {
		

	}
}
