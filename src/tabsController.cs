/*
 * Keeps exactly one markerConroller highlighted and CollectionsController.actualCollectionNumber
 * equal to activeTabsNumber. Start numbers the markers by list order and highlights the first.
 * NextTab and BackTab step the index within 0 to 4, re-highlight and refresh the collection. A
 * marker click calls ChangeTabsStatus, then FindActiveTabs.
 */
using UnityEngine;
using System.Collections.Generic;
using ui;

public class tabsController : MonoBehaviour
{
    public List<GameObject> markers;
    public GameObject leftArrow;
    public GameObject rightArrow;
    public int activeTabsNumber;
    public CollectionsController _CollectionsController;

    // Use this for initialization
    void Start()
    {

        // Needs at least one marker, and each entry must carry a markerConroller.
        markers[0].GetComponent<markerConroller>().isActive = true;
        markers[0].GetComponent<markerConroller>().Active();
        activeTabsNumber = 0;

        int i = 0;

        foreach (GameObject markerObject in markers)
        {
            markerObject.GetComponent<markerConroller>().markerNumber = i;
            i++;
        }

        // Start only sets the collection index and does not call ChangeActualCollection.
        _CollectionsController.actualCollectionNumber = activeTabsNumber;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Clears every marker; the caller must highlight one afterwards.
    /// </summary>
    public void ChangeTabsStatus()
    {
        foreach (GameObject markerObject in markers)
        {
            markerObject.GetComponent<markerConroller>().isActive = false;
            markerObject.GetComponent<markerConroller>().DeActive();
        }

    }

    /// <summary>
    /// Reads activeTabsNumber, so the index must be stored before this call.
    /// </summary>
    public void FindActiveTabs()
    {
        _CollectionsController.actualCollectionNumber = activeTabsNumber;
        _CollectionsController.ChangeActualCollection();
    }

    public void NextTab()
    {
        // The upper bound is fixed at 4, so the list needs at least 5 markers. At 4, NextTab keeps
        // 4 but still re-highlights the same marker and refreshes the collection.
        if (activeTabsNumber < 4)
        {
            activeTabsNumber++;
        }

        foreach (GameObject markerObject in markers)
        {
            markerObject.GetComponent<markerConroller>().isActive = false;
            markerObject.GetComponent<markerConroller>().DeActive();
        }

        markers[activeTabsNumber].GetComponent<markerConroller>().isActive = true;
        markers[activeTabsNumber].GetComponent<markerConroller>().Active();

        _CollectionsController.actualCollectionNumber = activeTabsNumber;
        _CollectionsController.ChangeActualCollection();

    }

    public void BackTab()
    {
        // At 0 the index stays 0, and the refresh still runs.
        if (activeTabsNumber > 0)
        {
            activeTabsNumber--;
        }

        foreach (GameObject markerObject in markers)
        {
            markerObject.GetComponent<markerConroller>().isActive = false;
            markerObject.GetComponent<markerConroller>().DeActive();
        }

        markers[activeTabsNumber].GetComponent<markerConroller>().isActive = true;
        markers[activeTabsNumber].GetComponent<markerConroller>().Active();

        _CollectionsController.actualCollectionNumber = activeTabsNumber;
        _CollectionsController.ChangeActualCollection();
    }
}
