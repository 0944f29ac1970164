/*
 * Tracks items flagged as extra and hands them back to PatternSystem's pool. AddItem registers an
 * item, starts its check-out and sets isExtra. RemoveItem returns a single item and also disables
 * its collider first. RestartGame returns every tracked item and then empties the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExtraItemManager : MonoBehaviour
{
    static public ExtraItemManager instance;

    List<GameObject> extraItemList = new List<GameObject>();

    void Awake()
    {
        instance = this;
    }

    public void RemoveItem(GameObject go)
    {
        Item item = go.GetComponent<Item>();
        extraItemList.Remove(go);
        // The collider is turned off before the item goes back to the pool, so a pooled item stops
        // registering hits.
        go.GetComponent<Collider>().enabled = false;
        item.ResetProperty();
        item.StopAllCoroutines();
        PatternSystem.instance.AddItem(item.itemID,go);
    }

    public void AddItem(GameObject go)
    {
        Item item = go.GetComponent<Item>();
        extraItemList.Add(go);
        item.StartCheckOut();
        item.isExtra = true;
    }

    public void RestartGame()
    {
        if (extraItemList.Count != 0)
        {
            for (int i = 0; i < extraItemList.Count; i++)
            {
                Item item = extraItemList[i].GetComponent<Item>();
                item.ResetProperty();
                item.StopAllCoroutines();
                PatternSystem.instance.AddItem(item.itemID, extraItemList[i]);
            }
            // The list is cleared once, after the loop, so removing entries does not shift indices
            // while the loop is still walking them.
            extraItemList.Clear();
        }
    }
}
