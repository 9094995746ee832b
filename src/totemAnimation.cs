/*
 * Two coroutines start each other in turn. Once either is started, the sprite animation runs for
 * 0.39 s and then pauses for 3 s in an endless loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class totemAnimation : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    IEnumerator waitForDeactive()
    {
        yield return new WaitForSeconds(0.39f);
        GetComponent<UISpriteAnimation>().enabled = false;
        StartCoroutine(waitForActive());
    }

    IEnumerator waitForActive()
    {
        yield return new WaitForSeconds(3);
        GetComponent<UISpriteAnimation>().enabled = true;
        StartCoroutine(waitForDeactive());
    }
}
