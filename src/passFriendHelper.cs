using UnityEngine;

/// <summary>
/// Only holds a ParentUi reference.
/// </summary>
public class passFriendHelper : MonoBehaviour
{


    public Transform ParentUi;


    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {

    }


}
