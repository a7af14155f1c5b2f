/*
 * Holds a dropped bag's items; AddItem appends with no checks.
 */
using System.Collections.Generic;
using UnityEngine;

public class LootBag : MonoBehaviour
{
    public List<Item> Items = new List<Item>();

    public void AddItem(Item item)
    {
        Items.Add(item);
    }
}
