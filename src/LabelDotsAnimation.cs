/*
 * Shows the localized waiting message followed by zero to three dots, advancing every 0.2 seconds.
 */
using UnityEngine;
using System.Collections;

public class LabelDotsAnimation : MonoBehaviour
{
	private const string LOCALIZATION_KEY = "wait_communicate_with_store";
	private UILabel label;
	private string text = string.Empty;

	void Start()
	{
		label = GetComponent<UILabel> ();
		text = Language.Get (LOCALIZATION_KEY);
		StartCoroutine (AnimateText ());
	}

	IEnumerator AnimateText()
	{
		// j is the dot count, so the frames read text, text + ".", text + ".." and text + "...".
		for (int j = 0; j < 4; j++) {

			string dots = string.Empty;

			for (int i = 0; i < j; i++) {
				dots += ".";
			}

			label.text = text + dots;

			yield return new WaitForSeconds (0.2f);
		}

		// After each full cycle (4 × 0.2 = 0.8 s), a fresh coroutine is started to repeat it.
		StartCoroutine (AnimateText ());
	}

	void OnDestroy()
	{
		StopCoroutine ("AnimateText");
	}
}
