using UnityEngine;

/// <summary>
/// Ядерное оружие-снаряд ракеты-башни
/// </summary>
public class WMissleNuclear : Weapon
{
  /// <summary>
  /// Скорость оружия
  /// </summary>
  private float WeaponVelosity;

  /// <summary>
  /// Start cuts the range to 35% of MaxTargetDistance, e.g. 20 becomes 7.
  /// </summary>
  void Start()
  {
    //Так как данное оружие - Ядерное, то было принято решение
    //ограничить дальность полета
    MaxTargetDistance *= 0.35f;
    Init();
    WeaponVelosity = Dictionary_CurrentValue["WeaponVelosity"];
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
      // The floor here is 0.7. For example, 90% travelled gives dist 0.6, which becomes 0.7.
      if (localScale < 0.7f) localScale = 0.7f;

      //Домножаем примерную распространенность обекта под нашим влиянием
      float shadowOffset = dist * OffsetShadow;
      // Unclamped dist drives the shadow, so its offset keeps shrinking below the 0.7 scale floor,
      // down to 0.5×OffsetShadow at the target.
      ModelObjectShadow.transform.position = new Vector3(ModelObject.transform.position.x + Managers.engineLevel.shadowVector.x * shadowOffset,
        ModelObject.transform.position.y + Managers.engineLevel.shadowVector.y * shadowOffset,
        ModelObject.transform.position.z);

      ModelObject.transform.localScale = new Vector3(localScale, localScale, 1);
      ModelObjectShadow.transform.localScale = new Vector3(localScale, localScale, 1);
    }

    // Finish becomes Remove first, so RemoveWeapon is called once.
    if (status == UnitStatus.Finish)
    {
      status = UnitStatus.Remove;
      RemoveWeapon(true);
    }
  }

  void FixedUpdate()
  {
    if (Managers.isGameWork_cached && status == UnitStatus.Working)
    {
      //Если не умер юнит
      if (!CheckEnd(1))
      {
        LifeTime += Time.fixedDeltaTime;

        //Расчитываем простаянство
        DistanceCurrentFrame = Time.fixedDeltaTime * WeaponVelosity;

        //Позиционируем оружия и вращаем носом к точке
        Vector3 currentVector = GetOffsetVector();
        // Unlike the other shells, movement and facing come from GetOffsetVector rather than a
        // straight MoveTowards.
        MoveRotateWeaponFoward(currentVector);
      }
      else
      {
        // Without FireRadiusWeapon the missile ends silently.
        if (Dictionary_CurrentValue.ContainsKey("FireRadiusWeapon"))
          AreaDamageEnemies(TargetPoint, Dictionary_CurrentValue["FireRadiusWeapon"], Dictionary_CurrentValue["Power"]);
        status = UnitStatus.Finish;
      }
    }
  }

}
