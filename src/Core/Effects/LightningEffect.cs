using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Core.Effects
{
	public class LightningEffect : MonoBehaviour
	{
		public bool alwaysAnimate;

		public float animationTimeSeconds = 1f;

		private void Start()
		{
			// With alwaysAnimate set, this script never destroys the effect.
			if (!alwaysAnimate)
			{
				StartCoroutine(StartLightning());
			}
		}

		private IEnumerator StartLightning()
		{
			yield return new WaitForSeconds(animationTimeSeconds);
			Object.DestroyImmediate(base.gameObject);
		}

		private void Update()
		{
		}
	}
}
