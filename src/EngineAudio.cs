using UnityEngine;

/// <summary>
/// Движок звука уровня.
/// </summary>
public class EngineAudio : MonoBehaviour, IGameManager
{
    public ManagerStatus status { get; private set; }

    public void Startup()
    {
        status = ManagerStatus.Started;
    }
}
