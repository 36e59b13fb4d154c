/*
 * Flies a bomber weapon to TargetPoint and, on arrival, deals area damage there if its values
 * include a fire radius. FixedUpdate runs the flight through the base Weapon helpers until
 * CheckEnd reports the end. Update eases the visible transform toward VirtualPosition and
 * VirtualAngle, and scales the sprite and its shadow by progress. Status goes from Working to
 * Finish to Remove.
 */
using UnityEngine;

/// <summary>
/// Оружие Самолет
/// </summary>
public class WBomber : Weapon
{
  /// <summary>
  /// Скорость оружия
  /// </summary>
  private float WeaponVelosity;

  void Start()
  {
    Init();
    // The seed comes from the target, so the same target always gives the same speed: TargetPoint
    // (1.2, -0.5) seeds 1200 + (-500) = 700.
    if (DataManager.IS_INIT_RANDOM_WEAPON)
      Random.InitState(Mathf.RoundToInt(TargetPoint.x * 1000) + Mathf.RoundToInt(TargetPoint.y * 1000));
    WeaponVelosity = Random.Range(Dictionary_CurrentValue["WeaponVelosityMin"], Dictionary_CurrentValue["WeaponVelosityMax"]);
  }

  void Update()
  {
    if (Managers.isGameWork_cached && status == UnitStatus.Working)
    {
      //двигаем юнит
      float dt = Time.deltaTime * WeaponVelosity;
      WeaponTransform.position = Vector3.MoveTowards(WeaponTransform.position, VirtualPosition, dt);
      // Mathf.LerpAngle clamps its factor to 1, so a large speed×deltaTime snaps straight to
      // VirtualAngle.
      float z = Mathf.LerpAngle(WeaponTransform.eulerAngles.z, VirtualAngle, dt);
      WeaponTransform.eulerAngles = new Vector3(0.0f, 0.0f, z);

      Vector2 currentPoint = (Vector2)WeaponTransform.position;
      float currentDistance = Vector2.Distance(startPoint, currentPoint);
      //Смотри описание переменной beginTargetDistance
      //Первую половину пути увеличиваем спрайтом юнита, вторую уменьшаем
      float dist = (1.5f - currentDistance / beginTargetDistance);

      //Корректируем если выходим за пределы 1.0 и 0.5
      float localScale = dist > 1.0f ? (1.0f) : (dist);
      // dist is 1.5 minus the travelled fraction, so the scale holds at 1.0 for the first half of
      // the path and falls to the 0.5 floor at the target; at three quarters it is 0.75.
      if (localScale < 0.5f)
        localScale = 0.5f;

      //Домножаем примерную распространенность обекта под нашим влиянием
      float shadowOffset = dist * OffsetShadow;
      // The shadow uses the unclamped dist, so its offset runs from 1.5×OffsetShadow at launch
      // down to 0.5× at the target.
      ModelObjectShadow.transform.position = new Vector3(ModelObject.transform.position.x + Managers.engineLevel.shadowVector.x * shadowOffset, ModelObject.transform.position.y + Managers.engineLevel.shadowVector.y * shadowOffset, ModelObject.transform.position.z);

      ModelObject.transform.localScale = new Vector3(localScale, localScale, 1);
      ModelObjectShadow.transform.localScale = new Vector3(localScale, localScale, 1);
    }

    if (status == UnitStatus.Finish)
    {
      // Remove is set first so that RemoveWeapon runs once, since this check runs every frame.
      status = UnitStatus.Remove;
      RemoveWeapon(true);
    }
  }

  void FixedUpdate()
  {
    if (Managers.isGameWork_cached && status == UnitStatus.Working)
    {
      if (!CheckEnd())
      {
        LifeTime += Time.fixedDeltaTime;

        //Расчитываем простаянство
        DistanceCurrentFrame = Time.fixedDeltaTime * WeaponVelosity;

        //Двигаем всех
        MoveWeapon();

        //Вращаем| если нуно
        RotateWeapon();
      }
      else
      {
        if (Dictionary_CurrentValue.ContainsKey("FireRadiusWeapon"))
          AreaDamageEnemies(TargetPoint, Dictionary_CurrentValue["FireRadiusWeapon"], Dictionary_CurrentValue["Power"]);
        status = UnitStatus.Finish;
      }
    }
  }
}
