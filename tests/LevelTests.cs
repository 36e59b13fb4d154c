/*
 * Builds "Level 01" and checks its game rules: enemy damage and armor, freeze and burn, area
 * damage, shell pooling, explosion and sound budgets, path sampling, number parsing and the flags
 * that pause the game. Load followed by Started gives a running level. LoadQuiet also disables
 * both towers and waits until every enemy is on its path, so tests can hit enemies by hand. Shell
 * and Blow fire one weapon directly, without going through a tower's own targeting.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using EngineDefine;
using Xunit;

// "Level 01" as the player builds it: engines, enemies on the paths, towers and their shells.
public class LevelTests : SceneTest
{
    /// <summary>
    /// The level engine shared by every helper and test in this class.
    /// </summary>
    static EngineLevel L => Managers.engineLevel;
    static Tower Tower(string name) => Find(name).GetComponent<Tower>();

    static void Load() { Load("Level 01"); }

    static void Started()
    {
        // Allows up to 30 frames for the engine to start, then runs one more frame so started
        // objects get an update.
        for (int i = 0; i < 30 && L.status != ManagerStatus.Started; i++) Host.Frame();
        Assert.Equal(ManagerStatus.Started, L.status);
        Host.Frame();
    }

    // The level with its towers held, after every enemy (start delays 0, 3, 6 s) has set out
    static void LoadQuiet()
    {
        Load();
        // Marked Remove before the level starts, so neither tower fires while a test applies
        // damage by hand.
        Tower("TowerMissile").status = UnitStatus.Remove;
        Tower("TowerMortal").status = UnitStatus.Remove;
        Started();
        // The last enemy starts after 6 s. At 6.1 s all six are out: three on the ground list and
        // three on the sea list.
        Host.Wait(6.1f);
        Assert.Equal(3, L.TargetListGround.Count);
        Assert.Equal(3, L.TargetListSea.Count);
    }

    /// <summary>
    /// Makes a shell from the tower's weapon prefab, with speed 5, aimed one unit above its start,
    /// and calls the right Main directly. The cast goes through Weapon because C# does not allow a
    /// direct cast from the type parameter T to WMortal.
    /// </summary>
    static T Shell<T>(string tower, Vector2 at) where T : Weapon
    {
        Tower t = Tower(tower);
        T w = (UnityEngine.Object.Instantiate(t.WeaponPrefab) as GameObject).GetComponent<T>();
        w.TowerOwner = t;
        w.Dictionary_CurrentValue["WeaponVelosity"] = 5;
        w.VirtualPosition = at;
        w.TargetPoint = at + Vector2.up;
        if (w is WMissile m) m.Main(); else ((WMortal)(Weapon)w).Main();
        return w;
    }

    // A mortar shell explodes at a point and stays spent
    static void Blow(Vector2 at)
    {
        WMortal w = Shell<WMortal>("TowerMortal", at);
        w.RemoveWeapon(false);
        w.status = UnitStatus.Remove;
    }

    [Fact]
    public void Level01_ATowerKillsAnEnemyThatWalksIntoRange()
    {
        Load();
        Started();
        UnitEnemy first = Enemy(1);
        Tower tower = Tower("TowerMissile");
        Assert.Equal(120, first.HealthCurrent); // Tank, from Assets/Data/UnitEnemyData.xml
        Assert.Contains(first, L.TargetListGround);
        // The enemy starts out of range, so the kill at the end can only come after it walks in.
        Assert.True(Vector2.Distance(first.VirtualPosition, tower.VirtualPosition) > tower.FireRadius);
        Assert.Equal(0, first.theoreticalDamage);
        Host.Wait(15f);
        // The enemy's object is no longer found in the scene, so Enemy returns null.
        Assert.True(Enemy(1) == null);
        Assert.DoesNotContain(first, L.TargetListGround);
        Assert.Equal(UnitStatus.Remove, first.status);
    }

    [Fact]
    public void Level01_OpenedFromTheLoadingScene_KeepsItsDataManager()
    {
        Scenes.RegisterAll();
        SceneManager.LoadScene("LoadScene");
        Host.Frame();
        // Taken from the loading scene before Level 01 opens, to check that the same instance
        // carries over.
        DataManager came = GameObject.FindGameObjectWithTag("DataManager").GetComponent<DataManager>();
        // Runs up to 1000 frames for the loading scene to hand over to Level 01.
        for (int i = 0; i < 1000 && SceneManager.GetActiveScene().name != "Level 01"; i++) Host.Frame();
        Started();
        Assert.Same(came, Managers.dataManager);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<DataManager>());
        Assert.True(Managers.isGameWork());
    }

    [Fact]
    public void Tower_TakesSpentShellsFromThePoolBeforeMakingNew()
    {
        Load();
        Started();
        // NumberOfWeapon is a static counter. Its rise over 8 s is compared with the missile
        // objects that exist: more than 8 shots from fewer than 4 missiles means shells are being
        // reused.
        int shots = DataManager.NumberOfWeapon;
        Host.Wait(8f);
        shots = DataManager.NumberOfWeapon - shots;
        int missiles = Host.SceneObjects().Count(g => g.GetComponent<WMissile>() != null);
        Assert.True(shots > 8 && missiles < 4, shots + " shots, " + missiles + " missiles");
        Assert.Contains("[Log] Reuse MISSLE from pool", log.ToString());
        Assert.Contains("[Log] Reuse MORTAL from pool", log.ToString());
        // Pooled shells are inactive; their counters were released
        Assert.All(L.WeaponMisslePool, w => Assert.False(w.gameObject.activeSelf));
        // The engine's live missile count must equal the missiles active in the hierarchy, so
        // pooled shells are not counted.
        Assert.Equal(Host.SceneObjects().Count(g => g.activeInHierarchy && g.GetComponent<WMissile>() != null), L.LifeWeaponMissleCount);
    }

    [Fact]
    public void AreaDamage_FallsOffWithDistance_AndSkipsEnemiesAlreadyCovered()
    {
        LoadQuiet();
        UnitEnemy a = Enemy(1), b = Enemy(2), c = Enemy(3), sea = Enemy(4);
        // Armor is zeroed so the whole damage reaches health.
        foreach (UnitEnemy e in new[] { a, b, c, sea }) e.ArmorCurrent = 0;
        a.VirtualPosition = new Vector2(0, -3);
        b.VirtualPosition = new Vector2(1, -3);
        c.VirtualPosition = new Vector2(0, -3);
        c.theoreticalDamage = 120; // missiles on their way cover it
        sea.VirtualPosition = new Vector2(0, 1.5f);
        // Area blast at (0,-3), radius 4, damage 40. a is at distance 0 and loses 40 (120 to 80).
        // b is at distance 1 and loses 30. c is skipped because its theoreticalDamage of 120
        // already covers its health. The sea enemy is 4.5 away, outside the radius.
        Shell<WMortal>("TowerMortal", Vector2.zero).AreaDamageEnemies(new Vector2(0, -3), 4, 40);
        Assert.Equal(80, a.HealthCurrent, 3);
        Assert.Equal(90, b.HealthCurrent, 3);   // 1 of radius 4: 0.75 of 40
        Assert.Equal(120, c.HealthCurrent, 3);
        Assert.Equal(150, sea.HealthCurrent, 3); // 4.5 away: untouched
        Assert.Equal(WEAPON_TYPE.MORTAL, a.WeaponEnemyType);
    }

    [Fact]
    public void Armor_TakesItsShareAndWearsDown_DeathLeavesTheLists()
    {
        LoadQuiet();
        UnitEnemy e = Enemy(1);
        e.ArmorCurrent = 0.5f;
        // Armor 0.5 takes half of the 20, so health falls 120 to 110, and armor wears by the third
        // argument, 0.5 to 0.4.
        e.AddDamage(Tower("TowerMissile"), 20, 0.1f);
        Assert.Equal(110, e.HealthCurrent, 3);
        Assert.Equal(0.4f, e.ArmorCurrent, 3);
        // Armor 0.4 lets 60% of 20 through, so 110 falls to 98. A wear of 1 would push armor below
        // zero, and it stops at 0.
        e.AddDamage(null, 20, 1f);
        Assert.Equal(98, e.HealthCurrent, 3);
        Assert.Equal(0, e.ArmorCurrent);
        // 100 damage against 98 health stops health at 0 and marks the enemy Finish.
        e.AddDamage(null, 100, 0);
        Assert.Equal(0, e.HealthCurrent);
        Assert.Equal(UnitStatus.Finish, e.status);
        e.AddDamage(null, 10, 0); // dead: no more damage
        Assert.Equal(0, e.HealthCurrent);
        Host.Frame(); // leaves the lists on its own update, not inside a weapon's loop over them
        Assert.Equal(UnitStatus.Remove, e.status);
        Assert.DoesNotContain(e, L.TargetListGround);
        // One frame after it reaches Remove, the enemy object is gone from the scene.
        Host.Frame();
        Assert.True(Enemy(1) == null);
    }

    [Fact]
    public void Freeze_SlowsTheEnemyForItsTime_BurnHurtsOverTime()
    {
        LoadQuiet();
        UnitEnemy e = Enemy(1);
        UnitEnemyMove move = e.GetComponent<UnitEnemyMove>();
        // Freezing at 0.5 for 1 s halves the move factor on the next frame. After the time runs
        // out, both the factor and the coefficient return to 1.
        e.FrozenTime = 1;
        e.FrozenVelosityCoeff = 0.5f;
        Host.Frame();
        Assert.Equal(0.5f, move.delayFactorCurrent);
        Host.Wait(1.1f);
        Assert.Equal(1, move.delayFactorCurrent);
        Assert.Equal(1, e.FrozenVelosityCoeff);

        e.ArmorCurrent = 0.5f; // fire passes the armor
        e.BurningLifeTime = 1;
        e.BurningPower = 10;
        // Burning power 10 for 1 s takes 10 health (120 to 110) once the burn has run its time.
        Host.Wait(2f);
        Assert.Equal(110, e.HealthCurrent, 1);
        Assert.True(e.BurningLifeTime <= 0);
    }

    [Fact]
    public void Explosion_ShowsOnceWithin2sAnd03Units_AndShakesOnlyWithShakeOn()
    {
        LoadQuiet();
        CameraEffectSnake snake = L.cameraEffectSnake;
        // With shake off, an explosion leaves SnakePower at 0.
        Managers.dataManager.UserData.EnableShake = false;
        Blow(new Vector2(0, 0));
        Assert.Equal(0, snake.SnakePower);
        Managers.dataManager.UserData.EnableShake = true;
        // A blast 0.2 from the first shows no second explosion, but with shake on it still shakes
        // the camera.
        Blow(new Vector2(0.2f, 0));
        Assert.True(snake.SnakePower > 0);
        ExplosionShuriken[] shown = UnityEngine.Object.FindObjectsOfType<ExplosionShuriken>();
        Assert.Single(shown);
        Assert.Equal(1.5f, shown[0].particles[0].startSize); // Explode(1.5) reached by SendMessage
        Assert.Single(UnityEngine.Object.FindObjectsOfType<CraterEffect>());
        // Far enough from the earlier blasts that a second explosion appears.
        Blow(new Vector2(0.5f, 0));
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<ExplosionShuriken>().Length);
        // After 2.1 s the earlier explosions are gone and the same point can show a new one.
        Host.Wait(2.1f);
        Blow(new Vector2(0, 0));
        Assert.Single(UnityEngine.Object.FindObjectsOfType<ExplosionShuriken>()); // 2 s later the same place explodes again
        // With explosions turned off, the blast at (3,0) adds no new effect.
        Managers.dataManager.UserData.EnableExplosion = false;
        Blow(new Vector2(3, 0));
        Assert.Single(UnityEngine.Object.FindObjectsOfType<ExplosionShuriken>());
    }

    [Fact]
    public void Sounds_KeepToTheBudgets_AndAreReleasedWithTheShell()
    {
        LoadQuiet();
        Assert.Equal(4, L.Dictionary_SoundExplosionCountMax[UNIT_TYPE.TOWER]);
        // Five missiles against a budget of 4 tower sounds: only four get a firing sound.
        WMissile[] m = Enumerable.Range(0, 5).Select(i => Shell<WMissile>("TowerMissile", new Vector2(i, 4))).ToArray();
        Assert.Equal(4, m.Count(w => w.sndFXFire.isPlaying));
        Assert.Equal(4, L.Dictionary_SoundExplosionCount[UNIT_TYPE.TOWER]);
        Shell<WMortal>("TowerMortal", new Vector2(0, 4)); // a mortar always plays
        Assert.Equal(5, L.Dictionary_SoundExplosionCount[UNIT_TYPE.TOWER]);
        // RemoveWeapon plays the explosion sound, within the same budget of 4 on the weapon
        // counter.
        foreach (WMissile w in m) w.RemoveWeapon(false);
        Assert.Equal(4, m.Count(w => w.sndFXExplosion.isPlaying));
        Assert.Equal(4, L.Dictionary_SoundExplosionCount[UNIT_TYPE.WEAPON]);
        // Disabling one shell releases one slot in each counter (tower 5 to 4, weapon 4 to 3) and
        // puts the shell back in the pool.
        m[0].DisableWeapon();
        Assert.Equal(4, L.Dictionary_SoundExplosionCount[UNIT_TYPE.TOWER]);
        Assert.Equal(3, L.Dictionary_SoundExplosionCount[UNIT_TYPE.WEAPON]);
        Assert.Contains(m[0], L.WeaponMisslePool);
    }

    [Fact]
    public void GetPointEqual_IsTheShareOfTheCurveLength()
    {
        GameObject go = new GameObject("Path");
        PathLevel path = go.AddComponent<PathLevel>();
        // The first and last points bound the curve, so the samples run from x=1 to x=10, a length
        // of 9.
        path.PointsDataList.Add("0,0;1,0;2,0;3,0;10,0;11,0"); // sections 1, 1 and 7 long
        PathManager pm = go.AddComponent<PathManager>();
        pm.pathLevel = path;
        Assert.Equal(1f, pm.GetPointEqual(0).x, 3);
        // Half of 9 is 4.5 along the curve, past the two 1-long sections and 2.5 into the 7-long
        // one: x = 1 + 4.5 = 5.5.
        Assert.Equal(5.5f, pm.GetPointEqual(0.5f).x, 2);
        Assert.Equal(10f, pm.GetPointEqual(1).x, 3);
        Assert.Equal(0f, pm.GetPointEqual(0.5f).y, 3);
    }

    [Fact]
    public void Vector2ArrayFromString_ReadsInvariantNumbers()
    {
        CultureInfo old = CultureInfo.CurrentCulture;
        // German culture uses a comma as the decimal separator, so parsing with the current
        // culture would misread 1.5 and 4.25.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            // The space after a semicolon and the trailing semicolon are both tolerated; the empty
            // string gives an empty array.
            Vector2[] p = DataManager.Vector2ArrayFromString("1.5,-2; 3,4.25;");
            Assert.Equal(new[] { new Vector2(1.5f, -2), new Vector2(3, 4.25f) }, p);
            Assert.Empty(DataManager.Vector2ArrayFromString(""));
        }
        finally { CultureInfo.CurrentCulture = old; }
    }

    [Fact]
    public void IsGameWork_HoldsOnlyWhileNoFlagIsSet_ShopHideResumesTime()
    {
        Load();
        Started();
        Assert.True(Managers.isGameWork());
        // Each of the four flags alone stops the game, the cached value included, and clearing it
        // resumes the game.
        foreach (Action<bool> set in new Action<bool>[] { v => L.isLoadingGame = v, v => L.isPause = v, v => L.isOptions = v, v => L.isGameOver = v })
        {
            set(true);
            Assert.False(Managers.isGameWork());
            Assert.False(Managers.isGameWork_cached);
            set(false);
            Assert.True(Managers.isGameWork());
        }
        L.isPause = true;
        Time.timeScale = 0;
        // Hiding the shop restores timeScale. Since isGameWork turns true again, the event also
        // cleared isPause.
        new GameObject("ui").AddComponent<UIAnimationEvent>().PanelShopHideEvent();
        Assert.Equal(1, Time.timeScale);
        Assert.True(Managers.isGameWork());
    }

    [Fact]
    public void EnemyGroup_FindsItsUnitData_ClearPathRemovesEveryEnemy()
    {
        Load();
        Started();
        EnemyGroup group = Find("EnemyGroupSea").GetComponent<EnemyGroup>();
        // The sea group's data is found by its UnitName (health 150). An unknown name only logs an
        // error.
        Assert.Equal(150, group.unitEnemyData.Health);
        group.UnitName = "Nobody";
        group.Init();
        Assert.Contains("[Error] Not Found UnitName Nobody", log.ToString());
        L.ClearPathUnitEnemy();
        // Enemies leave the scene and the target lists after one frame.
        Host.Frame();
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<UnitEnemy>());
        Assert.Empty(L.TargetListGround);
        Assert.Empty(L.TargetListSea);
    }
}
