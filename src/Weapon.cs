/*
 * Drives one projectile from launch to impact. Init resets per-flight state, scales smoke and
 * flame emission by load and user settings, and starts the launch sound under a shared cap.
 * Callers then step it with the Move and Rotate methods, optionally adding the arc from
 * GetOffsetVector, until CheckEnd latches true. RemoveWeapon then spawns or suppresses the
 * explosion, plays the capped explosion sound and schedules destruction or a disable delay.
 * Live-projectile counts, sound counts and the explosion pool live on the shared engineLevel; they
 * are raised here and released in OnDestroy, while the Area methods apply distance-scaled damage,
 * burning or freezing to ground and sea targets.
 */
using UnityEngine;
using System.Collections.Generic;

public class Weapon : MonoBehaviour,IUnitBase
{
    public EngineLevel engineLevel;
    /// <summary>
    /// Set in the inspector and exposed read-only through UnitType.
    /// </summary>
    [SerializeField]
    private  EngineDefine.UNIT_TYPE _UnitType;
    //property UnitType
    public  EngineDefine.UNIT_TYPE UnitType
    {
        get { return _UnitType; }
    }

    public  EngineDefine.WEAPON_TYPE WeaponType;
    /// <summary>
    /// Logical 2D position used by all movement, distance and end checks; WeaponTransform.position
    /// is read only where an effect is spawned.
    /// </summary>
    public  Vector2 VirtualPosition;
    /// <summary>
    /// Degrees about Z, where 0 means facing +Y, because the rotate methods subtract 90 from the
    /// Atan2 angle.
    /// </summary>
    public  float VirtualAngle;
    public  GameObject ModelObject;
    public  GameObject ModelObjectShadow;
    public SpriteRenderer spriteWeapon;
    public SpriteRenderer spriteWeaponShadow;
    public  float OffsetShadow = 0.4f;
    /// <summary>
    /// Step length for each move call, and also the arrival tolerance in CheckEnd.
    /// </summary>
    public float DistanceCurrentFrame;
    public Transform Target;
    /// <summary>
    /// Divides the start-to-target distance to scale the arc amplitude in GetOffsetVector, so it
    /// must be non-zero.
    /// </summary>
    public float MaxTargetDistance = 1f;
	public Transform WeaponTransform;
	/// <summary>
	/// Must be set before Init, which measures beginTargetDistance from VirtualPosition to this
	/// point.
	/// </summary>
	public        Vector2 TargetPoint;
	public ParticleSystem particleFlame;
    public ParticleSystemRenderer particleFlameRenderer;
    public ParticleSystem particleSmoke;
    public ParticleSystemRenderer particleSmokeRenderer;
	public AudioClip[] soundLaunch;
    public AudioClip[] soundExplode;

    public AudioSource sndFXFire;
    public AudioSource sndFXExplosion;
    /// <summary>
    /// Lets mortar and tornado explosions bypass the explosion sound cap; OnDestroy clears it for
    /// tornados.
    /// </summary>
    public bool isHellFire;
    /// <summary>
    /// Record that this instance raised a shared sound counter, so OnDestroy lowers only counters
    /// it actually raised.
    /// </summary>
    bool isPlayFireWeapon;
    bool isPlayExplosionWeapon;
    public int numberMissle;
 
    public float beginTargetDistance;
    public float LifeTime;
    public Vector2 startPoint;
    /// <summary>
    /// Direction that GetOffsetVector scales to bend the path sideways; a zero vector leaves the
    /// path straight.
    /// </summary>
    public Vector3 offsetMissleVector;
    /// <summary>
    /// Latches arrival: once true, CheckEnd keeps returning true until Init clears it.
    /// </summary>
    bool isEnd;
    public float fowardTime;

     public bool isNatureFadeEffect;

    /// <summary>
    /// Passed to every damage call; Init loads it from Dictionary_CurrentValue and leaves the
    /// earlier value when the key is absent.
    /// </summary>
    private         float        ArmorDestructionForce;

  
    public bool InitUniqueName = true;

    /// <summary>
    /// Authored particle values cached on the first Init so later Inits scale from them rather than
    /// from already scaled settings; zero means not cached yet.
    /// </summary>
    float Smoke_startLifetime;
    float Smoke_maxParticles;
    float Smoke_emissionRate;

    float Flame_startLifetime;
    float Flame_maxParticles;
    float Flame_emissionRate;

    public Tower TowerOwner;

    /// <summary>
    /// Of the three unit accessors only _Weapon returns a non-null value, marking this unit as a
    /// weapon.
    /// </summary>
    public UnitEnemy _UnitEnemy
    { 
        get { return null; } 
    }
 
    public Tower _Tower
    { 
        get { return null; } 
    }

    public Weapon _Weapon
    { 
        get { return this; } 
    }


    public  string UniqueName
    {
        get;
        set;
    }

    public UnitStatus status
    {
        get;
        set;
    }

    /// <summary>
    /// Named numeric parameters; the keys read here are ArmorDestructionForce and FireRadiusWeapon,
    /// each read guarded by ContainsKey.
    /// </summary>
    public Dictionary<string, float> Dictionary_CurrentValue = new Dictionary<string, float>();

    /// <summary>
    /// Prepares the weapon for a flight and may be called again on the same object, so every
    /// per-flight flag and timer is reset first; TargetPoint, VirtualPosition and
    /// Dictionary_CurrentValue must already be filled.
    /// </summary>
    public void Init()
	{
		WeaponTransform = transform;

        engineLevel = Managers.engineLevel;

        status = UnitStatus.Initializing;
        isEnd = false;
        LifeTime = 0;
        isPlayExplosionWeapon = false;
        isPlayFireWeapon = false;
        DisableDelayTimeLeft=0;


        // Appends the global weapon counter to the object name, e.g. "Missle" with counter 7
        // becomes "Missle7"; a repeated Init with this flag set appends again to the already
        // suffixed name.
        if (InitUniqueName)
        {
            DataManager.NumberOfWeapon++;
            UniqueName = gameObject.name + DataManager.NumberOfWeapon.ToString();
            gameObject.name = UniqueName;
        }

        // Coefficient scaling particle lifetime, count and rate: 1 normally, 0.5 when more than
        // 200 missiles or tornados are alive or FPS is below 20, and 0 when smoke is disabled. An
        // authored maxParticles of 100 thus becomes 100, 50 or 0.
        float emissionSizeCoeff = 1;
        switch (WeaponType)
        {
            case EngineDefine.WEAPON_TYPE.MISSLE:
                // Each increment here is matched by a decrement in OnDestroy.
                engineLevel.LifeWeaponMissleCount++;

                if (engineLevel.LifeWeaponMissleCount > 200 || Managers.dataManager.FPS < 20)
                    emissionSizeCoeff = 0.5f;
                break;
            case EngineDefine.WEAPON_TYPE.TORNADO:
                engineLevel.LifeWeaponTornadoCount++;

                if (engineLevel.LifeWeaponTornadoCount > 200 || Managers.dataManager.FPS < 20)
                    emissionSizeCoeff = 0.5f;
                break;
        }

        if (!Managers.dataManager.UserData.EnableSmoke)
            emissionSizeCoeff = 0;

        if (ModelObject != null)
        if(!ModelObject.activeSelf)
            ModelObject.SetActive(true);
        if (ModelObjectShadow != null)
            if (!ModelObjectShadow.activeSelf)
                ModelObjectShadow.SetActive(true);

        // Sorting orders come from engineLevel so flame and smoke layer consistently with other
        // units.
        if (particleFlameRenderer!=null) particleFlameRenderer.sortingOrder = engineLevel.GetOrderSortingLayerParticleFlame();
        if (particleSmokeRenderer != null) particleSmokeRenderer.sortingOrder = engineLevel.GetOrderSortingLayerParticleSmoke();

        if (particleSmoke != null)
        {
            if (Smoke_startLifetime==0) Smoke_startLifetime = particleSmoke.startLifetime;
            if (Smoke_maxParticles==0) Smoke_maxParticles = particleSmoke.maxParticles;
            if (Smoke_emissionRate==0) Smoke_emissionRate = particleSmoke.emission.rate.constantMax;

            // The emission rate is a struct copied out of the module, changed and assigned back,
            // because editing the copy alone would not reach the particle system.
            particleSmoke.startLifetime = Smoke_startLifetime * emissionSizeCoeff;
            particleSmoke.maxParticles = (int)(Smoke_maxParticles * emissionSizeCoeff);
            var emission = particleSmoke.emission;
            ParticleSystem.MinMaxCurve emRate = emission.rate;
            emRate.constantMax = Smoke_emissionRate * emissionSizeCoeff;
            emission.rate = emRate;

            // The isPlaying check keeps a still-running system from restarting when Init is
            // repeated.
            if(!particleSmoke.isPlaying)
			    particleSmoke.Play();
        }

        if (particleFlame != null)
        {

            if (Flame_startLifetime==0) Flame_startLifetime = particleFlame.startLifetime;
            if (Flame_maxParticles==0) Flame_maxParticles = particleFlame.maxParticles;
            if (Flame_emissionRate==0) Flame_emissionRate = particleFlame.emission.rate.constantMax;

            particleFlame.startLifetime = Flame_startLifetime * emissionSizeCoeff;
            particleFlame.maxParticles = (int)(Flame_maxParticles * emissionSizeCoeff);
            var emission = particleFlame.emission;
            ParticleSystem.MinMaxCurve emRate = emission.rate;
            emRate.constantMax = Flame_emissionRate * emissionSizeCoeff;
            emission.rate = emRate;
            if (!particleFlame.isPlaying)
       			particleFlame.Play();
        }

        // The flight starts here, so the arc in GetOffsetVector is measured from this point.
        startPoint = VirtualPosition;
		beginTargetDistance = Vector2.Distance(startPoint,TargetPoint);
        if (ModelObjectShadow != null)
            ModelObjectShadow.transform.localPosition = Vector3.zero;

        // Picks a random launch clip; it plays only while the tower sound count is below its
        // maximum, except that mortars and tornados always play.
        if (soundLaunch.Length >= 1)
		{
            sndFXFire.clip = soundLaunch[Random.Range(0, soundLaunch.Length)];

			if((engineLevel.Dictionary_SoundExplosionCount[EngineDefine.UNIT_TYPE.TOWER]<
			    engineLevel.Dictionary_SoundExplosionCountMax[EngineDefine.UNIT_TYPE.TOWER]) ||
                 (WeaponType == EngineDefine.WEAPON_TYPE.MORTAL) ||
                 (WeaponType == EngineDefine.WEAPON_TYPE.TORNADO))
			{
			    // Raised together with isPlayFireWeapon so OnDestroy can release this slot.
			    engineLevel.Dictionary_SoundExplosionCount[EngineDefine.UNIT_TYPE.TOWER]++;
                sndFXFire.Play();
                isPlayFireWeapon = true;
            }
        }

        if (soundExplode.Length >= 1)
        {
            sndFXExplosion.clip = soundExplode[Random.Range(0, soundExplode.Length)];
        }
        if (Dictionary_CurrentValue.ContainsKey("ArmorDestructionForce"))
        {
            ArmorDestructionForce = Dictionary_CurrentValue["ArmorDestructionForce"];
        }

        // Working is the only state in which isAddTarget accepts targets.
        status = UnitStatus.Working;
    }

	/// <summary>
	/// Builds a sideways offset that traces one sine wave over the flight. x is the remaining
	/// fraction of the path less one unit; amplitude grows with the launch distance. For start
	/// (0,0), target (10,0), position (5,0) and MaxTargetDistance 1: x = 4/10 = 0.4, amplitude =
	/// 10, y = -sin(0.8π)·0.4·7·10 ≈ -16.46, so the result is about -16.46·offsetMissleVector. The
	/// offset is zero where x is 0 or 0.5.
	/// </summary>
	public Vector2 GetOffsetVector()
	{
		float x = ((TargetPoint-VirtualPosition).magnitude-1)/(TargetPoint-startPoint).magnitude;
                                         float amplitude =(beginTargetDistance/MaxTargetDistance);
        float y = -Mathf.Sin(2.0F * Mathf.PI * x) * x * 7f * amplitude;

        Vector2 vOffsetVect = y*offsetMissleVector;

        return vOffsetVect;
    }

    /// <summary>
    /// Steps at most DistanceCurrentFrame toward the target shifted by the arc offset, never
    /// overshooting that point.
    /// </summary>
    public void MoveWeapon(Vector2 vOffsetVect)
    {
        VirtualPosition = Vector2.MoveTowards(VirtualPosition, TargetPoint + vOffsetVect, DistanceCurrentFrame);
    }

    public void MoveWeapon()
    {
        VirtualPosition = Vector2.MoveTowards(VirtualPosition, TargetPoint, DistanceCurrentFrame);
    }

    /// <summary>
    /// Turns toward the offset target. Direction (1,0) gives Atan2 0° and VirtualAngle -90;
    /// direction (0,1) gives 90° and VirtualAngle 0, matching a model that faces +Y at angle 0.
    /// </summary>
    public void RotateWeapon(Vector2 vOffsetVect)
    {
        Vector2 vDirectionVect = (TargetPoint + vOffsetVect - VirtualPosition).normalized;
        float zAngle = Mathf.Atan2(vDirectionVect.y, vDirectionVect.x) * Mathf.Rad2Deg - 90;
        VirtualAngle = zAngle;
    }

    public void RotateWeapon()
    {
        Vector2 vDirectionVect = (TargetPoint - VirtualPosition).normalized;
        float zAngle = Mathf.Atan2(vDirectionVect.y, vDirectionVect.x) * Mathf.Rad2Deg - 90;
        VirtualAngle = zAngle;
    }

    /// <summary>
    /// Homing motion: first moves DistanceCurrentFrame along the current heading, then turns only
    /// part of the way toward the target, so the path curves instead of snapping.
    /// </summary>
    public void MoveRotateWeaponFoward(Vector2 vOffsetVect)
    {
        Vector2 vDirectionVect = (TargetPoint + vOffsetVect - VirtualPosition).normalized;

        float zAngle = Mathf.Atan2(vDirectionVect.y, vDirectionVect.x) * Mathf.Rad2Deg - 90;

        Quaternion directionAngle = new Quaternion();
        directionAngle.eulerAngles = new Vector3(0, 0, zAngle);

        Quaternion CurAngle = new Quaternion();
        CurAngle.eulerAngles = new Vector3(0, 0, VirtualAngle);

        Vector3 dVectForward = (Vector3)VirtualPosition + CurAngle * Vector3.up * DistanceCurrentFrame;
        VirtualPosition = dVectForward;

        // Turns 3·fixedDeltaTime of the remaining angle per call, e.g. 6% when fixedDeltaTime is
        // 0.02; eulerAngles.z returns the result in 0 to 360 degrees.
        directionAngle = Quaternion.Slerp(CurAngle, directionAngle, 3.0f * Time.fixedDeltaTime);

        VirtualAngle = directionAngle.eulerAngles.z;
	}

    private void setEnd()
    {
        isEnd = true;
    }

    /// <summary>
    /// Arrival counts once the target is within one step, plus 0.0001 to absorb float error, so the
    /// next MoveTowards would land on it anyway.
    /// </summary>
    public bool CheckEnd()
    {
        if(!isEnd && Vector2.Distance(VirtualPosition, TargetPoint)<= DistanceCurrentFrame + 0.0001f)
        {
            isEnd = true;
        }
        return isEnd;
    }

    /// <summary>
    /// Same latch with an extra accuracy margin, for weapons that should count as arrived earlier.
    /// </summary>
    public bool CheckEnd(float accuracy)
    {
        if (!isEnd && Vector2.Distance(VirtualPosition, TargetPoint) <= DistanceCurrentFrame + accuracy + 0.0001f)
        {
            isEnd = true;
        }
        return isEnd;
    }

    /// <summary>
    /// Holds the exact pool entry this weapon added, so OnDestroy can remove that entry.
    /// </summary>
    Vector3 ExplosionDataVector = Vector3.zero;

	/// <summary>
	/// Ends the flight: may spawn an explosion, stops particles, starts the explosion sound, hides
	/// the models and, when isDestroy is true, destroys the object or stores a disable delay long
	/// enough for trailing particles and sounds to finish.
	/// </summary>
	public void RemoveWeapon(bool isDestroy)
	{
        bool isExplosion = true;

        float engineTime = Time.time;
        // Explosion visuals are deduplicated except for bomber mines, which always explode.
        if (WeaponType != EngineDefine.WEAPON_TYPE.BOMBER_MINE)
        {
            for (int i = 0; i < engineLevel.ExplosionDataPool.Count; i++)
            {
                Vector3 p = engineLevel.ExplosionDataPool[i];
                // Pool entries hold x and y with the spawn time in z; the Vector2 conversion drops
                // z, so the distance is planar. An explosion within 0.3 units and 2 seconds
                // suppresses this one.
                if ((engineTime - p.z) < 2 && Vector2.Distance(engineLevel.ExplosionDataPool[i], VirtualPosition) < 0.3f)
                {
                    isExplosion = false;
                    break;
                }
            }
        }

        if (isExplosion)
        {
            ExplosionDataVector = new Vector3(VirtualPosition.x, VirtualPosition.y, engineTime);
            engineLevel.ExplosionDataPool.Add(ExplosionDataVector);

            // Listed types spawn their own prefab, destroyed after that type's maximum explosion
            // time; all others go through engineLevel.ExplodeObject.
            switch (WeaponType)
            {
                case EngineDefine.WEAPON_TYPE.LIGHTNING_FIREBALL:
                case EngineDefine.WEAPON_TYPE.NUCLEAR:
                case EngineDefine.WEAPON_TYPE.EMP:
                case EngineDefine.WEAPON_TYPE.BLACKHOLE:
                case EngineDefine.WEAPON_TYPE.BOMBER:
                    GameObject explosionEffectPrefab = engineLevel.GetExplosionPrefab(WeaponType, false);
                    if (explosionEffectPrefab != null)
                    {
                        GameObject explosionItem = Instantiate(explosionEffectPrefab, WeaponTransform.position, Quaternion.identity) as GameObject;
                        Destroy(explosionItem, EngineDefine.Define.GetMaxTimeExplosion(WeaponType));
                    }
                    break;

                default:
                    engineLevel.ExplodeObject(WeaponType, WeaponTransform.position);
                    break;

            }
        }

        // Runs on every removal, even when the explosion visual was suppressed.
        if (engineLevel.cameraEffectSnake != null)
        {
            engineLevel.cameraEffectSnake.AddExplosionForSnake();
        }

        // Becomes the longest of flame and smoke lifetimes and the launch and explosion clip
        // lengths, e.g. lifetimes 1.5 and 2 with a 3 s clip give 3 s.
        float SoundExplosionFireDestroyTime = 0;
        if (particleFlame != null)
        {
            if (SoundExplosionFireDestroyTime < particleFlame.startLifetime)
                SoundExplosionFireDestroyTime = particleFlame.startLifetime;
            particleFlame.Stop();
        }
        if (particleSmoke != null)
        {
            if (SoundExplosionFireDestroyTime < particleSmoke.startLifetime)
                SoundExplosionFireDestroyTime = particleSmoke.startLifetime;
            particleSmoke.Stop();
        }

        if (sndFXFire.clip != null)
        {
            if (SoundExplosionFireDestroyTime < sndFXFire.clip.length)
                SoundExplosionFireDestroyTime = sndFXFire.clip.length;
        }

        if (sndFXExplosion != null)
        {
            if (sndFXExplosion.clip != null)
            {
                // The explosion sound plays under the weapon sound cap, without limit when there
                // is no owning tower, and for hellfire mortars and tornados regardless of the cap.
                if (
                    (engineLevel.Dictionary_SoundExplosionCount[EngineDefine.UNIT_TYPE.WEAPON] <
                    engineLevel.Dictionary_SoundExplosionCountMax[EngineDefine.UNIT_TYPE.WEAPON]) ||
                    TowerOwner==null ||
                    (isHellFire &&
                    ((WeaponType == EngineDefine.WEAPON_TYPE.MORTAL) ||
                    (WeaponType == EngineDefine.WEAPON_TYPE.TORNADO))))
                {
                    
                    if (SoundExplosionFireDestroyTime < sndFXExplosion.clip.length)
                        SoundExplosionFireDestroyTime = sndFXExplosion.clip.length;

                    sndFXExplosion.Play();

                    isPlayExplosionWeapon = true;
                    engineLevel.Dictionary_SoundExplosionCount[EngineDefine.UNIT_TYPE.WEAPON]++;
                }
            }
        }

        // Models are hidden at once while particles and sounds keep running until destruction.
        if (ModelObject != null)
            ModelObject.SetActive(false);
        if (ModelObjectShadow != null)
            ModelObjectShadow.SetActive(false);

        // Mortars, missiles and tornados are not destroyed here; their delay goes to
        // DisableDelayTimeLeft. All other types are destroyed after the computed time.
        if (isDestroy)
        {
            switch (WeaponType)
            {
                case EngineDefine.WEAPON_TYPE.MORTAL:
                case EngineDefine.WEAPON_TYPE.MISSLE:
                case EngineDefine.WEAPON_TYPE.TORNADO:
                    DisableDelayTimeLeft = SoundExplosionFireDestroyTime;
                    break;
                default:
                    Destroy(gameObject, SoundExplosionFireDestroyTime);
                    break;
            }
        }
	}

    public virtual void AddWeaponToPool()
    {

    }

    /// <summary>
    /// Releases the shared state Init and RemoveWeapon claimed: live counts, sound slots and the
    /// explosion pool entry. Tornados also drop hellfire and reset the sprite color.
    /// </summary>
    void OnDestroy()
    {
        switch (WeaponType)
        {
            case EngineDefine.WEAPON_TYPE.MISSLE:
                engineLevel.LifeWeaponMissleCount--;
                break;
            case EngineDefine.WEAPON_TYPE.TORNADO:
                engineLevel.LifeWeaponTornadoCount--;

                isHellFire = false;
                spriteWeapon.color = Color.white;
                break;
        }
        

        if (isPlayFireWeapon)
            engineLevel.Dictionary_SoundExplosionCount[EngineDefine.UNIT_TYPE.TOWER]--;
        if (isPlayExplosionWeapon)
            engineLevel.Dictionary_SoundExplosionCount[EngineDefine.UNIT_TYPE.WEAPON]--;

        engineLevel.ExplosionDataPool.Remove(ExplosionDataVector);
    }

    /// <summary>
    /// Releases shared counters through OnDestroy without destroying the object, then calls
    /// AddWeaponToPool, which is empty in this class.
    /// </summary>
    public void DisableWeapon()
    {
        OnDestroy();
        AddWeaponToPool();
    }

    /// <summary>
    /// Damages every valid ground and sea enemy within radius, with linear falloff from the centre.
    /// </summary>
    public void AreaDamageEnemies(Vector2 location, float radius, float damage)
    {
        SendMessageDetonatorMine(location); // взрыв подрывает мины рядом
        UnitEnemy targetEnemyItem;
        // The count is read once before each loop, so the loop covers the list as it stood at that
        // point.
        int TargetListGroundCount = engineLevel.TargetListGround.Count;
        for (int i = 0; i < TargetListGroundCount;i++)
        {
            targetEnemyItem = engineLevel.TargetListGround[i];

            if (targetEnemyItem == null) continue;
            if (targetEnemyItem.status != UnitStatus.Working) continue;
            if (targetEnemyItem.HealthCurrent <= Mathf.Epsilon) continue;
            // Skips enemies whose pending theoretical damage already covers their remaining
            // health.
            if ((targetEnemyItem.HealthCurrent - targetEnemyItem.theoreticalDamage) < Mathf.Epsilon) continue;

            float distanceToTarget = Vector2.Distance(location, targetEnemyItem.VirtualPosition);
            if (distanceToTarget > radius) continue;

            AddDamage(targetEnemyItem, distanceToTarget, radius, damage);
        }

        TargetListGroundCount = engineLevel.TargetListSea.Count;
        for (int i = 0; i < TargetListGroundCount; i++)
        {
            targetEnemyItem = engineLevel.TargetListSea[i];

            if (targetEnemyItem == null) continue;
            if (targetEnemyItem.status != UnitStatus.Working) continue;
            if (targetEnemyItem.HealthCurrent <= Mathf.Epsilon) continue;
            if ((targetEnemyItem.HealthCurrent - targetEnemyItem.theoreticalDamage) < Mathf.Epsilon) continue;

            float distanceToTarget = Vector2.Distance(location, targetEnemyItem.VirtualPosition);
            if (distanceToTarget > radius) continue;

            AddDamage(targetEnemyItem, distanceToTarget, radius, damage);
        }
    }

    /// <summary>
    /// Falloff is 1 - distance/radius, e.g. radius 2 and distance 0.5 give 0.75, so damage 100
    /// deals 75; at the edge it deals 0.
    /// </summary>
    void AddDamage(UnitEnemy targetEnemyItem, float distanceToTarget, float radius, float damage)
    {
        float damageCoeff = Mathf.Abs(1 - distanceToTarget / radius);
        targetEnemyItem.WeaponEnemyType = WeaponType;
        targetEnemyItem.AddDamage(TowerOwner, damage * damageCoeff, ArmorDestructionForce);
    }



    public void AreaFlameDamageEnemies(Vector2 location, float radius, float damage,float burningPower, float BurningLifeTime)
    {
        UnitEnemy targetEnemyItem;
        int TargetListGroundCount = engineLevel.TargetListGround.Count;
        for (int i = 0; i < TargetListGroundCount; i++)
        {
            targetEnemyItem = engineLevel.TargetListGround[i];

            if (targetEnemyItem == null) continue;
            if (targetEnemyItem.status != UnitStatus.Working) continue;
            if (targetEnemyItem.HealthCurrent <= Mathf.Epsilon) continue;
            if ((targetEnemyItem.HealthCurrent - targetEnemyItem.theoreticalDamage) < Mathf.Epsilon) continue;

            float distanceToTarget = Vector2.Distance(location, targetEnemyItem.VirtualPosition);
            if (distanceToTarget > radius) continue;

            AddFlameDamage(targetEnemyItem, distanceToTarget, radius, damage, burningPower, BurningLifeTime);
        }


        TargetListGroundCount = engineLevel.TargetListSea.Count;
        for (int i = 0; i < TargetListGroundCount; i++)
        {
            targetEnemyItem = engineLevel.TargetListSea[i];

            if (targetEnemyItem == null) continue;
            if (targetEnemyItem.status != UnitStatus.Working) continue;
            if (targetEnemyItem.HealthCurrent <= Mathf.Epsilon) continue;
            if ((targetEnemyItem.HealthCurrent - targetEnemyItem.theoreticalDamage) < Mathf.Epsilon) continue;

            float distanceToTarget = Vector2.Distance(location, targetEnemyItem.VirtualPosition);
            if (distanceToTarget > radius) continue;

            AddFlameDamage(targetEnemyItem, distanceToTarget, radius, damage, burningPower, BurningLifeTime);
        }
    }

    /// <summary>
    /// Burning replaces any frozen state, which is cleared to time 0 and coefficient 1. Burning
    /// power and lifetime are set unscaled and overwrite earlier values rather than adding to them.
    /// </summary>
    public void AddFlameDamage(UnitEnemy targetEnemyItem, float distanceToTarget, float radius, float damage, float burningPower, float BurningLifeTime)
    {
        float damageCoeff = Mathf.Abs(1 - distanceToTarget / radius);
        targetEnemyItem.AddDamage(TowerOwner, damage * damageCoeff, ArmorDestructionForce);
        if (targetEnemyItem.FrozenTime > 0)
        {
            targetEnemyItem.FrozenTime = 0;
            targetEnemyItem.FrozenVelosityCoeff = 1;
        }
        
        targetEnemyItem.BurningLifeTime = BurningLifeTime;
        targetEnemyItem.BurningPower = burningPower;
        targetEnemyItem.WeaponEnemyType = WeaponType;
    }


    /// <summary>
    /// Same target filter and falloff as AreaDamageEnemies, but also slows the enemies it hits.
    /// </summary>
    public void AreaFreezeDamageEnemies(Vector2 location, float radius, float damage, float frozenVelosity, float frozenTime)
    {
        UnitEnemy targetEnemyItem;
        int TargetListGroundCount = engineLevel.TargetListGround.Count;
        for (int i = 0; i < TargetListGroundCount; i++)
        {
            targetEnemyItem = engineLevel.TargetListGround[i];

            if (targetEnemyItem == null) continue;
            if (targetEnemyItem.status != UnitStatus.Working) continue;
            if (targetEnemyItem.HealthCurrent <= Mathf.Epsilon) continue;
            if ((targetEnemyItem.HealthCurrent - targetEnemyItem.theoreticalDamage) < Mathf.Epsilon) continue;

            float distanceToTarget = Vector2.Distance(location, targetEnemyItem.VirtualPosition);
            if (distanceToTarget > radius) continue;

            AddFreezeDamage(targetEnemyItem, distanceToTarget, radius, damage, frozenVelosity, frozenTime);
        }

        TargetListGroundCount = engineLevel.TargetListSea.Count;
        for (int i = 0; i < TargetListGroundCount; i++)
        {
            targetEnemyItem = engineLevel.TargetListSea[i];

            if (targetEnemyItem == null) continue;
            if (targetEnemyItem.status != UnitStatus.Working) continue;
            if (targetEnemyItem.HealthCurrent <= Mathf.Epsilon) continue;
            if ((targetEnemyItem.HealthCurrent - targetEnemyItem.theoreticalDamage) < Mathf.Epsilon) continue;

            float distanceToTarget = Vector2.Distance(location, targetEnemyItem.VirtualPosition);
            if (distanceToTarget > radius) continue;

            AddFreezeDamage(targetEnemyItem, distanceToTarget, radius, damage, frozenVelosity, frozenTime);
        }
    }

    /// <summary>
    /// Freeze time and slow coefficient scale with falloff, e.g. frozenTime 4 at coefficient 0.75
    /// gives 3 seconds.
    /// </summary>
    void AddFreezeDamage(UnitEnemy targetEnemyItem, float distanceToTarget, float radius, float damage,float frozenVelosity, float frozenTime)
    {
        float damageCoeff = Mathf.Abs(1 - distanceToTarget / radius);
        targetEnemyItem.AddDamage(TowerOwner, damage * damageCoeff, ArmorDestructionForce);
        targetEnemyItem.FrozenTime = frozenTime*damageCoeff;
        targetEnemyItem.FrozenVelosityCoeff = frozenVelosity * damageCoeff;
        targetEnemyItem.WeaponEnemyType = WeaponType;
    }

    /// <summary>
    /// Triggers mines only when FireRadiusWeapon is set, searching all objects tagged WeaponMine on
    /// each call; a mine triggers within one third of that radius, e.g. radius 3 reaches mines
    /// within 1 unit.
    /// </summary>
    public void SendMessageDetonatorMine(Vector2 location)
    {
        if (Dictionary_CurrentValue.ContainsKey("FireRadiusWeapon"))
        {
            GameObject[] findObj = GameObject.FindGameObjectsWithTag("WeaponMine");
            foreach (GameObject objItem in findObj)
            {
                WBomberMine target = objItem.GetComponent<WBomberMine>();
                if (target != null)
                {
                    if (Vector2.Distance(location, target.VirtualPosition) > Dictionary_CurrentValue["FireRadiusWeapon"] / 3) continue;
                    target.DetonatorMine();
                }
            }
        }
    }

    public virtual void AddTarget(UnitEnemy enemyItem)
    {

    }

    /// <summary>
    /// Applies the same filter as the Area methods: present, Working, alive, and not already
    /// covered by pending damage.
    /// </summary>
    public bool isValidTarget(UnitEnemy targetEnemyItem)
    {
        if (targetEnemyItem == null) return false;
        if (targetEnemyItem.status!=UnitStatus.Working) return false;
        if (targetEnemyItem.HealthCurrent <= Mathf.Epsilon) return false;
        if ((targetEnemyItem.HealthCurrent - targetEnemyItem.theoreticalDamage) < Mathf.Epsilon) return false;

        return true;
    }

    public virtual void RemoveTarget(UnitEnemy enemyItem)
    {

    }
    
    /// <summary>
    /// Reset to 0 by Init and set by RemoveWeapon for mortars, missiles and tornados.
    /// </summary>
    public float DisableDelayTimeLeft;

    /// <summary>
    /// New targets are accepted only after Init has finished and set status to Working.
    /// </summary>
    public virtual bool isAddTarget()
    {
        if(status == UnitStatus.Working) return true;

        return false;
    }
}
