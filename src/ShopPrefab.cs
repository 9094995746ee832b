using UnityEngine;

/// <summary>
/// All of its Unity callbacks are empty.
/// </summary>
public class ShopPrefab : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    void Awake()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {


    }
}
