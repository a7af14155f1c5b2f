/*
 * Tests for the test shooter, the homing chot and the drop area, and for LootTable's drops and
 * rolls, each on a fresh SceneTest scene timed in 0.125 s frames. LootTable's private inspector
 * lists are filled by reflection before any drop or roll.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Object = UnityEngine.Object;

public class ScriptTests : SceneTest
{
    [Fact]
    public void Chot_homes_on_the_player_with_a_sideways_wobble_and_is_gone_after_one_second()
    {
        player.transform.position = new Vector3(0, 0, 0);
        var chot = At("Chot", 0, 10).AddComponent<TestEnemyChot>();
        float wobble = 0;
        // Eight frames reach t = 1; by then the chot must be under 2 from the player on z and must
        // have strayed over 0.1 sideways at some frame.
        for (int i = 0; i < 8; i++)
        {
            Engine.Frame(dt);
            wobble = System.Math.Max(wobble, System.Math.Abs(chot.transform.position.x));
        }
        Assert.True(chot.transform.position.z < 2);
        Assert.True(wobble > 0.1f);
        Assert.Single(Object.FindObjectsOfType<TestEnemyChot>());
        // The chot must still exist at t = 1 and be gone after the ninth frame, at t = 1.125.
        Engine.Frame(dt);
        Assert.Empty(Object.FindObjectsOfType<TestEnemyChot>());
    }

    [Fact]
    public void Test_shooter_fires_one_copy_of_its_shot_each_attack_speed()
    {
        var shooter = At("Shooter", 0, 0).AddComponent<TestScript>();
        (shooter.Shot, shooter.attackSpeed) = (shot, 0.5f);
        // With attackSpeed 0.5, eight frames must leave two copies, and a ninth frame a third.
        Run(1);
        Assert.Equal(2, Object.FindObjectsOfType<EnemyShot>().Length);
        Engine.Frame(dt);
        Assert.Equal(3, Object.FindObjectsOfType<EnemyShot>().Length);
    }

    [Fact]
    public void Drop_raises_the_drop_event_for_its_subscriber_and_does_nothing_without_one()
    {
        var area = At("DropArea", 0, 0).AddComponent<DropItemArea>();
        // With no subscriber OnDrop must not throw, and only the later call is counted.
        area.OnDrop(new PointerEventData());
        int drops = 0;
        area.OnDropEvent += () => drops++;
        area.OnDrop(new PointerEventData());
        Assert.Equal(1, drops);
    }
}

public class LootTests : SceneTest
{
    readonly Item sword = new Item { name = "Sword" }, shield = new Item { name = "Shield" };

    LootTable Table(List<Item> items, params float[] dropChance)
    {
        // Both lists are replaced whole, so each test sets their length; DropChance gets a list of
        // its own built from the params array.
        var table = At("Chest", 5, 5).AddComponent<LootTable>();
        // The inspector's private [SerializeField] fields, set as Unity's loader does.
        typeof(LootTable).GetField("Items", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(table, items);
        typeof(LootTable).GetField("DropChance", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(table, new List<float>(dropChance));
        return table;
    }

    [Fact]
    public void Drop_leaves_a_bag_of_up_to_MaxItemDrop_items_and_destroys_an_empty_one()
    {
        // Sixty drops from two items at chances 50 and 51, at most three items each: bags of 0, 1,
        // 2 and 3 items must all occur, so an item can repeat in a bag.
        var table = Table(new List<Item> { sword, shield }, 50, 51, 0, 0, 0);
        table.MaxItemDrop = 3;
        var counts = new HashSet<int>();
        for (int i = 0; i < 60; i++)
        {
            table.DropItem();
            var bags = Object.FindObjectsOfType<LootBag>();
            if (bags.Length == 0)
            {
                counts.Add(0);
                continue;
            }
            var bag = Assert.Single(bags);
            // A bag must appear at the table's position with no null in it, so missed rolls are
            // left out.
            AssertNear(table.transform.position, bag.transform.position);
            Assert.DoesNotContain(null, bag.Items);
            counts.Add(bag.Items.Count);
            // Removing the bag keeps Assert.Single true on the next drop.
            Object.Destroy(bag.gameObject);
        }
        Assert.Equal(new HashSet<int> { 0, 1, 2, 3 }, counts);
        // The prefab's own list must stay empty, which holds because Instantiate gives each copy a
        // list of its own.
        Assert.Empty(GameManager.GM.LootInstance.GetComponent<LootBag>().Items);

        // Neither MaxItemDrop 0 nor all-zero chances may leave a bag.
        table.MaxItemDrop = 0;
        table.DropItem();
        var misses = Table(new List<Item> { sword }, 0, 0, 0, 0, 0);
        misses.MaxItemDrop = 3;
        misses.DropItem();
        Assert.Empty(Object.FindObjectsOfType<LootBag>());
    }

    [Fact]
    public void Roll_picks_by_cumulative_bands_and_returns_null_past_them_or_for_a_slot_with_no_item()
    {
        var table = Table(new List<Item> { sword, shield }, 50, 51, 0, 0, 0);
        var rolled = new HashSet<Item>();
        // A hundred rolls must produce both items.
        for (int i = 0; i < 100; i++)
            rolled.Add(table.RollForItem());
        Assert.Equal(new HashSet<Item> { sword, shield }, rolled);

        // Chance 101 on a second slot with only one item must give null; so must a single zero
        // chance and all-zero chances.
        Assert.Null(Table(new List<Item> { sword }, 0, 101, 0, 0, 0).RollForItem());
        Assert.Null(Table(new List<Item> { sword }, 0).RollForItem());
        Assert.Null(Table(new List<Item> { sword, shield }, 0, 0, 0, 0, 0).RollForItem());
    }
}
