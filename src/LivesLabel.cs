/*
 * Registers this label's UILabel and this component with LivesController, and moves the UIAnchor
 * offset between a centered and a left position.
 */
using UnityEngine;

public class LivesLabel : MonoBehaviour {

	#region vars

	private const float PosForCenter = 110;
	private const float PosForLeft = 136;
	private LivesController _livesController;

	private UIAnchor _anchor;

	private bool _posInCenter;

	#endregion

	void Start () 
	{
		_anchor = GetComponent<UIAnchor>();
		// Starts at the left position, which matches _posInCenter's initial false.
		_anchor.pixelOffset = new Vector2(PosForLeft, 6);
		_livesController = LivesController.GetLivesController();
		_livesController._livelLabelCounter = gameObject.GetComponent<UILabel>();
			LivesController.LivesLableCounter = this;
			// The preload flag is raised only after the label references above are assigned.
			_livesController._preloadIsCompleted = true;
	}
	
	/// <summary>
	/// Writes the offset only when the requested position differs from the current one. Calls made
	/// before Start are ignored because _anchor is still null.
	/// </summary>
	public void SetPostion(bool needCenter)
	{
		if (_anchor == null)
			return;

		if (needCenter)
		{
			if (!_posInCenter)
			{
				_anchor.pixelOffset = new Vector2(PosForCenter, 6);
				_posInCenter = true;
			}
		}
		else if (_posInCenter)
		{
			_anchor.pixelOffset = new Vector2(PosForLeft, 6);
			_posInCenter = false;
		}
	}
}
