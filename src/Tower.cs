/*
 * Each frame, while the game runs and the tower is Working, the tower counts its reload down, then
 * takes the first target within FireRadius. It looks in the ground list, then the sea list, then
 * the air list, and checks air only for a missile prefab. To fire, it reuses a pooled projectile
 * of the prefab's kind from EngineLevel, or creates one. It writes the tower's values into the
 * projectile and calls Main. Start registers the tower in EngineTower.TowerList, and OnDestroy
 * unregisters it.
 */
using UnityEngine;
using System.Collections.Generic;
using EngineDefine;

/// <summary>
/// Башня: по окончании перезарядки стреляет своим снарядом (WMissile или WMortal) в первую годную
/// цель в радиусе. Отработавший снаряд берётся из пула движка, новый создаётся только если пул пуст.
/// </summary>
public class Tower : MonoBehaviour, IUnitBase
{
    public GameObject WeaponPrefab;
    public float FireRadius = 5f;
    public float FireReload = 1f;
    public float ReloadTimeLeft;
    // Значения, которые снаряд читает из Dictionary_CurrentValue
    public float Power = 20f;
    public float WeaponVelosity = 6f;
    public float ArmorDestructionForce = 0.05f;
    public float FireRadiusWeapon = 1.5f;

    public Vector2 VirtualPosition;

    public UNIT_TYPE UnitType { get { return UNIT_TYPE.TOWER; } }
    public UnitEnemy _UnitEnemy { get { return null; } }
    public Tower _Tower { get { return this; } }
    public Weapon _Weapon { get { return null; } }
    public string UniqueName { get; set; }
    public UnitStatus status { get; set; }

    /// <summary>
    /// This is the prefab's component, not a live projectile; it decides which pool to use and
    /// which targets are valid.
    /// </summary>
    Weapon weaponPrefab;

    void Start()
    {
        UniqueName = name;
        VirtualPosition = transform.position;
        weaponPrefab = WeaponPrefab.GetComponent<Weapon>();
        Managers.engineTower.TowerList.Add(this);
        status = UnitStatus.Working;
    }

    void OnDestroy()
    {
        if (Managers.engineTower != null)
            Managers.engineTower.TowerRemoveHandler(this);
    }

    void Update()
    {
        if (!Managers.isGameWork_cached || status != UnitStatus.Working)
            return;
        if (ReloadTimeLeft > 0)
            ReloadTimeLeft -= Time.deltaTime;
        // With no target found, the reload stays at zero or below and the search repeats every
        // frame until something is in range.
        if (ReloadTimeLeft > 0)
            return;

        UnitEnemy target = FindTarget();
        if (target == null)
            return;
        Fire(target);
        // The reload restarts only after a shot; with FireReload 1 at 60 fps, about 60 frames pass
        // between shots.
        ReloadTimeLeft = FireReload;
    }

    // Первая годная цель в радиусе: земля, море, воздух (мортира по воздуху не бьёт)
    UnitEnemy FindTarget()
    {
        EngineLevel engineLevel = Managers.engineLevel;
        UnitEnemy target = FindTarget(engineLevel.TargetListGround);
        if (target == null) target = FindTarget(engineLevel.TargetListSea);
        // Any prefab that is not a WMissile, a mortar among them, never checks the air list.
        if (target == null && weaponPrefab is WMissile) target = FindTarget(engineLevel.TargetListAir);
        return target;
    }

    UnitEnemy FindTarget(List<UnitEnemy> list)
    {
        // List order decides the target, not nearness; distance is measured between
        // VirtualPositions, not transforms.
        for (int i = 0; i < list.Count; i++)
            if (weaponPrefab.isValidTarget(list[i]) && Vector2.Distance(VirtualPosition, list[i].VirtualPosition) <= FireRadius)
                return list[i];
        return null;
    }

    void Fire(UnitEnemy target)
    {
        Weapon weapon = weaponPrefab is WMissile ? (Weapon)TakeFromPool(Managers.engineLevel.WeaponMisslePool) : TakeFromPool(Managers.engineLevel.WeaponMortalPool);
        if (weapon == null)
            weapon = (Instantiate(WeaponPrefab, transform.position, Quaternion.identity) as GameObject).GetComponent<Weapon>();
        // A pooled or new projectile is always renamed to the plain prefab name, which drops the
        // "(Clone)" suffix.
        weapon.gameObject.name = WeaponPrefab.name;

        weapon.TowerOwner = this;
        weapon.VirtualPosition = VirtualPosition;
        weapon.TargetPoint = target.VirtualPosition;
        weapon.Dictionary_CurrentValue["Power"] = Power;
        weapon.Dictionary_CurrentValue["WeaponVelosity"] = WeaponVelosity;
        weapon.Dictionary_CurrentValue["ArmorDestructionForce"] = ArmorDestructionForce;
        weapon.Dictionary_CurrentValue["FireRadiusWeapon"] = FireRadiusWeapon;

        WMissile missile = weapon as WMissile;
        if (missile != null)
        {
            missile.targetEnemy = target;
            missile.Target = target.transform;
            // Урон в полёте: другие не тратят выстрелы на обречённую цель, WMissile снимает его при попадании
            target.theoreticalDamage += Power;
            missile.Main();
        }
        else
            ((WMortal)weapon).Main();
    }

    T TakeFromPool<T>(List<T> pool) where T : Weapon
    {
        // Items are taken from the end, so RemoveAt shifts nothing; destroyed objects compare
        // equal to null and are skipped and dropped.
        while (pool.Count > 0)
        {
            T weapon = pool[pool.Count - 1];
            pool.RemoveAt(pool.Count - 1);
            if (weapon == null)
                continue;
            Debug.Log("Reuse " + weapon.WeaponType + " from pool");
            weapon.gameObject.SetActive(true);
            // The reused projectile is placed at the tower before Fire sets its virtual position
            // and target.
            weapon.transform.position = transform.position;
            return weapon;
        }
        return null;
    }
}
