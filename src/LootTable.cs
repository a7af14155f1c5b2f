/*
 * Rolls items from parallel Items and DropChance lists and spawns them in a loot bag. DropItem
 * fills a new bag with up to MaxItemDrop rolls, strips null results, and destroys an empty bag.
 */
using System.Collections.Generic;
using UnityEngine;

public class LootTable : MonoBehaviour
{
    [SerializeField] private List<Item> Items;
    [SerializeField] private List<float> DropChance;
    public int MaxItemDrop;

    public Item RollForItem()
    {
        // Float Range includes both ends, so rolls above the summed chances return null.
        float roll = Random.Range(0f, 101f);

        if (Items.Count > 0 && roll <= DropChance[0])
            return Items[0];

        // Subtracting each passed chance makes checks cumulative: chances 50 and 30 with roll 65
        // fail the first, leave 15, and pick Items[1].
        roll -= Items.Count > 0 ? DropChance[0] : 0;

        if (Items.Count > 1 && roll <= DropChance[1])
            return Items[1];

        roll -= Items.Count > 1 ? DropChance[1] : 0;

        if (Items.Count > 2 && roll <= DropChance[2])

            return Items[2];

        roll -= Items.Count > 2 ? DropChance[2] : 0;

        if (Items.Count > 3 && roll <= DropChance[3])
            return Items[3];

        roll -= Items.Count > 3 ? DropChance[3] : 0;

        if (Items.Count > 4 && roll <= DropChance[4])
            return Items[4];


        Debug.LogError("Roll Error: No Items Dropped");


        return null;
    }

    public void DropItem()
    {
        GameObject item = Instantiate(GameManager.GM.LootInstance, transform.position, Quaternion.identity);

        // Integer Range excludes its upper bound, so MaxItemDrop 3 gives 0, 1, 2 or 3 rolls.
        int numItems = Random.Range(0, MaxItemDrop + 1);

        for (int i = 0; i < numItems; i++)
        {
            item.GetComponent<LootBag>().AddItem(RollForItem());
        }

        item.GetComponent<LootBag>().Items.RemoveAll(delegate (Item Item) { return Item == null; });

        for (int j = 0; j < Items.Count; j++)
        {
            if (Items[j] == null)
            {
                Items.RemoveAt(j);
                // Removing the matching chance keeps both lists aligned, and j-- rechecks the
                // entry shifted into slot j.
                DropChance.RemoveAt(j--);
            }
        }

        if (item.GetComponent<LootBag>().Items.Count == 0)
        {
            Destroy(item.gameObject);
        }
    }
}
