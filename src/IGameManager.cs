/// <summary>
/// Engine started by Managers in its start sequence.
/// </summary>
public interface IGameManager
{
    ManagerStatus status { get; }

    void Startup();
}
