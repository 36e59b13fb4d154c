using UnityEngine;

/// <summary>
/// Движок магазина уровня.
/// </summary>
public class EngineShop : MonoBehaviour, IGameManager
{
    public ManagerStatus status { get; private set; }

    public void Startup()
    {
        status = ManagerStatus.Started;
    }
}
