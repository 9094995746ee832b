/*
 * Keeps one top panel across scenes in the static _this. Start picks up an existing panel by its
 * clone name and marks this object persistent. GetTopPanel re-activates the stored panel, or loads
 * Prefabs/TopPanel and instantiates it when none is stored.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour {

    public static GameObject topPanelPrefab;
    public static GameObject _this;
    public DontDestroy()
    {
        
    }

    void Awake()
    {
        
    }
	// Use this for initialization
	void Start () {
        _this = GameObject.Find("TopPanel(Clone)");
        DontDestroyOnLoad(gameObject);
    }
	
    // Update is called once per frame
    void Update () {
    }

    public static GameObject GetTopPanel()
    {
        var res = _this ;

        // Unity's overloaded == also reports a destroyed object as null, so a panel destroyed with
        // its scene is rebuilt from the prefab.
        if( res == null)
        {
            topPanelPrefab = Resources.Load("Prefabs/TopPanel") as GameObject;
            res = _this = Instantiate(topPanelPrefab);
        }
        else
        {
            res.SetActive(true);
        }

        return res;

        
    }

}
