/*
 * Flies a bomber to TargetPoint like the plain bomber, but on arrival it calls
 * AreaFreezeDamageEnemies if a fire radius is present. That call gets the radius, power, a
 * velocity coefficient and a duration from the weapon's values. FixedUpdate moves and rotates the
 * weapon through the base helpers until CheckEnd. Update eases the transform after VirtualPosition
 * and VirtualAngle and scales the sprite and shadow. Status steps from Working to Finish to
 * Remove.
 */
using UnityEngine;

/// <summary>
/// Оружие Бомбардировщик с ЭМИ
/// </summary>
public class WBomberEmp : Weapon
{
  /// <summary>
  /// Скорость оружия
  /// </summary>
  private float WeaponVelosity;

  void Start()
  {
    Init();
    // The seed is the target coordinates times 1000, which makes the speed repeatable for each
    // target: (0.3, 2.0) seeds 300 + 2000 = 2300.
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
      // MoveTowards caps each frame's step at speed×deltaTime, so the transform never overshoots
      // VirtualPosition.
      WeaponTransform.position = Vector3.MoveTowards(WeaponTransform.position, VirtualPosition, dt);
      float z = Mathf.LerpAngle(WeaponTransform.eulerAngles.z, VirtualAngle, dt);
      WeaponTransform.eulerAngles = new Vector3(0.0f, 0.0f, z);

      Vector2 currentPoint = (Vector2)WeaponTransform.position;
      float currentDistance = Vector2.Distance(startPoint, currentPoint);
      //Смотри описание переменной beginTargetDistance
      //Первую половину пути увеличиваем спрайтом юнита, вторую уменьшаем
      float dist = (1.5f - currentDistance / beginTargetDistance);

      //Корректируем если выходим за пределы 1.0 и 0.5
      float localScale = dist > 1.0f ? (1.0f) : (dist);
      // dist = 1.5 − travelled/beginTargetDistance, so the scale stays 1.0 until halfway, then
      // drops linearly to the 0.5 floor at the target.
      if (localScale < 0.5f) localScale = 0.5f;

      //Домножаем примерную распространенность обекта под нашим влиянием
      float shadowOffset = dist * OffsetShadow;
      ModelObjectShadow.transform.position = new Vector3(ModelObject.transform.position.x + Managers.engineLevel.shadowVector.x * shadowOffset,
        ModelObject.transform.position.y + Managers.engineLevel.shadowVector.y * shadowOffset,
        ModelObject.transform.position.z);

      ModelObject.transform.localScale = new Vector3(localScale, localScale, 1);
      ModelObjectShadow.transform.localScale = new Vector3(localScale, localScale, 1);
    }

    if (status == UnitStatus.Finish)
    {
      // Remove is set before RemoveWeapon so that the next frame does not repeat the removal.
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
        // The "LifeTime" passed here is read from the weapon's values, not from the LifeTime field
        // that FixedUpdate counts up.
        if (Dictionary_CurrentValue.ContainsKey("FireRadiusWeapon"))
          AreaFreezeDamageEnemies(TargetPoint, Dictionary_CurrentValue["FireRadiusWeapon"], Dictionary_CurrentValue["Power"], Dictionary_CurrentValue["VelosityCoeff"], Dictionary_CurrentValue["LifeTime"]);
        status = UnitStatus.Finish;
      }
    }
  }

}
