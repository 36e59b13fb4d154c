/// <summary>
/// Состояние менеджера: Shutdown до Startup, Initializing пока грузится, Started когда готов.
/// </summary>
public enum ManagerStatus
{
    Shutdown,
    Initializing,
    Started
}
