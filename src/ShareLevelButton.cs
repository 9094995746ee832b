/*
 * On click, asks the social network manager for a Facebook share tagged "levelCompleted" with an
 * empty second argument.
 */
using UnityEngine;

public class ShareLevelButton : MonoBehaviour 
{
    public string levelCompletedURL;

    void Start()
    {

    }

	void Update () 
	{
		
	}
	
	void OnClick() 		
	{
        SocialNetManager _sns = SocialNetManager.GetSocialNetManager();
        _sns.FbShare("levelCompleted", string.Empty);
    }
}
