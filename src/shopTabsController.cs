/*
 * DeActiveAll shows each object in DeActivatedElements and then hides each in activatedElements,
 * so an object in both lists ends up hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class shopTabsController : MonoBehaviour
{
    public List<GameObject> elements;
    public List<GameObject> activatedElements;
    public List<GameObject> DeActivatedElements;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void DeActiveAll()
    {
        foreach (GameObject activeElement in DeActivatedElements)
        {
            activeElement.SetActive(true);
        }

        foreach (GameObject activeElement in activatedElements)
        {
            activeElement.SetActive(false);
        }
    }

}
