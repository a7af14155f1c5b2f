// The start: does the engine's part for the scripts in src/. It builds a scene in code, sets the
// inspector fields, runs frames on the UnityEngine stand-in and prints what happens.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

// A sixteenth of a second is exact in binary, so Run's float loop adds no rounding: Run(3) is
// exactly 48 frames and Run(2.5f) 40.
const float dt = 0.0625f;
void Run(float seconds) { for (float t = 0; t < seconds; t += dt) Engine.Frame(dt); }
// The nested initializer sets the position on the Transform the constructor made, and the
// constructor has already put the object into the scene, so it takes part in the next frame.
GameObject Spawn(string name, float x, float z) => new GameObject(name) { transform = { position = new Vector3(x, 0, z) } };

var player = Spawn("Player", 0, 40);
// The tag has to be set before the GameManager is added: AddComponent calls Awake at once on an
// object in the scene, and Awake looks the player up by this tag.
player.tag = "Player";
// Prefabs stay out of the scene, so this bag never runs; loot drops copy it through the
// GameManager's LootInstance.
var lootBag = Engine.Prefab("LootBag");
lootBag.AddComponent<LootBag>();
new GameObject("GameManager").AddComponent<GameManager>().LootInstance = lootBag;

var shot = Engine.Prefab("Shot");
shot.AddComponent<EnemyShot>();
shot.AddComponent<Rigidbody>();
shot.AddComponent<SpriteRenderer>();
var minion = Engine.Prefab("Minion");
minion.AddComponent<AI>().Shot = shot;

// AddComponent has already run Awake with default fields; the values set next are still in place
// before the first frame calls Start.
var slime = Spawn("Slime", 0, 0).AddComponent<AI>();
(slime.Shot, slime.Burst, slime.MinDist, slime.speed, slime.shotSpeed, slime.GoblinAttackSpeed) = (shot, true, 2, 2, 8, 1);
var necro = Spawn("Necromancer", 3, 0).AddComponent<NecroAI>();
(necro.Shot, necro.circleShot, necro.Minion, necro.MinDist, necro.speed, necro.range, necro.GoblinAttackSpeed) = (shot, true, minion, 2, 2, 3, 1);
var orc = Spawn("Orc", -3, 0).AddComponent<OrcAI>();
(orc.Shot, orc.MinDist, orc.speed, orc.shotSpeed, orc.OrcAttackSpeed) = (shot, 2, 4, 8, 1);
var campFire = Spawn("CampFire", -8, 0);
campFire.tag = "CampFire";
// Where the physics engine would, the example tells the orc that it has met its campfire.
orc.gameObject.SendMessage("OnTriggerEnter", campFire.AddComponent<Collider>());

float ToFire() => Vector3.Distance(orc.transform.position, campFire.transform.position);
void Report(string when)
{
    Console.WriteLine($"-- {when} (t = {Time.time:0.00} s)");
    Console.WriteLine($"slime: state {slime.state}, player at {slime.playerDistance:0.00}");
    Console.WriteLine($"necromancer: state {necro.state}, player at {necro.playerDistance:0.00}");
    Console.WriteLine($"orc: state {orc.state}, player at {orc.playerDistance:0.00}, campfire at {ToFire():0.00}");
}

// Time.time keeps counting across Run calls: 48 frames give 3.00 s here, then 5.50 s and 8.50 s at
// the next two reports.
Run(3);
Report("player far away: the enemies patrol, the orc walks back to its campfire");
player.transform.position = new Vector3(0, 0, 4);
Run(2.5f);
Report("player near: the enemies chase and shoot");
// Groups the shots now in the scene by the name of their owner's GameObject.
foreach (var group in Object.FindObjectsOfType<EnemyShot>().GroupBy(s => s.owner.name))
    Console.WriteLine($"shots fired by {group.Key}: {group.Count()}");
player.transform.position = new Vector3(0, 0, 40);
Run(3);
Report("player gone again: the enemies patrol");

Console.WriteLine("-- pulse: how far each startCoroutine() call, once a frame, moves the slime toward the player");
slime.pulse = 0.25f;
var moves = new List<string>();
// Twenty-four frames, 1.5 s; after each one startCoroutine is called by hand and its step toward
// the player recorded, where 0.00 means that call moved nothing.
for (int frame = 0; frame < 24; frame++)
{
    Engine.Frame(dt);
    float before = Vector3.Distance(slime.transform.position, player.transform.position);
    slime.startCoroutine();
    moves.Add((before - Vector3.Distance(slime.transform.position, player.transform.position)).ToString("0.00"));
}
Console.WriteLine(string.Join(" ", moves) + " (pulse spent: a 1 s pause, then pulse is 1 again)");

Vector3 grave = necro.transform.position;
Object.Destroy(necro.gameObject);
// Every AI other than the slime counts as a minion here.
var minions = Object.FindObjectsOfType<AI>().Where(ai => ai != slime).ToList();
Console.WriteLine($"-- necromancer destroyed: {minions.Count} minions, the farthest {minions.Max(m => Vector3.Distance(m.transform.position, grave)):0.00} from it (range {necro.range})");

var table = Spawn("Chest", 5, 5).AddComponent<LootTable>();
var sword = new Item { name = "Sword" };
var shield = new Item { name = "Shield" };
// The inspector's private [SerializeField] fields, set by reflection as Unity's loader does.
typeof(LootTable).GetField("Items", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(table, new List<Item> { sword, shield });
// Five chances for two items; the tests expect bags of zero to three items from such a table, so
// one item can appear more than once in a bag.
typeof(LootTable).GetField("DropChance", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(table, new List<float> { 50, 51, 0, 0, 0 });
for (int drop = 0; drop < 4; drop++)
{
    // The fourth drop allows no items, so no bag is expected to remain.
    table.MaxItemDrop = drop == 3 ? 0 : 3;
    table.DropItem();
    var bags = Object.FindObjectsOfType<LootBag>();
    Console.WriteLine($"-- loot drop {drop + 1} (at most {table.MaxItemDrop}): " + (bags.Length == 0 ? "the bag was left empty and destroyed"
        : string.Join("; ", bags.Select(b => $"bag at {b.transform.position}: {string.Join(", ", b.Items.Select(i => i.name))}"))));
    // Removing each bag leaves the next drop's FindObjectsOfType with that drop's bag alone.
    foreach (var bag in bags)
        Object.Destroy(bag.gameObject);
}

var area = Spawn("DropArea", 0, 0).AddComponent<DropItemArea>();
area.OnDropEvent += () => Console.WriteLine("-- drop area: OnDropEvent raised");
area.OnDrop(new PointerEventData());

var chot = Engine.Prefab("Chot");
chot.AddComponent<TestEnemyChot>();
var shooter = Spawn("TestShooter", 10, 40).AddComponent<TestScript>();
(shooter.Shot, shooter.attackSpeed) = (chot, 0.5f);
Console.WriteLine("-- the test shooter fires a homing chot each 0.5 s, each gone after 1 s");
// The set keeps every chot ever seen, since destroyed ones drop out of FindObjectsOfType; with
// 0.25 s between looks and a 1 s life, none can be missed.
var fired = new HashSet<TestEnemyChot>();
for (int step = 0; step < 6; step++)
{
    // Four frames per step; six steps cover 1.5 s.
    Run(0.25f);
    var chots = Object.FindObjectsOfType<TestEnemyChot>();
    fired.UnionWith(chots);
    Console.WriteLine($"t = {Time.time:0.00} s: {fired.Count} fired, {chots.Length} in the scene, player at " +
        string.Join(", ", chots.Select(c => Vector3.Distance(c.transform.position, player.transform.position).ToString("0.00"))));
}
