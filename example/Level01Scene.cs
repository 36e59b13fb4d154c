/*
 * Builds the first level from named sections, each adding objects through Obj, which switches them
 * off and records them in a shared list. Build clears that list, runs the sections in a fixed
 * order and only then activates every recorded object in the order it was added, so the Managers
 * object made last wakes after the others. The static engineLevel and canvas are set by the
 * earliest sections and read by later ones, which is why Engines and CameraAndHud come first.
 * Prefabs come from Host.NewPrefab instead and stay out of the list.
 */
using System.Collections.Generic;
using UnityEngine;
using EngineDefine;

// "Level 01": the engines on objects tagged with their class names, DataLevel, the camera with its
// shake, a ground and a sea path with enemies on them, two towers with their shell prefabs, the
// explosion prefabs, the HUD, and Managers last. Objects are made inactive and woken together at the
// end, as a scene file loads; Managers wakes last, when every engine it looks for by tag is there.
// Add a section (strike buttons, HUD widgets) as a method called from Build before ManagersObject().
public static class Level01Scene
{
    /// <summary>
    /// Each object made by Obj, in creation order; children made by Child are left out and wake
    /// with their parent.
    /// </summary>
    static readonly List<GameObject> objects = new List<GameObject>();
    /// <summary>
    /// Set by Engines; CameraAndHud gives it the camera shake and Explosions its three prefabs, so
    /// both must run after Engines.
    /// </summary>
    public static EngineLevel engineLevel;
    public static Transform canvas;

    public static void Build()
    {
        // Without this, a second Build would also try to wake the objects recorded by the first.
        objects.Clear();
        Engines();
        CameraAndHud();
        Explosions();
        Paths();
        Towers();
        StrikeScenePart.Build(canvas);
        // Reads cameraEffectSnake, assigned in CameraAndHud, so it cannot move ahead of that call.
        WidgetsScenePart.Build(canvas, engineLevel.cameraEffectSnake.transform);
        ManagersObject();
        foreach (GameObject go in objects)
            go.SetActive(true);
    }

    // An inactive scene object, woken at the end of Build
    public static GameObject Obj(string name, Vector3 position, string tag = null)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.transform.position = position;
        if (tag != null) go.tag = tag;
        objects.Add(go);
        return go;
    }

    static GameObject Child(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// The object takes the class name as both name and tag: Engine&lt;EngineShop&gt;() makes an
    /// object "EngineShop" tagged "EngineShop".
    /// </summary>
    static T Engine<T>() where T : Component
    {
        return Obj(typeof(T).Name, Vector3.zero, typeof(T).Name).AddComponent<T>();
    }

    static void Engines()
    {
        engineLevel = Engine<EngineLevel>();
        Engine<EngineStrike>();
        Engine<EngineTower>();
        Engine<EngineAudio>();
        Engine<EngineShop>();
        Obj("DataLevel", Vector3.zero, "DataLevel").AddComponent<DataLevel>();
    }

    static void CameraAndHud()
    {
        // The MainCamera tag makes this the camera Camera.main returns, which the player's enemy
        // screen positions depend on.
        GameObject cam = Obj("MainCamera", new Vector3(0, 0, -10), "MainCamera");
        cam.AddComponent<Camera>().orthographic = true;
        engineLevel.cameraEffectSnake = cam.AddComponent<CameraEffectSnake>();
        // The curtain: FadeCamera hangs it under the camera and fades it out as the level opens
        GameObject curtain = Obj("FadeCamera", Vector3.zero);
        // The curtain child is active at once, but stays hidden under its inactive parent until
        // Build wakes FadeCamera.
        Child("Curtain", curtain).AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Transparent"));
        curtain.AddComponent<FadeCamera>();

        canvas = MenuSceneScene.Canvas();
        MenuSceneScene.Label("FramesPerSecond", canvas).gameObject.AddComponent<FramesPerSecond>();
    }

    static ParticleSystem Particle(string name, GameObject parent, float lifeTime)
    {
        ParticleSystem ps = Child(name, parent).AddComponent<ParticleSystem>();
        ps.startLifetime = lifeTime;
        ps.maxParticles = 50;
        return ps;
    }

    static AudioClip Clip(string name, float seconds)
    {
        // Samples run at 44100 per second, mono, with no data written, so Clip("MissleLaunch",
        // 0.4f) holds 17640 samples.
        return AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);
    }

    static void Explosions()
    {
        GameObject explosion = Host.NewPrefab("Explosion");
        ExplosionShuriken shuriken = explosion.AddComponent<ExplosionShuriken>();
        shuriken.particles = new[] { Particle("particles", explosion, 0.8f) };
        engineLevel.ExplosionPrefab = explosion;

        GameObject big = Host.NewPrefab("ExplosionBig");
        SpriteEffect flash = big.AddComponent<SpriteEffect>();
        flash.sprite = Child("sprite", big).AddComponent<SpriteRenderer>();
        flash.LifeTime = 1f;
        big.AddComponent<ExplosionShuriken>().particles = new[] { Particle("particles", big, 1.5f) };
        engineLevel.ExplosionBigPrefab = big;

        GameObject crater = Host.NewPrefab("Crater");
        crater.AddComponent<CraterEffect>().particle = Particle("particle", crater, 5f);
        engineLevel.CraterPrefab = crater;
    }

    // Catmull-Rom points: the first and last only shape the ends
    static PathLevel Path(string name, PATH_TYPE type, string points)
    {
        PathLevel path = Obj(name, Vector3.zero).AddComponent<PathLevel>();
        path.PathType = type;
        // The points are one string of "x,y" pairs split by semicolons, added as a single entry.
        path.PointsDataList.Add(points);
        return path;
    }

    static EnemyGroup Group(string name, string unitName)
    {
        EnemyGroup group = Obj(name, Vector3.zero).AddComponent<EnemyGroup>();
        group.UnitName = unitName;
        return group;
    }

    static int enemyNumber;

    // Enemies of a group wait 3 s one after another at the start of their path
    static void Enemies(PathLevel path, EnemyGroup group, int count)
    {
        for (int i = 0; i < count; i++)
        {
            // enemyNumber runs on across groups: the ground enemies are Enemy1 to Enemy3, the sea
            // ones Enemy4 to Enemy6.
            GameObject go = Obj("Enemy" + (++enemyNumber), Vector3.zero);
            go.AddComponent<SpriteRenderer>();
            PathManager pathManager = go.AddComponent<PathManager>();
            pathManager.pathLevel = path;
            go.AddComponent<UnitEnemyMove>().pathManager = pathManager;
            UnitEnemy enemy = go.AddComponent<UnitEnemy>();
            enemy.enemyGroup = group;
            // Delays grow by 3 s per index, so three enemies start at 0, 3 and 6 s.
            enemy.StartDelay = 3f * i;
        }
    }

    static void Paths()
    {
        // Reset here so a rebuilt level names its enemies from Enemy1 again.
        enemyNumber = 0;
        Enemies(Path("PathGround", PATH_TYPE.GROUND, "-10,-3;-8,-3;-4,-2;0,-3;4,-2;8,-3;10,-3"), Group("EnemyGroupGround", "Tank"), 3);
        Enemies(Path("PathSea", PATH_TYPE.SEA, "-10,3;-8,3;-4,2.5;0,3.5;4,2.5;8,3;10,3"), Group("EnemyGroupSea", "Boat"), 3);
    }

    // A shell prefab: model, shadow, smoke and flame, launch and explosion sounds
    public static T Shell<T>(string name, WEAPON_TYPE type) where T : Weapon
    {
        // A prefab from Host.NewPrefab, not recorded by Obj, so Build never activates it.
        GameObject prefab = Host.NewPrefab(name);
        T w = prefab.AddComponent<T>();
        w.WeaponType = type;
        w.ModelObject = Child("ModelObject", prefab);
        w.spriteWeapon = w.ModelObject.AddComponent<SpriteRenderer>();
        w.ModelObjectShadow = Child("ModelObjectShadow", prefab);
        w.spriteWeaponShadow = w.ModelObjectShadow.AddComponent<SpriteRenderer>();
        w.spriteWeaponShadow.color = new Color(0, 0, 0, 0.5f);
        w.particleSmoke = Particle("particleSmoke", prefab, 0.6f);
        w.particleSmokeRenderer = w.particleSmoke.gameObject.AddComponent<ParticleSystemRenderer>();
        w.particleFlame = Particle("particleFlame", prefab, 0.2f);
        w.particleFlameRenderer = w.particleFlame.gameObject.AddComponent<ParticleSystemRenderer>();
        w.sndFXFire = Child("sndFXFire", prefab).AddComponent<AudioSource>();
        w.sndFXExplosion = Child("sndFXExplosion", prefab).AddComponent<AudioSource>();
        // Both shell sounds play through the shared sound group.
        w.sndFXFire.outputAudioMixerGroup = w.sndFXExplosion.outputAudioMixerGroup = Prefabs.SoundGroup();
        w.soundLaunch = new[] { Clip(name + "Launch", 0.4f) };
        w.soundExplode = new[] { Clip(name + "Explode", 0.8f) };
        return w;
    }

    static Tower MakeTower(string name, Vector3 position, GameObject weaponPrefab)
    {
        Tower tower = Obj(name, position).AddComponent<Tower>();
        tower.WeaponPrefab = weaponPrefab;
        tower.gameObject.AddComponent<SpriteRenderer>();
        return tower;
    }

    static void Towers()
    {
        // The name passed here also prefixes the clip names, giving MissleLaunch and
        // MissleExplode.
        WMissile missile = Shell<WMissile>("Missle", WEAPON_TYPE.MISSLE);
        GameObject trackParticle = Host.NewPrefab("trackParticle");
        trackParticle.AddComponent<ParticleSystem>().startLifetime = 0.5f;
        // The track component sits on the model object, not the shell root, and is handed its own
        // particle prefab.
        missile.ModelObject.AddComponent<track>().trackParticle = trackParticle;
        Tower towerMissile = MakeTower("TowerMissile", new Vector3(-3, 0, 0), missile.gameObject);
        towerMissile.FireRadius = 5f;
        towerMissile.FireReload = 1f;
        towerMissile.Power = 20f;
        towerMissile.WeaponVelosity = 8f;

        WMortal mortal = Shell<WMortal>("Mortal", WEAPON_TYPE.MORTAL);
        Tower towerMortal = MakeTower("TowerMortal", new Vector3(-1, 0, 0), mortal.gameObject);
        towerMortal.FireRadius = 5f;
        towerMortal.FireReload = 2f;
        towerMortal.Power = 30f;
        towerMortal.WeaponVelosity = 5f;
        // Only the mortar tower sets FireRadiusWeapon.
        towerMortal.FireRadiusWeapon = 1.5f;
    }

    static void ManagersObject()
    {
        // Added last, so Build activates it after every engine and DataLevel.
        Obj("Managers", Vector3.zero).AddComponent<Managers>().DataManagerPrefab = Prefabs.DataManager();
    }
}
