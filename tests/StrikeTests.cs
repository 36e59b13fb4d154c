/*
 * Plays strikes in "Level 01" the way a player would: tapping a strike button arms it, and a
 * release on the map panel launches the weapon at that world point. Level disables the towers and
 * waits until every enemy is working, so only the strike causes damage. Tests cover the bomber,
 * mines and their chain reaction, the lightning fireball and the nuclear missile.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

// Strikes in "Level 01": a strike button arms, a release on the map panel launches at that point.
public class StrikeTests : SceneTest
{
    /// <summary>
    /// A press and release at the same screen point on the named object.
    /// </summary>
    static void Tap(string name, Vector2 at) { PointerInput.Press(Find(name), at); PointerInput.Release(Find(name), at); }
    /// <summary>
    /// The map panel takes screen coordinates, so world points go through the main camera.
    /// </summary>
    static Vector2 Screen(Vector2 world) => Camera.main.WorldToScreenPoint(world);

    static float Health() => All<UnitEnemy>().Sum(e => e.HealthCurrent);

    // The level with its towers held, after every enemy has set out
    static void Level()
    {
        Load("Level 01");
        Find("TowerMissile").GetComponent<Tower>().status = UnitStatus.Remove;
        Find("TowerMortal").GetComponent<Tower>().status = UnitStatus.Remove;
        // Allows up to 1200 frames for all six enemies to reach Working.
        for (int i = 0; i < 1200 && All<UnitEnemy>().Any(e => e.status != UnitStatus.Working); i++) Host.Frame();
        Assert.Equal(6, Managers.engineLevel.TargetListGround.Count + Managers.engineLevel.TargetListSea.Count);
        Assert.Equal(ManagerStatus.Started, Managers.engineStrike.status);
    }

    // What the player does: press the strike button, release on the map at a world point
    static T Strike<T>(Vector2 at) where T : Weapon
    {
        // The button name comes from the weapon type, for example StrikeWBomber. The new weapon is
        // taken as the last instance of that type found.
        Tap("Strike" + typeof(T).Name, Vector2.zero);
        Tap("MapPanel", Screen(at));
        return All<T>().Last();
    }

    [Fact]
    public void BomberLaunchedOnTheMapHurtsTheEnemyThere()
    {
        Level();
        UnitEnemy enemy = Enemy(2);
        float health = enemy.HealthCurrent, other = Enemy(4).HealthCurrent;
        Tap("StrikeWBomber", Vector2.zero);
        Tap("MapPanel", Screen(enemy.VirtualPosition));
        Host.Wait(3);
        Assert.True(enemy == null || enemy.HealthCurrent < health);
        // Enemy 4 is on the sea path away from the target, so its health must not change.
        Assert.Equal(other, Enemy(4).HealthCurrent);
    }

    [Fact]
    public void UnarmedPanelReleaseLaunchesNothing()
    {
        Level();
        // Releasing or dropping on the panel without arming creates no weapon.
        Tap("MapPanel", Screen(Vector2.zero));
        PointerInput.Drop(Find("MapPanel"), Screen(Vector2.zero));
        Host.Frame();
        Assert.Empty(All<Weapon>());

        // One press, one strike: the next release finds nothing armed
        Strike<WBomber>(Vector2.zero);
        // A strike disarms after one launch, so this second release adds nothing.
        Tap("MapPanel", Screen(Vector2.zero));
        Host.Frame();
        Assert.Single(All<Weapon>());
    }

    [Fact]
    public void MineWaitsForAnEnemyInReachAndBlastsHalfASecondLater()
    {
        Level();
        Vector2 point = new Vector2(0, -3); // on the ground path, ahead of the enemies
        Assert.True(Vector2.Distance(point, Enemy(1).VirtualPosition) > 1);
        float health = Health(), launch = Time.time, armed = -1, blast = -1;
        WBomberMine mine = Strike<WBomberMine>(point);
        for (int i = 0; i < 1200 && blast < 0; i++)
        {
            Host.Frame();
            // Repeats the mine's reach test: the enemy's position or any of its ExplosionPosition
            // offsets within 0.75 of the mine.
            bool inReach = Managers.engineLevel.TargetListGround.Any(e => new[] { Vector2.zero }.Concat(e.ExplosionPosition)
                .Any(p => Vector2.Distance(point, e.VirtualPosition + p) <= 0.75f));
            if (inReach && armed < 0) armed = Time.time;
            if (armed < 0) Assert.Equal(UnitStatus.Working, mine.status);
            if (mine.status != UnitStatus.Working) blast = Time.time;
        }
        // The mine must wait over a second for an enemy, stay Working until then, and blast about
        // 0.5 s later, allowing two fixed steps of slack.
        Assert.True(armed - launch > 1, "the mine lay waiting");
        Assert.InRange(blast - armed, 0.45f, 0.55f + 2 * Time.fixedDeltaTime);
        Assert.True(Health() < health);
    }

    [Fact]
    public void BlastSetsOffMinesWithinAThirdOfItsRadius()
    {
        Level();
        // The near mine at 0.5 is within the 0.83 reach of the bomber blast at the origin; the far
        // one at 1.5 is not.
        WBomberMine near = Strike<WBomberMine>(new Vector2(0.5f, 0));
        WBomberMine far = Strike<WBomberMine>(new Vector2(-1.5f, 0)); // bomber radius 2.5: reach 0.83
        // Two seconds let both mines settle before the bomber is launched.
        Host.Wait(2);
        Assert.Equal(UnitStatus.Working, near.status);
        WBomber bomber = Strike<WBomber>(Vector2.zero);
        while (bomber.status == UnitStatus.Working || bomber.status == UnitStatus.Initializing) Host.Frame();
        // The chained mine goes off between 0.4 and 0.6 s after the bomber stops working.
        Host.Wait(0.4f);
        Assert.Equal(UnitStatus.Working, near.status);
        Host.Wait(0.2f);
        Assert.True(near == null || near.status != UnitStatus.Working);
        Assert.Equal(UnitStatus.Working, far.status);
    }

    [Fact]
    public void FireballSharesLightningPowerByDistanceAndLeavesTheTowerList()
    {
        Level();
        UnitEnemy[] enemies = All<UnitEnemy>();
        // Stopped and unarmored enemies keep distances fixed and damage exact.
        foreach (UnitEnemy e in enemies) { e.GetComponent<UnitEnemyMove>().MaxVelosity = 0; e.ArmorCurrent = 0; }
        Host.Frame();
        float[] health = enemies.Select(e => e.HealthCurrent).ToArray();
        Vector2 point = Enemy(2).VirtualPosition + new Vector2(0.5f, 0);
        // The fireball registers in the tower list and adds the TOWER_BASE_RADIUS listener, then
        // must remove both when it ends.
        Assert.False(MessengerInternal.Dictionary_EventTable.ContainsKey("TOWER_BASE_RADIUS"));
        WLightningFireBall ball = Strike<WLightningFireBall>(point);
        Assert.Contains(ball, Managers.engineTower.TowerList);
        Assert.True(MessengerInternal.Dictionary_EventTable.ContainsKey("TOWER_BASE_RADIUS"));
        Host.Frame();

        // One strike: weight (R - d) / R for each enemy in reach R = 3, LightningPower 10 shared
        float[] weight = enemies.Select(e => Mathf.Max(0, 3 - Vector2.Distance(point, e.VirtualPosition)) / 3).ToArray();
        Assert.Equal(3, weight.Count(w => w > 0));
        for (int i = 0; i < enemies.Length; i++)
            Assert.Equal(10 * weight[i] / weight.Sum(), health[i] - enemies[i].HealthCurrent, 3);
        Assert.All(ball.lightningEffects, l => Assert.True(l.isTarget));

        // Its life ends in a blast; nothing strikes after it, no beam stays on
        for (int i = 0; i < 600 && ball.status != UnitStatus.Remove; i++) Host.Frame();
        float[] blasted = enemies.Select(e => e.HealthCurrent).ToArray();
        Host.Frame(); Host.Frame();
        Assert.All(ball.lightningEffects, l => Assert.False(l.GetComponent<LineRenderer>().enabled));
        // A second later health is unchanged: nothing strikes after the blast.
        Host.Wait(1f);
        Assert.Equal(blasted, enemies.Select(e => e.HealthCurrent).ToArray());
        Assert.DoesNotContain(ball, Managers.engineTower.TowerList);
        Assert.False(MessengerInternal.Dictionary_EventTable.ContainsKey("TOWER_BASE_RADIUS"));
    }

    [Fact]
    public void NuclearMissileCutsItsRangeTo35PercentAndBlastsAtThePoint()
    {
        Level();
        UnitEnemy enemy = Enemy(5);
        enemy.GetComponent<UnitEnemyMove>().MaxVelosity = 0;
        float health = enemy.HealthCurrent;
        WMissleNuclear missile = Strike<WMissleNuclear>(enemy.VirtualPosition);
        Host.Frame();
        // The range is cut to 35% of 20, that is 7.
        Assert.Equal(20 * 0.35f, missile.MaxTargetDistance, 4);
        float side = 0;
        for (int i = 0; i < 600 && missile.status == UnitStatus.Working; i++)
        {
            Host.Frame();
            // Tracks the largest horizontal gap between the missile and its target; more than 0.1
            // shows it flew a curve rather than a straight line.
            side = Mathf.Max(side, Mathf.Abs(missile.VirtualPosition.x - missile.TargetPoint.x));
        }
        Assert.True(side > 0.1f, "curved path");
        Assert.True(enemy == null || enemy.HealthCurrent < health);
    }
}
