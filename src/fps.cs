using UnityEngine;
using System;

/// <summary>
/// Shows the average frame rate over each updateInterval on the attached UILabel, colour-coded by
/// speed.
/// </summary>
public class fps : MonoBehaviour 
{
	public float updateInterval = 0.5F;
	private float accum   = 0; // FPS accumulated over the interval
	private int   frames  = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval

	void Start()
	{
		timeleft = updateInterval;  
	}

	void Update()
	{
		timeleft -= Time.deltaTime;
		// timeScale/deltaTime is this frame's rate; with timeScale 0 it adds 0 and drags the
		// average down.
		accum += Time.timeScale/Time.deltaTime;
		++frames;

	
		if( timeleft <= 0.0 )
		{
			// display two fractional digits
			float fps = accum/frames;
			string format = String.Format("{0:F2} FPS",fps);
			GetComponent<UILabel>().text = format;
			// Below 10 shows red, 10 up to 30 shows yellow, and 30 and above shows green.
			if(fps < 10)
				GetComponent<UILabel>().color = Color.red;
			else if(fps < 30)
				GetComponent<UILabel>().color = Color.yellow;
			else
				GetComponent<UILabel>().color = Color.green;
			
			timeleft = updateInterval;
			accum = 0;
			frames = 0;
		}
	}
}
