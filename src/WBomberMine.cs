/*
 * Places a mine at TargetPoint that scans the ground and sea targets each fixed step. Once armed,
 * it waits TimerDetonator seconds and then deals area damage at TargetPoint. A target arms it when
 * its VirtualPosition, or that position plus any ExplosionPosition offset, lies within 0.75 for
 * ground targets or 1.0 for sea targets. Air targets are not scanned. DetonatorMine arms it from
 * outside. After the blast, Update moves status from Finish to Remove and calls RemoveWeapon.
 */
using UnityEngine;
using System.Collections.Generic;

public class WBomberMine : Weapon
{
  private UnitEnemy targetEnemyItem;
  private int iCount;
  private bool detonatorStart;

  /// <summary>
  /// Seconds from arming to the blast. It is never reset, so the damage is dealt at most once.
  /// </summary>
  private float TimerDetonator = 0.5f;
  private const float DetonatorRadiusGround = 0.75f;
  private const float DetonatorRadiusSea = 1.0f;

  void Start()
  {
    Init();

    if (ModelObject != null && ModelObjectShadow != null)
    {
      // Model and shadow share one random angle so the shadow matches the sprite; the shadow
      // offset is set only here, using the full OffsetShadow.
      float angle = Random.Range(0.0f, 360.0f);
      ModelObject.transform.eulerAngles = new Vector3(0.0f, 0.0f, angle);
      ModelObjectShadow.transform.eulerAngles = new Vector3(0.0f, 0.0f, angle);
      ModelObjectShadow.transform.position = new Vector3(ModelObject.transform.position.x + engineLevel.shadowVector.x * OffsetShadow,
        ModelObject.transform.position.y + engineLevel.shadowVector.y * OffsetShadow,
        ModelObject.transform.position.z);
    }

  }

  void FixedUpdate()
  {
    // While armed, the scan is skipped. The blast happens in the step where the countdown first
    // crosses zero, and later steps do nothing.
    if (detonatorStart)
    {
      if (TimerDetonator > 0)
      {
        TimerDetonator -= Time.fixedDeltaTime;
        if (TimerDetonator <= 0)
        {
          AreaDamageEnemies(TargetPoint, Dictionary_CurrentValue["FireRadiusWeapon"], Dictionary_CurrentValue["Power"]);
          status = UnitStatus.Finish;
        }
      }
      return;
    }

    if (Managers.isGameWork_cached && status == UnitStatus.Working && !detonatorStart)
    {
      iCount = engineLevel.TargetListGround.Count;
      
      for (int i = 0; i < iCount; i++)
      {
        targetEnemyItem = engineLevel.TargetListGround[i];

        if (targetEnemyItem == null)
          continue;

        //Проверяем, возможно этот враг уже взорался
        if (targetEnemyItem.status == UnitStatus.Remove)
          continue;

        //Проверяем, возможно этот враг не может быть выбрани
        if (!isValidTarget(targetEnemyItem))
          continue;

        bool isDetonation = false;

        // Example: a mine at (0,0) and an enemy at (1,0) are 1.0 apart, beyond 0.75. An
        // ExplosionPosition of (-0.4,0) gives (0.6,0), which is 0.6 away, so the mine detonates.
        if (Vector2.Distance(TargetPoint, targetEnemyItem.VirtualPosition) > DetonatorRadiusGround)
        {
          //Ссли есть точки взрыва у цели
          if (targetEnemyItem.ExplosionPosition != null && targetEnemyItem.ExplosionPosition.Length > 0)
          {
            for (int k = 0; k < targetEnemyItem.ExplosionPosition.Length; k++)
            {
              if (Vector2.Distance(TargetPoint, targetEnemyItem.VirtualPosition + targetEnemyItem.ExplosionPosition[k]) <= DetonatorRadiusGround)
              {
                isDetonation = true;
                break;
              }
            }
          }
        }
        else
        {
          isDetonation = true;
        }

        if (!isDetonation)
          continue;

        // The first matching target arms the mine and ends the ground scan.
        detonatorStart = true;
        break;
      }

      if (status != UnitStatus.Working)
        return;

      iCount = engineLevel.TargetListSea.Count;

      for (int i = 0; i < iCount; i++)
      {
        targetEnemyItem = engineLevel.TargetListSea[i];

        if (targetEnemyItem == null)
          continue;

        //Проверяем, возможно этот враг уже взорался
        if (targetEnemyItem.status == UnitStatus.Remove)
          continue;

        //Проверяем, возможно этот враг не может быть выбрани
        if (!isValidTarget(targetEnemyItem))
          continue;

        bool isDetonation = false;

        // Sea targets use the wider 1.0 radius.
        if (Vector2.Distance(TargetPoint, targetEnemyItem.VirtualPosition) > DetonatorRadiusSea)
        {
          //Ссли есть точки взрыва у цели
          if (targetEnemyItem.ExplosionPosition != null && targetEnemyItem.ExplosionPosition.Length > 0)
          {
            for (int k = 0; k < targetEnemyItem.ExplosionPosition.Length; k++)
            {
              if (Vector2.Distance(TargetPoint, targetEnemyItem.VirtualPosition + targetEnemyItem.ExplosionPosition[k]) <= DetonatorRadiusSea)
              {
                isDetonation = true;
                break;
              }
            }
          }
        }
        else
        {
          isDetonation = true;
        }

        if (!isDetonation)
          continue;

        detonatorStart = true;
        break;
      }

      if (status != UnitStatus.Working)
        return;

    }
  }

  void Update()
  {
    if (status == UnitStatus.Finish)
    {
      // Remove is set before RemoveWeapon so that removal happens once.
      status = UnitStatus.Remove;
      RemoveWeapon(true);
    }
  }

  /// <summary>
  /// Arming an armed mine does not restart TimerDetonator, and a mine already in Remove ignores the
  /// call.
  /// </summary>
  public void DetonatorMine()
  {
    if (status != UnitStatus.Remove)
    {
      detonatorStart = true;
    }
  }
}
