/*
 * Tests that build enemies on the SceneTest scene and drive them in whole frames of 0.125 s, so
 * Run(3) is 24 frames and Run(2 * dt) two. Each test sets inspector fields after AddComponent and
 * before the first frame calls Start. Results are read only from outside: the state field,
 * transforms, and shots found by owner through ShotsOf.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class EnemyTests : SceneTest
{
    [Fact]
    public void Slime_patrols_near_home_attacks_a_near_player_and_patrols_again_when_it_leaves()
    {
        var slime = At("Slime", 0, 0).AddComponent<AI>();
        (slime.Shot, slime.range, slime.speed, slime.MinDist, slime.shotSpeed, slime.GoblinAttackSpeed) = (shot, 1, 2, 2, 8, 1);
        // With the player 30 away, the slime must stay at state 0 and within its range of 1 of
        // where it began.
        Run(3);
        Assert.Equal(0, slime.state);
        Assert.True(slime.transform.position.magnitude <= 1.001f);

        // At 4 away the slime must face the player, stop between 1.75 and 2 from it, just inside
        // MinDist 2, and have fired three shots in the 3 s.
        player.transform.position = new Vector3(0, 0, 4);
        Run(3);
        Assert.Equal(1, slime.state);
        AssertNear((player.transform.position - slime.transform.position).normalized, slime.transform.forward);
        Assert.InRange(ToPlayer(slime), 1.75f, 2f);
        var shots = ShotsOf(slime);
        Assert.Equal(3, shots.Length);
        // A single shot flies by its Rigidbody toward where the player stood.
        var body = shots[0].GetComponent<Rigidbody>();
        Assert.Equal(8, body.velocity.magnitude, 3);
        Vector3 before = body.transform.position;
        Engine.Frame(dt);
        AssertNear(before + body.velocity * dt, body.transform.position);

        // Once the player is out of reach, state falls back to 0 and no new shots appear.
        player.transform.position = new Vector3(0, 0, 30);
        Run(3);
        Assert.Equal(0, slime.state);
        Assert.Equal(3, ShotsOf(slime).Length);
    }

    [Fact]
    public void Burst_shots_fan_about_the_player_and_fly_by_their_velocity()
    {
        var slime = At("Slime", 0, 10).AddComponent<AI>();
        (slime.Shot, slime.Burst, slime.MinDist, slime.shotSpeed, slime.GoblinAttackSpeed) = (shot, true, 2, 4, 1);
        // Seen from (0, 0, 10), the player at (3, 0, 13) lies at heading atan2(3, 3) = 45°, so the
        // expected fan is 45° and 30° to either side: 15°, 45°, 75°.
        player.transform.position = new Vector3(3, 0, 13);
        Run(2 * dt);
        var shots = ShotsOf(slime);
        Assert.Equal(new[] { 15f, 45f, 75f }, shots.Select(s => (float)System.Math.Round(Heading(s.velocity))).OrderBy(a => a));
        // The speed is the same wherever the slime stands.
        Assert.All(shots, s => Assert.Equal(40, s.velocity.magnitude, 3));
        // Unlike the single shot, burst shots are checked against EnemyShot.velocity, which
        // EnemyShot.Update adds each frame.
        Vector3 before = shots[0].transform.position;
        Engine.Frame(dt);
        AssertNear(before + shots[0].velocity * dt, shots[0].transform.position);
    }

    [Fact]
    public void Necromancer_fires_eight_shots_around_it_and_leaves_eight_minions_when_destroyed()
    {
        var minion = Engine.Prefab("Minion");
        minion.AddComponent<AI>().Shot = shot;
        var necro = At("Necromancer", 0, 10).AddComponent<NecroAI>();
        (necro.Shot, necro.circleShot, necro.Minion, necro.range, necro.MinDist, necro.GoblinAttackSpeed) = (shot, true, minion, 3, 2, 1);
        // A second necromancer, set to Burst, stands 3 from the player.
        var burster = At("Necromancer", 3, 14).AddComponent<NecroAI>();
        (burster.Shot, burster.Burst, burster.MinDist, burster.GoblinAttackSpeed) = (shot, true, 2, 1);
        player.transform.position = new Vector3(0, 0, 14);
        Run(2 * dt);
        Assert.Equal(1, necro.state);
        // Headings are brought into 0 to 360 and rounded, so the eight circle shots must lie 45°
        // apart, starting at 0°.
        Assert.Equal(Enumerable.Range(0, 8).Select(i => i * 45f), ShotsOf(necro).Select(s => (float)System.Math.Round((Heading(s.velocity) + 360) % 360)).OrderBy(a => a));
        // Circle and burst shots fly at the same speed wherever the necromancer stands.
        Assert.Equal(3, ShotsOf(burster).Length);
        Assert.All(ShotsOf(necro).Concat(ShotsOf(burster)), s => Assert.Equal(20, s.velocity.magnitude, 3));

        player.transform.position = new Vector3(0, 0, 30);
        // Sixteen frames with the player away: state must be 0 and the circle shots must still
        // number eight, none added.
        Run(2);
        Assert.Equal(0, necro.state);
        Assert.Equal(8, ShotsOf(necro).Length);

        Vector3 grave = necro.transform.position;
        Object.Destroy(necro.gameObject);
        var minions = Object.FindObjectsOfType<AI>();
        Assert.Equal(8, minions.Length);
        // Each minion must land within range 3 of where the necromancer stood.
        Assert.All(minions, m => Assert.True(Vector3.Distance(m.transform.position, grave) <= 3.001f));
        // Eight more frames give the new minions their Start calls; each must then have a state
        // machine.
        Run(1);
        Assert.All(minions, m => Assert.NotNull(m.stateMachine));
    }

    [Fact]
    public void Orc_walks_back_to_its_campfire_and_chases_and_shoots_a_near_player()
    {
        var orc = At("Orc", 0, 0).AddComponent<OrcAI>();
        (orc.Shot, orc.speed, orc.MinDist, orc.shotSpeed, orc.OrcAttackSpeed) = (shot, 4, 2, 8, 1);
        var campFire = At("CampFire", -10, 0);
        var rock = At("Rock", 5, 0);
        // An untagged collider must not count as a camp: after eight frames the orc is still at
        // the origin.
        orc.gameObject.SendMessage("OnTriggerEnter", rock.AddComponent<Collider>());
        Run(1);
        Assert.Equal(new Vector3(0, 0, 0), orc.transform.position);

        // Once tagged, the same message must give the orc its camp; 24 frames at speed 4 must
        // bring it within 2.9 of the fire without a shot.
        campFire.tag = "CampFire";
        orc.gameObject.SendMessage("OnTriggerEnter", campFire.AddComponent<Collider>());
        Run(3);
        Assert.True(Vector3.Distance(orc.transform.position, campFire.transform.position) < 2.9f);
        Assert.Empty(ShotsOf(orc));

        // A player 7 ahead must be chased to between 1.5 and 2 and take two shots in the 16
        // frames.
        player.transform.position = orc.transform.position + new Vector3(0, 0, 7);
        Run(2);
        Assert.Equal(1, orc.state);
        Assert.InRange(ToPlayer(orc), 1.5f, 2f);
        Assert.Equal(2, ShotsOf(orc).Length);
    }

    [Fact]
    public void Pulse_moves_the_slime_toward_the_player_while_it_lasts_then_pauses_one_second()
    {
        var slime = At("Slime", 0, 0).AddComponent<AI>();
        (slime.speed, slime.range, slime.pulse) = (1, 0, 0.2f);
        // One frame sets Time.deltaTime to 0.125 for the startCoroutine calls that follow, with
        // speed 1, range 0 and pulse 0.2.
        Engine.Frame(dt);
        slime.startCoroutine();
        slime.startCoroutine();
        // Two calls together must move the slime 0.25 toward the player at z 30, and a third must
        // move it no further.
        Assert.Equal(2 * dt, slime.transform.position.z, 4);
        slime.startCoroutine();
        Assert.Equal(2 * dt, slime.transform.position.z, 4);

        // Seven more frames reach t = 1 with pulse spent; the eighth must leave pulse at 1 − dt =
        // 0.875.
        Run(1 - dt);
        Assert.True(slime.pulse <= 0);
        Engine.Frame(dt);
        Assert.Equal(1 - dt, slime.pulse, 4);
    }
}
