/*
 * A pooled homing missile flies at a fixed speed toward TargetPoint, which is refreshed from
 * Target each fixed step, and hits targetEnemy on arrival. Main must be called to run Init and
 * read WeaponVelosity. AddWeaponToPool puts the missile in WeaponMisslePool and deactivates it.
 * FixedUpdate moves VirtualPosition and sets VirtualAngle, and Update eases the transform after
 * them. After Finish and Remove, a delay counts down before DisableWeapon is called.
 */
using UnityEngine;

/// <summary>
/// Оружие-снаряд ракеты-башни
/// </summary>
public class WMissile : Weapon
{
  /// <summary>
  /// трансформ объекта с целью
  /// </summary>
  public UnitEnemy targetEnemy;
  /// <summary>
  /// Скорость оружия
  /// </summary>
  private float WeaponVelosity;


  public WMissile()
  {
  }

  /// <summary>
  /// Инициализация юнита
  /// </summary>
  public void Main()
  {
    Init();
    WeaponVelosity = Dictionary_CurrentValue["WeaponVelosity"];
  }

  /// <summary>
  /// Устанавливает оружие в лист для снарядов
  /// </summary>
  public override void AddWeaponToPool()
  {
    Managers.engineLevel.WeaponMisslePool.Add(this);
    gameObject.SetActive(false);
  }

  void Update()
  {
    if (Managers.isGameWork_cached && status == UnitStatus.Working)
    {
      //двигаем юнит
      float dt = Time.deltaTime * WeaponVelosity;
      WeaponTransform.position = Vector3.MoveTowards(WeaponTransform.position, VirtualPosition, dt);
      float z = Mathf.LerpAngle(WeaponTransform.eulerAngles.z, VirtualAngle, dt);
      WeaponTransform.eulerAngles = new Vector3(0.0f, 0.0f, z);

      // The shadow keeps a fixed offset; unlike the bombers, this missile is not scaled along its
      // path.
      ModelObjectShadow.transform.position = new Vector3(ModelObject.transform.position.x + Managers.engineLevel.shadowVector.x * OffsetShadow,
        ModelObject.transform.position.y + Managers.engineLevel.shadowVector.y * OffsetShadow,
        ModelObject.transform.position.z);
    }

    if (status == UnitStatus.Finish)
    {
      status = UnitStatus.Remove;
      RemoveWeapon(true);
    }

    if (status == UnitStatus.Remove)
    {
      // DisableWeapon runs once, when DisableDelayTimeLeft crosses zero. If the value is already 0
      // or less on removal, it is not called here.
      if (DisableDelayTimeLeft > 0)
      {
        DisableDelayTimeLeft -= Time.deltaTime;
        if (DisableDelayTimeLeft <= 0)
          DisableWeapon();
      }
    }
  }

  void FixedUpdate()
  {
    if (Managers.isGameWork_cached && status == UnitStatus.Working)
    {
      //Если не умер юнит
      if (!CheckEnd() && targetEnemy != null)
      {
        LifeTime += Time.fixedDeltaTime;
        fowardTime -= Time.fixedDeltaTime;

        //Расчитываем простаянство
        DistanceCurrentFrame = Time.fixedDeltaTime * WeaponVelosity;

        //Расчитываем позиция, полученная объектом с учетом вектора его движения
        if (Target != null)
          TargetPoint = Target.position;

        // Without a Target, the missile flies to the TargetPoint already set.
        VirtualPosition = Vector2.MoveTowards(VirtualPosition, TargetPoint, DistanceCurrentFrame);
        Vector2 direction = (TargetPoint - VirtualPosition).normalized;
        // Subtracting 90° turns the sprite's up axis along the travel direction: direction (1,0)
        // gives 0° − 90° = −90°.
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90f;
        VirtualAngle = angle;
      }
      else
      {
        // If targetEnemy is null, the missile finishes without dealing damage.
        if (targetEnemy != null)
        {
          targetEnemy.WeaponEnemyType = WeaponType;
          targetEnemy.AddDamage(TowerOwner, Dictionary_CurrentValue["Power"], Dictionary_CurrentValue["ArmorDestructionForce"]);
          // On impact, the Power counted as pending damage is taken out of theoreticalDamage,
          // floored at 0, so the lightning ball's filter no longer counts it.
          targetEnemy.theoreticalDamage -= Dictionary_CurrentValue["Power"];
          if (targetEnemy.theoreticalDamage < 0)
            targetEnemy.theoreticalDamage = 0;
        }

        status = UnitStatus.Finish;
      }
    }
  }

}
