using UnityEngine;
using System.Collections.Generic;

public class shopCategoriesTabsController : MonoBehaviour
{
    public List<GameObject> categoriesElements;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void DeactiveAll()
    {
    }
}
