using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Core.Effects
{
	public class LightningEffect : MonoBehaviour
	{
		public bool alwaysAnimate;

		public float animationTimeSeconds = 1f;

		public float travelDistance = 16f;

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

		/// <summary>
		/// Runs the bolt from start along direction through the row of tiles the lightning boost
		/// claimed. When it has passed, the claimed tiles are removed and control comes back, as at
		/// the end of a wave.
		/// </summary>
		public void StartEffect(Vector3 start, Vector3 direction)
		{
			StopAllCoroutines();
			StartCoroutine(RunEffect(start, direction));
		}

		private IEnumerator RunEffect(Vector3 start, Vector3 direction)
		{
			float elapsed = 0f;
			while (elapsed < animationTimeSeconds)
			{
				base.transform.position = start + direction * (travelDistance * elapsed / animationTimeSeconds);
				elapsed += Time.deltaTime;
				yield return null;
			}
			ObjectsManager.GridController.CheckGridForResidueAfterBoost();
			ObjectsManager.GridController.EnableControl = true;
			Messenger.Broadcast(OpenBoostsMenuButton.CanActivateBoostMenuKey);
			base.gameObject.SetActive(false);
		}
	}
}
