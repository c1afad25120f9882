/*
 * Keeps a list of name items under listParent. AddName spawns an item and sets its name, and Clear
 * destroys every item. Both need Start to have created the list first.
 */
using System.Collections.Generic;
using UnityEngine;

public class NameListMng : MonoBehaviour
{
    [SerializeField] private Transform listParent;
    [SerializeField] private GameObject itemPrefab;
    private List<GameObject> items;

    public void Start()
    {
        items = new List<GameObject>();
    }

    public void Clear()
    {
        foreach (GameObject item in items)
        {
            Destroy(item);
        }
        items.Clear();
    }

    public void AddName(string s)
    {
        GameObject go = Instantiate(itemPrefab, listParent);
        go.GetComponent<PlayerButton>().SetName(s);
        items.Add(go);
    }
}
