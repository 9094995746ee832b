/*
 * Each time the window is enabled, waits half a second and then turns off particles on the map
 * through ObjectsManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DailyDealWindowController : UIWindow
{
	void OnEnable()
	{
		StartCoroutine (DeActiveParticles ());
	}

	IEnumerator DeActiveParticles()
	{
		yield return new WaitForSeconds (0.5f);
		ObjectsManager.DeActiveParticlesOnMap ();
	}
}
