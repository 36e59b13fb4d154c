/*
 * Holds the settings of one group of enemies in a wave, with multipliers that default to 1. Init
 * must run before unitEnemyData is used, because it looks the unit name up in the level's enemy
 * data table.
 */
using UnityEngine; 

using GameManagers; 

using EngineDefine; 

public class EnemyGroup : MonoBehaviour
{
    public string UnitName;

    public string GroupType;

    public DataManager.UnitEnemyData unitEnemyData;

    public bool Finish;

    public string GroupPosition;

    public WaveGroupVelosity GroupVelosity;

    public int GroupDelay;

    public float GroupRadius = 1;


    public float CountCoefficient = 1;
    public float IntervalCoefficient = 1;
    public float MoneyCoefficient = 1;

    public float HealthCoefficient = 1;
    public float ArmorCoefficient = 1;
    public float PowerCoefficient = 1;

    public void Init()
    {
        // An unknown name only logs an error and leaves unitEnemyData unchanged.
        if (Managers.engineLevel.Dictionary_UnitEnemyData.ContainsKey(UnitName))
        {
            unitEnemyData = Managers.engineLevel.Dictionary_UnitEnemyData[UnitName];
        }
        else
        {
            Debug.LogError("Not Found UnitName " + UnitName);
        }
    }
}
