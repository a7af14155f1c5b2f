/*
 * Gives each test a fresh static scene: the constructor clears it, resets the enemies' static
 * Target fields and rebuilds the player at (0, 0, 30), a GameManager and a shot prefab. Helpers
 * place objects, run whole frames and find shots by owner.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's scene is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A new scene for each test, with a player and a GameManager, as the example builds it.
public abstract class SceneTest
{
    protected const float dt = 0.125f;
    protected readonly GameObject player;
    /// <summary>
    /// This initializer runs before the constructor's Engine.Clear, and it survives because prefabs
    /// are never in the scene.
    /// </summary>
    protected readonly GameObject shot = Engine.Prefab("Shot");

    protected SceneTest()
    {
        Engine.Clear();
        // These statics outlive Engine.Clear, so one test's target would otherwise carry into the
        // next.
        AI.Target = NecroAI.Target = OrcAI.Target = null;
        player = At("Player", 0, 30);
        player.tag = "Player";
        var lootBag = Engine.Prefab("LootBag");
        lootBag.AddComponent<LootBag>();
        new GameObject("GameManager").AddComponent<GameManager>().LootInstance = lootBag;
        shot.AddComponent<EnemyShot>();
        shot.AddComponent<Rigidbody>();
        shot.AddComponent<SpriteRenderer>();
    }

    protected static GameObject At(string name, float x, float z) => new GameObject(name) { transform = { position = new Vector3(x, 0, z) } };

    protected static void Run(float seconds)
    {
        // The frame count truncates: Run(1) is 8 frames and Run(0.1f) none.
        for (int i = 0; i < (int)(seconds / dt); i++)
            Engine.Frame(dt);
    }

    protected static EnemyShot[] ShotsOf(Component owner) => Object.FindObjectsOfType<EnemyShot>().Where(s => s.owner == owner.gameObject).ToArray();

    protected float ToPlayer(Component c) => Vector3.Distance(c.transform.position, player.transform.position);

    protected static void AssertNear(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 1e-3f, $"{actual} is not {expected}");

    protected static float Heading(Vector3 v) => Mathf.Atan2(v.x, v.z) * Mathf.Rad2Deg;
}
