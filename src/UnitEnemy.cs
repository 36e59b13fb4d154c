using UnityEngine;
using System.Collections.Generic;
using EngineDefine;

/// <summary>
/// Враг на пути: здоровье, броня, заморозка, горение. Идёт с UnitEnemyMove, стоит в списке целей
/// своего типа пути, умирает при нулевом здоровье.
/// </summary>
public class UnitEnemy : MonoBehaviour
{
    public UnitStatus status;

    // Группа даёт данные юнита (EnemyGroup.Init) и коэффициенты; без группы - значения инспектора
    public EnemyGroup enemyGroup;
    // Секунды после старта уровня до выхода на путь
    public float StartDelay;

    public float HealthCurrent = 100;
    // Доля урона, которую забирает броня (0..1)
    public float ArmorCurrent;
    // Урон снарядов в полёте к этому врагу
    public float theoreticalDamage;
    public Vector2 VirtualPosition;
    public WEAPON_TYPE WeaponEnemyType;

    public float FrozenTime;
    public float FrozenVelosityCoeff = 1;
    public float BurningLifeTime;
    public float BurningPower;

    // Точки корпуса относительно VirtualPosition
    public Vector2[] ExplosionPosition;

    UnitEnemyMove move;
    List<UnitEnemy> targetList;

    void Awake()
    {
        move = GetComponent<UnitEnemyMove>();
    }

    void Update()
    {
        VirtualPosition = transform.position;
        // Убитый уходит из списков здесь, а не посреди обхода списка оружием
        if (status == UnitStatus.Finish)
        {
            Remove();
            return;
        }
        if (status == UnitStatus.Initializing)
        {
            // Стоит в начале пути, пока уровень не запущен и не вышла задержка
            move.delayFactorCurrent = 0;
            if (!Managers.isGameWork_cached)
                return;
            if (targetList == null)
                Init();
            StartDelay -= Time.deltaTime;
            if (StartDelay <= 0)
            {
                targetList.Add(this);
                status = UnitStatus.Working;
            }
            return;
        }
        if (status != UnitStatus.Working)
            return;
        // Пауза, опции, конец игры: стоит
        if (!Managers.isGameWork_cached)
        {
            move.delayFactorCurrent = 0;
            return;
        }

        if (FrozenTime > 0)
        {
            FrozenTime -= Time.deltaTime;
            if (FrozenTime <= 0)
            {
                FrozenTime = 0;
                FrozenVelosityCoeff = 1;
            }
        }
        move.delayFactorCurrent = FrozenTime > 0 ? FrozenVelosityCoeff : 1;

        if (BurningLifeTime > 0)
        {
            float dt = Mathf.Min(Time.deltaTime, BurningLifeTime);
            BurningLifeTime -= dt;
            Hurt(BurningPower * dt);
        }
    }

    // Данные вида юнита и список целей по типу пути
    void Init()
    {
        if (enemyGroup != null)
        {
            DataManager.UnitEnemyData data = enemyGroup.unitEnemyData;
            HealthCurrent = data.Health * enemyGroup.HealthCoefficient;
            ArmorCurrent = data.Armor * enemyGroup.ArmorCoefficient;
            move.MaxVelosity = data.Velosity;
            ExplosionPosition = DataManager.Vector2ArrayFromString(data.ExplosionPosition);
        }
        switch (move.pathManager.pathLevel.PathType)
        {
            case PATH_TYPE.SEA: targetList = Managers.engineLevel.TargetListSea; break;
            case PATH_TYPE.AIR: targetList = Managers.engineLevel.TargetListAir; break;
            default: targetList = Managers.engineLevel.TargetListGround; break;
        }
    }

    /// <summary>
    /// Броня забирает свою долю урона, сила разрушения брони снижает её.
    /// </summary>
    public void AddDamage(Tower tower, float damage, float armorDestructionForce)
    {
        if (status != UnitStatus.Working)
            return;
        float health = damage * (1 - ArmorCurrent);
        ArmorCurrent = Mathf.Max(0, ArmorCurrent - armorDestructionForce);
        if (Managers.dataManager != null && Managers.dataManager.UserData.DamageLog)
            Debug.Log(name + " <- " + (tower != null ? tower.name : WeaponEnemyType.ToString()) + " " + health.ToString("f1"));
        Hurt(health);
    }

    void Hurt(float health)
    {
        HealthCurrent -= health;
        if (HealthCurrent <= Mathf.Epsilon)
        {
            HealthCurrent = 0;
            status = UnitStatus.Finish;
        }
    }

    /// <summary>
    /// Уходит из списка целей и со сцены.
    /// </summary>
    public void Remove()
    {
        if (targetList != null)
            targetList.Remove(this);
        status = UnitStatus.Remove;
        Destroy(gameObject);
    }
}
