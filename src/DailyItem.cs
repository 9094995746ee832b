/*
 * Switches one daily reward slot between active, normal and locked. Active enlarges the slot by
 * 10%, hides its icon and, after a 0.5 s DOTween delay, shows its animation objects. Normal and
 * locked both restore the icon and hide the animations immediately.
 */
using UnityEngine;
using DG.Tweening;

public class DailyItem : MonoBehaviour
{
	[SerializeField] private GameObject[] _animation;
	[SerializeField] private GameObject _icon;
	private bool _needAnim;

	void Start () 
	{

	}

	public void SetItemAsActive()
	{
		transform.localScale = Vector3.one * 1.1f;
		_icon.SetActive (false);
		_needAnim = true;
		DOVirtual.DelayedCall (0.5f, ChangeAnimationsVis);
	}

	/// <summary>
	/// _needAnim is read when the delayed call fires, so a switch back to normal or locked within
	/// that half second leaves the animations hidden.
	/// </summary>
	private void ChangeAnimationsVis()
	{
		foreach (var a in _animation) {
			a.SetActive (_needAnim);
		}
	}

	public void SetItemAsNormal()
	{
		_icon.SetActive (true);
		_needAnim = false;
		ChangeAnimationsVis ();
	}

	public void SetItemAsLocked()
	{
		_icon.SetActive (true);
		_needAnim = false;
		ChangeAnimationsVis ();
	}

	void Update() 
	{
	}
}
