using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using EngineDefine;

/// <summary>
/// Движок уровня: данные юнитов, списки целей, пулы снарядов, взрывы и бюджет звуков.
/// </summary>
public class EngineLevel : MonoBehaviour, IGameManager
{
    public ManagerStatus status { get; private set; }

    public bool isLoadingGame;
    public bool isPause;
    public bool isOptions;
    public bool isGameOver;

    // Живые ракеты и торнадо (Weapon.Init / OnDestroy)
    public int LifeWeaponMissleCount;
    public int LifeWeaponTornadoCount;

    // Сколько звуков пуска (TOWER) и взрыва (WEAPON) звучит сейчас и сколько можно
    public Dictionary<UNIT_TYPE, int> Dictionary_SoundExplosionCount = new Dictionary<UNIT_TYPE, int> { { UNIT_TYPE.TOWER, 0 }, { UNIT_TYPE.WEAPON, 0 } };
    public Dictionary<UNIT_TYPE, int> Dictionary_SoundExplosionCountMax = new Dictionary<UNIT_TYPE, int> { { UNIT_TYPE.TOWER, 4 }, { UNIT_TYPE.WEAPON, 4 } };

    // Недавние взрывы: x, y - точка, z - время
    public List<Vector3> ExplosionDataPool = new List<Vector3>();

    public GameObject ExplosionPrefab;     // ExplosionShuriken: ракета, мортира, торнадо, мина
    public GameObject ExplosionBigPrefab;  // удары: ядерная ракета, EMP, бомбардировщик, молния
    public GameObject CraterPrefab;        // CraterEffect под взрывом
    public float CraterLifeTime = 5f;

    public CameraEffectSnake cameraEffectSnake;

    public List<UnitEnemy> TargetListGround = new List<UnitEnemy>();
    public List<UnitEnemy> TargetListSea = new List<UnitEnemy>();
    public List<UnitEnemy> TargetListAir = new List<UnitEnemy>();

    // Отработавшие снаряды, башня берёт их снова
    public List<WMortal> WeaponMortalPool = new List<WMortal>();
    public List<WMissile> WeaponMisslePool = new List<WMissile>();

    // Направление тени
    public Vector2 shadowVector = new Vector2(0.5f, -0.5f);

    public Dictionary<string, DataManager.UnitEnemyData> Dictionary_UnitEnemyData = new Dictionary<string, DataManager.UnitEnemyData>();

    public const string UNIT_DATA_FILE = "/Data/UnitEnemyData.xml";

    int orderFlame, orderSmoke;

    // Кэш статичен и переживает прошлую сцену: до Startup уровень не работает
    void Awake()
    {
        Managers.isGameWork_cached = false;
    }

    public void Startup()
    {
        status = ManagerStatus.Initializing;
        isLoadingGame = true;
        LoadUnitEnemyData();
        foreach (EnemyGroup group in FindObjectsOfType<EnemyGroup>())
            group.Init();
        isLoadingGame = false;
        status = ManagerStatus.Started;
    }

    // <root><Unit Name="Tank" Health="100" Armor="0.3" Velosity="3" ExplosionPosition="x,y;x,y"/>…</root>
    void LoadUnitEnemyData()
    {
        Dictionary_UnitEnemyData.Clear();
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        doc.Load(Application.dataPath + UNIT_DATA_FILE);
        foreach (XmlNode node in doc.GetElementsByTagName("Unit"))
        {
            DataManager.UnitEnemyData data = new DataManager.UnitEnemyData();
            data.Name = node.Attributes["Name"].Value;
            data.Health = Number(node, "Health");
            data.Armor = Number(node, "Armor");
            data.Velosity = Number(node, "Velosity");
            XmlAttribute explosion = node.Attributes["ExplosionPosition"];
            data.ExplosionPosition = explosion != null ? explosion.Value : "";
            Dictionary_UnitEnemyData[data.Name] = data;
        }
    }

    static float Number(XmlNode node, string name)
    {
        XmlAttribute a = node.Attributes[name];
        return a == null ? 0 : float.Parse(a.Value, CultureInfo.InvariantCulture);
    }

    // Кэш Managers.isGameWork_cached обновляется раз в кадр и раз в шаг физики
    void Update()
    {
        Managers.isGameWork();
    }

    void FixedUpdate()
    {
        Managers.isGameWork();
    }

    public void StartGameTime()
    {
        Time.timeScale = 1;
        isPause = false;
    }

    // Каждый новый снаряд рисуется поверх прежних, пламя поверх дыма
    public int GetOrderSortingLayerParticleFlame()
    {
        orderFlame = orderFlame >= 999 ? 0 : orderFlame + 1;
        return 1000 + orderFlame;
    }

    public int GetOrderSortingLayerParticleSmoke()
    {
        orderSmoke = orderSmoke >= 999 ? 0 : orderSmoke + 1;
        return orderSmoke;
    }

    /// <summary>
    /// isCrater: след на земле вместо самого взрыва.
    /// </summary>
    public GameObject GetExplosionPrefab(WEAPON_TYPE weaponType, bool isCrater)
    {
        if (isCrater)
            return CraterPrefab;
        switch (weaponType)
        {
            case WEAPON_TYPE.MISSLE:
            case WEAPON_TYPE.MORTAL:
            case WEAPON_TYPE.TORNADO:
            case WEAPON_TYPE.BOMBER_MINE:
                return ExplosionPrefab;
            default:
                return ExplosionBigPrefab;
        }
    }

    /// <summary>
    /// Эффект взрыва в точке, если пользователь не отключил взрывы.
    /// </summary>
    public void ExplodeObject(WEAPON_TYPE weaponType, Vector3 position)
    {
        if (!Managers.dataManager.UserData.EnableExplosion)
            return;
        float size = weaponType == WEAPON_TYPE.MORTAL ? 1.5f : 1f;
        GameObject prefab = GetExplosionPrefab(weaponType, false);
        if (prefab != null)
        {
            GameObject explosion = Instantiate(prefab, position, Quaternion.identity) as GameObject;
            explosion.SendMessage("Explode", size, SendMessageOptions.DontRequireReceiver);
        }
        prefab = GetExplosionPrefab(weaponType, true);
        if (prefab != null)
        {
            GameObject crater = Instantiate(prefab, position, Quaternion.identity) as GameObject;
            CraterEffect craterEffect = crater.GetComponent<CraterEffect>();
            if (craterEffect != null)
                craterEffect.Init(CraterLifeTime, size);
        }
    }

    /// <summary>
    /// Убирает всех врагов с путей.
    /// </summary>
    public void ClearPathUnitEnemy()
    {
        foreach (UnitEnemy enemy in FindObjectsOfType<UnitEnemy>())
            enemy.Remove();
    }
}
