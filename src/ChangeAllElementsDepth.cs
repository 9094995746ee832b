/*
 * Shifts the draw depth of this object's UI widget and a group of linked objects by the same
 * amount. ChangeDepth sets this object's sprite, label or texture to the requested depth and
 * stores the difference from its previous depth in deltaDepth. It then adds that difference to
 * every object in _otheElements. backDepth subtracts the stored deltaDepth from all of them, so it
 * only undoes the most recent ChangeDepth.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangeAllElementsDepth : MonoBehaviour {
		public int oldDepth;
		public int deltaDepth;
		public List<GameObject> _otheElements;
		void Start () 
		{

		}
		
		
		public void ChangeDepth(int depth)
		{
		// oldDepth is reset first, so if the object has none of the three widget types, deltaDepth
		// becomes the requested depth itself (requesting 10 gives a shift of 10).
		oldDepth=0;
		// Only the first matching type is used, checked in this order: sprite, then label, then
		// texture.
		if(gameObject.GetComponent<UISprite>()!=null)
			{
			oldDepth=gameObject.GetComponent<UISprite>().depth;

			gameObject.GetComponent<UISprite>().depth=depth;
			
		}else
			if(gameObject.GetComponent<UILabel>()!=null)
		{
			oldDepth=gameObject.GetComponent<UILabel>().depth;
			gameObject.GetComponent<UILabel>().depth=depth;

		}else
			if(gameObject.GetComponent<UITexture>()!=null)
		{
			oldDepth=gameObject.GetComponent<UITexture>().depth;
			gameObject.GetComponent<UITexture>().depth=depth;
		}

		// Example: an old depth of 3 and a requested depth of 8 give deltaDepth 5, so a linked
		// widget at depth 4 moves to 9.
		deltaDepth=depth-oldDepth;

		foreach(GameObject o in _otheElements)
		{
						if(o.GetComponent<UISprite>()!=null)
						{
							o.GetComponent<UISprite>().depth=o.GetComponent<UISprite>().depth+deltaDepth;
							
						}else
							if(o.GetComponent<UILabel>()!=null)
						{
							o.GetComponent<UILabel>().depth=o.GetComponent<UILabel>().depth+deltaDepth;
						}else
							if(o.GetComponent<UITexture>()!=null)
						{
							o.GetComponent<UITexture>().depth=o.GetComponent<UITexture>().depth+deltaDepth;
						}

		}

	  }
		
		/// <summary>
		/// Subtracts deltaDepth rather than restoring oldDepth, so a depth changed elsewhere in
		/// between keeps that change. Calling this twice subtracts the shift twice.
		/// </summary>
		public void backDepth()
		{
			if(gameObject.GetComponent<UISprite>()!=null)
			{
				gameObject.GetComponent<UISprite>().depth=gameObject.GetComponent<UISprite>().depth-deltaDepth;
				
			}else
				if(gameObject.GetComponent<UILabel>()!=null)
			{
				gameObject.GetComponent<UILabel>().depth=gameObject.GetComponent<UILabel>().depth-deltaDepth;
			}else
				if(gameObject.GetComponent<UITexture>()!=null)
			{
				gameObject.GetComponent<UITexture>().depth=gameObject.GetComponent<UITexture>().depth-deltaDepth;
			}
			
			foreach(GameObject o in _otheElements)
			{
				if(o.GetComponent<UISprite>()!=null)
				{
					o.GetComponent<UISprite>().depth=o.GetComponent<UISprite>().depth-deltaDepth;
					
				}else
					if(o.GetComponent<UILabel>()!=null)
				{
					o.GetComponent<UILabel>().depth=o.GetComponent<UILabel>().depth-deltaDepth;
				}else
					if(o.GetComponent<UITexture>()!=null)
				{
					o.GetComponent<UITexture>().depth=o.GetComponent<UITexture>().depth-deltaDepth;
				}
				
			}
		}
		void Update () 
		{
		}
	}
