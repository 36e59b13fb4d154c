/*
 * A ball moves at random around its start point for LightningLifeTime seconds of running time and
 * strikes nearby enemies with lightning beams. When its life runs out it deals area damage at its
 * position. Start launches two coroutines that share its state. LightningFire picks targets,
 * splits LightningPower among them and waits out a reload; WeaponUpdate picks new points and moves
 * VirtualPosition toward them. FixedUpdate counts LifeTime down and sets Finish, which ends both
 * loops. Update then stops the coroutines, sound and beams and removes the weapon.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Оружие Молнии от шарового тока
/// </summary>
public class WLightningFireBall : Weapon
{
  /// <summary>
  /// Количество поражющих молний оружия
  /// </summary>
  public LightningRenderer[] lightningEffects;

  /// <summary>
  /// Скорость оружия
  /// </summary>
  private float WeaponVelosity;

  //Перенесено из енжена, чтобы не выделять память
  private List<UnitEnemy> TargetsList = new List<UnitEnemy>();
  /// <summary>
  /// Index k of DamageTargetsList matches weight k in WeightCoefficientOfDamageList and beam
  /// lightningEffects[k].
  /// </summary>
  private List<UnitEnemy> DamageTargetsList = new List<UnitEnemy>();
  private List<float> WeightCoefficientOfDamageList = new List<float>();
  public AudioSource sndLightningFire;

  void Awake()
  {
    status = UnitStatus.Initializing;
    WeaponTransform = transform;
    // This subscription is paired with the removal in OnDestroy; the handler is empty.
    Messenger<bool>.AddListener("TOWER_BASE_RADIUS", OnTowerBaseRadius);
  }
  void OnDestroy()
  {
    Messenger<bool>.RemoveListener("TOWER_BASE_RADIUS", OnTowerBaseRadius);
  }

  void OnTowerBaseRadius(bool isEnable)
  {
  }

  void Start()
  {
    InitUniqueName = false;
    // After Init, DamageCountTargets is capped at the beam count because target k draws with
    // lightningEffects[k]: 5 requested with 3 beams becomes 3.
    Init();
    //Коректируем значение дпмаджа примениельно к кол-ву оружий которые
    //можем подключить
    if ((int)Dictionary_CurrentValue["DamageCountTargets"] > lightningEffects.Length)
      Dictionary_CurrentValue["DamageCountTargets"] = lightningEffects.Length;

    //устанавливаем радиус поражения для луча
    for (int i = 0; i < lightningEffects.Length; i++)
    {
      lightningEffects[i].FireRadius = Dictionary_CurrentValue["FireRadiusWeapon"];
    }

    //Защита от LifeTime = 0
    LifeTime = Dictionary_CurrentValue["LightningLifeTime"];

    // Here LifeTime counts down in FixedUpdate, and both coroutines run until status is Finish.
    StartCoroutine(LightningFire());
    StartCoroutine(WeaponUpdate());
  }

  IEnumerator LightningFire()
  {
    //используем расстояние чтобы не криить значения в цикле
    float FireRadiusWeapon = Dictionary_CurrentValue["FireRadiusWeapon"];

    // Each cycle rebuilds TargetsList from the air, ground and sea lists, picks targets, fires,
    // and then waits out the reload.
    while (status != UnitStatus.Finish)
    {
      TargetsList.Clear();

      if (Managers.engineLevel.TargetListAir.Count > 0)
        TargetsList.AddRange(Managers.engineLevel.TargetListAir);

      if (Managers.engineLevel.TargetListGround.Count > 0)
        TargetsList.AddRange(Managers.engineLevel.TargetListGround);

      if (Managers.engineLevel.TargetListSea.Count > 0)
        TargetsList.AddRange(Managers.engineLevel.TargetListSea);

      int iCount = TargetsList.Count;
      if (iCount > 0)
      {
        int CountTargets = (int)Dictionary_CurrentValue["DamageCountTargets"];
        DamageTargetsList.Clear();
        WeightCoefficientOfDamageList.Clear();

        UnitEnemy item;
        //Считаем сколько врагов можем подстрелить
        for (int i = 0; i < iCount; i++)
        {
          item = TargetsList[i];
          if (item.status != UnitStatus.Working)
            continue;
          if (item.HealthCurrent <= Mathf.Epsilon)
            continue;
          // An enemy is skipped when its pending theoreticalDamage already covers its health;
          // WMissile lowers that value on impact.
          if (item.HealthCurrent - item.theoreticalDamage < Mathf.Epsilon)
            continue;

          float R = (Vector2.Distance(item.VirtualPosition, VirtualPosition));

          if (R > FireRadiusWeapon)
            continue;

          // The weight falls linearly from 1 at the centre to 0 at the edge: with radius 4, an
          // enemy 1 away weighs 0.75.
          WeightCoefficientOfDamageList.Add((FireRadiusWeapon - R) / FireRadiusWeapon);

          DamageTargetsList.Add(item);
          CountTargets--;

          // Targets are taken in list order (air, then ground, then sea), not by distance, until
          // the cap is reached.
          if (CountTargets == 0)
            break;
        }

        if (status == UnitStatus.Finish || LifeTime == 0)
          break;

        if (DamageTargetsList.Count > 0)
        {
          if (!sndLightningFire.isPlaying)
            sndLightningFire.Play();

          //1. Шкалирование повреждений
          float SumWeightCoefficientOfDamage = 0.0f;
          int kCount = DamageTargetsList.Count;
          for (int k = 0; k < kCount; k++)
          {
            SumWeightCoefficientOfDamage += WeightCoefficientOfDamageList[k];
          }
          for (int k = 0; k < kCount; k++)
          {
            // The weights are normalised to sum to 1, so LightningPower is split rather than
            // multiplied: 0.75 and 0.5 sum to 1.25 and become 0.6 and 0.4.
            WeightCoefficientOfDamageList[k] = WeightCoefficientOfDamageList[k] / SumWeightCoefficientOfDamage;
          }

          //2. Раздаем bolt урон по целям
          for (int k = 0; k < kCount; k++)
          {
            DamageTargetsList[k].WeaponEnemyType = WeaponType;
            DamageTargetsList[k].AddDamage(TowerOwner, Dictionary_CurrentValue["LightningPower"] * WeightCoefficientOfDamageList[k], Dictionary_CurrentValue["ArmorDestructionForce"]);
            lightningEffects[k].SetTarget(transform, DamageTargetsList[k].transform);
          }
        }
        else
        {
          // With no target in range, the sound stops and all beams clear, but the reload still
          // runs.
          StopLightning();
        }

        //3. Ждем перезагрузку
        int targetCount = DamageTargetsList.Count;

        float reloadCount = Dictionary_CurrentValue["LightningFireReload"];
        while (status != UnitStatus.Finish && reloadCount > 0)
        {
          //Опрашиваем не убежала ли цель в мутанты)
          for (int k = 0; k < targetCount; k++)
          {
            // During the reload, beams are cleared for targets that fail isValidTarget; no damage
            // is dealt until the next cycle.
            if (!isValidTarget(DamageTargetsList[k]) || (!TargetsList.Contains(DamageTargetsList[k])))
              lightningEffects[k].ClearTarget();
          }

          // The wait repeats while the game is not running, so each pass subtracts one
          // fixedDeltaTime of running time and pauses do not shorten the reload.
          do { yield return new WaitForFixedUpdate(); } while (!Managers.isGameWork_cached);
          reloadCount -= Time.fixedDeltaTime;
        }
      }

      do { yield return new WaitForFixedUpdate(); } while (!Managers.isGameWork_cached);
    }

    //Частичка эффекта если вдруг ее нет
    StopLightning();
  }

  void FixedUpdate()
  {
    if (status != UnitStatus.Remove && status != UnitStatus.Finish)
    {
      if (Managers.isGameWork_cached)
      {
        LifeTime -= Time.fixedDeltaTime;
        if (LifeTime <= 0.0f)
        {
          AreaDamageEnemies(VirtualPosition, Dictionary_CurrentValue["FireRadiusWeapon"], Dictionary_CurrentValue["Power"]);
          // The tower engine is told about the removal before status becomes Finish, which the
          // coroutines check.
          Managers.engineTower.TowerRemoveHandler(this);
          status = UnitStatus.Finish;
        }
      }
    }
  }

  void Update()
  {
    if (Managers.isGameWork_cached && status == UnitStatus.Working)
    {
      //двигаем юнит
      float dt = Time.deltaTime * WeaponVelosity;
      // WeaponVelosity stays 0 until WeaponUpdate sets it after LightningDelayMoving, so until
      // then the transform does not move.
      WeaponTransform.position = Vector3.MoveTowards(WeaponTransform.position, VirtualPosition, dt);
    }

    if (status == UnitStatus.Finish)
    {
      status = UnitStatus.Remove;
      // Both coroutines, the sound and the beams are stopped before removal so they don't outlive the weapon.
      StopAllCoroutines();
      StopLightning();
      RemoveWeapon(true);
    }
  }

  void StopLightning()
  {
    // StopLightning is used both when a cycle finds no targets and on removal; it clears every
    // beam, not only those in use.
    if (sndLightningFire.isPlaying)
      sndLightningFire.Stop();

    for (int i = 0; i < lightningEffects.Length; i++)
      lightningEffects[i].ClearTarget();
  }

  IEnumerator WeaponUpdate()
  {
    float FireRadiusWeapon = Dictionary_CurrentValue["FireRadiusWeapon"];

    //Даем возможность оружаю появиться
    float timeLeft = Dictionary_CurrentValue["LightningDelayMoving"];
    // The ball waits LightningDelayMoving seconds of running time before it starts to move.
    while (status != UnitStatus.Finish && timeLeft > 0)
    {
      do { yield return new WaitForFixedUpdate(); } while (!Managers.isGameWork_cached);
      timeLeft -= Time.fixedDeltaTime;
    }

    while (status != UnitStatus.Finish)
    {
      if (DataManager.IS_INIT_RANDOM_WEAPON)
        Random.InitState(Mathf.RoundToInt(VirtualPosition.x * 1000) + Mathf.RoundToInt(VirtualPosition.y * 1000));
      // Abs keeps the speed non-negative: a base of 2 with dispersion 3 draws from −1 to 5, and −1
      // becomes 1.
      WeaponVelosity = Mathf.Abs(Dictionary_CurrentValue["WeaponVelosity"] + Random.Range(-Dictionary_CurrentValue["DispersionWeaponVelosity"], Dictionary_CurrentValue["DispersionWeaponVelosity"]));

      TargetPoint = new Vector2(VirtualPosition.x + Random.Range(-Dictionary_CurrentValue["FireRadiusWeapon"], Dictionary_CurrentValue["FireRadiusWeapon"]),
        VirtualPosition.y + Random.Range(-Dictionary_CurrentValue["FireRadiusWeapon"], Dictionary_CurrentValue["FireRadiusWeapon"]));

      // A point farther than 1.5×FireRadiusWeapon from startPoint is replaced by one near
      // startPoint.
      if (Vector2.Distance(TargetPoint, startPoint) > FireRadiusWeapon * 1.5f)
      {
        int rndPos = Random.Range(1, 8);
        float angle = 0;
        // rndPos is 1 to 7, and the loop adds π/4 through i = rndPos, so angle = (rndPos + 1)·π/4:
        // 1 gives π/2 and 7 gives 2π.
        for (int i = 0; i < 8; i++)
        {
          angle += Mathf.PI / 4;
          if (rndPos == i)
            break;
        }
        // x and y use separate random factors; at π/2 the cosine is about 0, so x stays near
        // startPoint.x.
        TargetPoint.x = startPoint.x + Random.Range(-Dictionary_CurrentValue["FireRadiusWeapon"], Dictionary_CurrentValue["FireRadiusWeapon"]) * Mathf.Cos(angle);
        TargetPoint.y = startPoint.y + Random.Range(-Dictionary_CurrentValue["FireRadiusWeapon"], Dictionary_CurrentValue["FireRadiusWeapon"]) * Mathf.Sin(angle);
      }

      //2. Пошли в точку

      while (status != UnitStatus.Finish && Vector2.Distance(TargetPoint, VirtualPosition) >= 1)
      {
        // The ball moves one fixed step at a time until it is within 1 unit of TargetPoint, then
        // picks a new point.
        do { yield return new WaitForFixedUpdate(); } while (!Managers.isGameWork_cached);

        //Расчитываем возможное растояние до юнита
        DistanceCurrentFrame = Time.fixedDeltaTime * WeaponVelosity;

        MoveWeapon();
      }

      do { yield return new WaitForFixedUpdate(); } while (!Managers.isGameWork_cached);
    }

    status = UnitStatus.Finish;

  }
}
