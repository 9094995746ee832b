/*
 * Base for platform save managers: it exposes error and loaded-data callbacks and a key name for
 * stars, persists its object in Init, and has an empty virtual SaveProgress.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class MobileSaveManagerBase : MonoBehaviour
{
    public delegate void ErrorCallBack();
    public ErrorCallBack ErrorAction;

    public delegate void SavesLoadCallBack(Dictionary<string, string> saveData);
    public SavesLoadCallBack SaveLoadAction;

    public const string DETERMINANT_VALUE_KEY = "userStars";

    public virtual void Init()
    {
        DontDestroyOnLoad(gameObject);
    }

	public virtual void SaveProgress(string saveData, int userStars)
	{
		
	}
}
