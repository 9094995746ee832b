/*
 * Counts an MM:SS label down to 00:00 over roughly the given time. StartAnim reads minutes and
 * seconds from the label. AnimateLabelTime spends about half the time running seconds to 0 and
 * half running minutes to 0, and SetDataToTimeLabel writes each step back.
 */
using UnityEngine;
using System.Collections;

public class SmoothDecreaseTime : MonoBehaviour
{
	public UILabel _Label;
	int mins, seconds;
	int deltaValue;
	float _time;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	public void StartAnim(float time)
	{
		_time=time;

		mins = GetMinutsFromTimeLabel();
		seconds = GetSecondsFromTimeLabel();

		Mlog.Log("mins: "+mins+ " secs: "+seconds);
		StartCoroutine(AnimateLabelTime());
	}
	
	IEnumerator AnimateLabelTime()
	{
		for(int i = seconds; i >= 0; i--)
		{
			SetDataToTimeLabel(mins, i);
			// Example: 03:25 with time 2 waits 2 * 0.5 / 25 = 0.04 s per step. Max(..., 1) avoids
			// dividing by zero when the count is 0.
			yield return new WaitForSeconds(_time*0.5f/Mathf.Max(seconds, 1));	
		}
		SetDataToTimeLabel(mins, 0);

		for(int i = mins; i >= 0; i--)
		{
			SetDataToTimeLabel(i, 0);
			yield return new WaitForSeconds(_time*0.5f/Mathf.Max(mins, 1));	
		}
	}


	int GetMinutsFromTimeLabel()
	{
		int result = 0;
		string str = _Label.text;
		// The label must start with two minute digits, one separator and two second digits, for
		// example 03:25.
		result =int.Parse(str.Substring(0,2));
		return result;
	}

	int GetSecondsFromTimeLabel()
	{
		int result=0;
		string str = _Label.text;
		result = int.Parse(str.Substring(3,2));
		return result;
	}

	void SetDataToTimeLabel(int mins, int seconds)
	{
		float sec = mins*60 + seconds;
		int _intsec = (int)sec;

	
		if(sec<60f)
		{
			_Label.text = "00:"+_intsec.ToString();
			if(sec<10)
			{
				_Label.text = "00:0"+_intsec.ToString();
			}
		}
		if(sec>=60f)
		{
			if(Mathf.Floor(sec%60)<10)
			{
				// Minutes always get one leading 0, so values of 10 or more minutes show three
				// digits.
				_Label.text = "0"+(_intsec/60).ToString()+":0"+Mathf.Floor(sec%60).ToString();
			}else
			{
				_Label.text = "0"+(_intsec/60).ToString()+":"+Mathf.Floor(sec%60).ToString();
			}
		}

	}
}
