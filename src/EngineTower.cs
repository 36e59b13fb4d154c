using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Движок башен: список живых юнитов башен (башни и шаровые молнии ударов).
/// </summary>
public class EngineTower : MonoBehaviour, IGameManager
{
    public ManagerStatus status { get; private set; }

    public List<IUnitBase> TowerList = new List<IUnitBase>();

    public void Startup()
    {
        status = ManagerStatus.Started;
    }

    public void TowerRemoveHandler(IUnitBase unit)
    {
        TowerList.Remove(unit);
    }
}
