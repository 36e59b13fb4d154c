using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Базовый смертельный оружейный снаряд-юнит
/// </summary>
public class WMortal : Weapon
{
  /// <summary>
  /// Скорость оружия
  /// </summary>
  private float WeaponVelosity;

  public WMortal()
  {
  }

  /// <summary>
  /// Инициализация юнита
  /// </summary>
  public void Main()
  {
    // Init and the speed are set only when Main is called, since this class has no Start.
    Init();
    WeaponVelosity = Dictionary_CurrentValue["WeaponVelosity"];
  }

  /// <summary>
  /// Устанавливает оружие в лист для снарядов и отключает его
  /// </summary>
  public override void AddWeaponToPool()
  {
    // Spent shells return to WeaponMortalPool and are deactivated for reuse.
    Managers.engineLevel.WeaponMortalPool.Add(this);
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

      Vector2 currentPoint = WeaponTransform.position;
      float currentDistance = Vector2.Distance(startPoint, currentPoint);
      //Смотри описание переменной beginTargetDistance
      //Первую половину пути увеличиваем спрайтом юнита, вторую уменьшаем
      float dist = (1.5f - currentDistance / beginTargetDistance);

      //Корректируем если выходим за пределы 1.0 и 0.7
      float localScale = dist > 1.0f ? (1.0f) : (dist);
      // The 0.7 floor means the shell never shrinks below 70%. For example, 80% of the way gives
      // dist 0.7.
      if (localScale < 0.7f) localScale = 0.7f;

      //Домножаем примерную распространенность обекта под нашим влиянием
      float shadowOffset = dist * OffsetShadow;
      // The shadow offset uses unclamped dist, going from 1.5× to 0.5× OffsetShadow over the
      // flight.
      ModelObjectShadow.transform.position = new Vector3(ModelObject.transform.position.x + Managers.engineLevel.shadowVector.x * shadowOffset,
        ModelObject.transform.position.y + Managers.engineLevel.shadowVector.y * shadowOffset,
        ModelObject.transform.position.z);

      ModelObject.transform.localScale = new Vector3(localScale, localScale, 1);
      ModelObjectShadow.transform.localScale = new Vector3(localScale, localScale, 1);
    }

    if (status == UnitStatus.Finish)
    {
      status = UnitStatus.Remove;
      RemoveWeapon(true);
    }

    if (status == UnitStatus.Remove)
    {
      // Once DisableDelayTimeLeft passes zero, DisableWeapon runs exactly once. If it starts at or
      // below 0, it is never called here.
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
      if (!CheckEnd())
      {
        LifeTime += Time.fixedDeltaTime;

        //Расчитываем простаянство
        DistanceCurrentFrame = Time.fixedDeltaTime * WeaponVelosity;

        //Расчитываем позиция, полученная объектом с учетом вектора его движения
        VirtualPosition = Vector2.MoveTowards(VirtualPosition, TargetPoint, DistanceCurrentFrame);
        Vector2 direction = (TargetPoint - VirtualPosition).normalized;
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90f;
        VirtualAngle = angle;
      }
      else
      {
        // The shell needs FireRadiusWeapon to deal damage. Either way it finishes.
        if (Dictionary_CurrentValue.ContainsKey("FireRadiusWeapon"))
        {
          float damage = Dictionary_CurrentValue["Power"];
          float fireRadius = Dictionary_CurrentValue["FireRadiusWeapon"];

          // Under isHellFire, radius and damage are both tripled, so the area grows ninefold. For
          // example, Power 10 and radius 2 become 30 and 6.
          if (isHellFire)
          {
            fireRadius *= 3.0f;
            damage *= 3.0f;
          }

          AreaDamageEnemies(TargetPoint, fireRadius, damage);
        }
        status = UnitStatus.Finish;
      }
    }
  }

}
