using UnityEngine;
using System.Collections.Generic;

public class logoAnimationcontroller : MonoBehaviour
{
    public GameObject altalio;
    public GameObject games;
    public List<GameObject> _altalioSimbols;
    public List<GameObject> _gamesSimbols;

    // Use this for initialization
    private void Start()
    {
        // Hides the logo by scaling it to zero; nothing here scales it back.
        altalio.transform.localScale = Vector3.zero;
    }

    // Update is called once per frame
    private void Update()
    {

    }
}
