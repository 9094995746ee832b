/*
 * Holds a boost slot's data and UI references, and extracts a bare texture name from an asset path
 * for its icon.
 */
using UnityEngine;
using Core.Data;
using Core.Managers;

public class boostSlot : MonoBehaviour {
    public BoostData _BoostData;
    public UIButton RemoveBoostButton;
    public bool slotIsFull;
    public UISprite boostIcon;
    MainController _mainController;
	// Use this for initialization
	void Start () 
    {
        _mainController = MainController.GetMainController();
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    public void SetBoost(BoostData _boost)
    { 
    }
    public void RemoveBoost()
    {
    }

	/// <summary>
	/// Walks the path backwards collecting characters up to the last '/', reverses them and drops
	/// the final four characters, so "Icons/Boosts/fire.png" gives "fire". A path with no '/'
	/// returns the empty string, and a name shorter than four characters makes Substring throw.
	/// </summary>
	public string SelectTextureName(string path)
	{
		bool _nameEnd = false;
		string _result = string.Empty;
		
		System.Collections.Generic.List<char> _buffer = new System.Collections.Generic.List<char> ();
		
		char[] _reversBuffer = path.ToCharArray ();
		
		for (int i = path.Length - 1; i >=  0; i--) 
		{
			
			if(_reversBuffer[i] == '/')// that we find at end
			{
				
				char[] _exitResult = _buffer.ToArray ();
				System.Array.Reverse (_exitResult);
				_result = new string(_exitResult);
				
				_result = _result.Substring (0, _result.Length - 4);
				
				return _result;
			}
			
			_buffer.Add (_reversBuffer[i]);
		}
		
		
		return _result;
	}
}
