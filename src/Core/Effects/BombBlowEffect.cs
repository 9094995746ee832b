/*
 * Shakes the main camera once when the object starts, through its CameraController, using the
 * shake range and tween time set here.
 */
using Controllers;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Core.Effects
{
	public class BombBlowEffect : MonoBehaviour
	{
		private CameraController mCamera;

		public float shakeTweenTime = 0.5f;

		public float shakeCameraMin = -5f;

		public float shakeCameraMax = 5f;

		private void Start()
		{
			mCamera = Camera.main.GetComponent<CameraController>();
			mCamera.Shake(shakeCameraMin, shakeCameraMax, shakeTweenTime);
		}
	}
}
