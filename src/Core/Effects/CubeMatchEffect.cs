/*
 * Plays a sprite-sheet animation once and destroys the object when it ends. Every frame it turns
 * the sprite to face the way the main camera faces.
 */
using Controllers;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Core.Effects
{
	[RequireComponent(typeof(SpriteSheetAnimation))]
	public class CubeMatchEffect : MonoBehaviour
	{
		protected SpriteSheetAnimation _spriteAnimation;

		protected CameraController mCamera;

		protected virtual void Start()
		{
			mCamera = Camera.main.GetComponent<CameraController>();
			_spriteAnimation = GetComponent<SpriteSheetAnimation>();
			_spriteAnimation.RegisterCallback(onAnimationComplte);
			_spriteAnimation.Play();
		}

		protected void onAnimationComplte()
		{
			_spriteAnimation.UnRegisterCallback(onAnimationComplte);
			Object.Destroy(base.gameObject);
		}

		protected void Update()
		{
			// Looks at a point ahead along the camera's forward direction, so the sprite faces the
			// same way as the camera rather than toward the camera.
			base.transform.LookAt(base.transform.position + mCamera.transform.rotation * Vector3.forward);
		}
	}
}
