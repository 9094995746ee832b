using UnityEngine;
using Core.Managers;


/// <summary>
/// Has no behaviour of its own.
/// </summary>
public class mainUI : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
