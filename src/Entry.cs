/*
 * Boot entry for the app. On iPhone it raises the target frame rate by memory size: above 750 MB
 * gives 45 and above 900 MB gives 60. It then applies the language check, initialises
 * SavesManager, and loads "preloadDataFromArena" from the saves-loaded callback.
 */
using UnityEngine;

using Core.Managers;
using UnityEngine.SceneManagement;

public class Entry : MonoBehaviour
{

	void Start()
	{
		
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			int memSize = SystemInfo.systemMemorySize;
			Mlog.Log("0000**system memory IOS dev:" + memSize);
			
			if(memSize > 750)
			{
				Application.targetFrameRate = 45;
			}
			if (memSize > 900)
			{
				Application.targetFrameRate = 60;
			}
		}
		LocalizationController.CheckAndChangeLanguage();
		Mlog.Log("Entry start: " + gameObject.name);
	    InitSavesManager();
	}

    public void InitSavesManager()
    {
		Mlog.Log("start111");
        SavesManager.SaveLoadingCb = SavesLoaded;
        SavesManager.Init();
    }

    public void SavesLoaded()
    {
        SceneManager.LoadScene("preloadDataFromArena");
    }
}
