/// <summary>
/// Life of a unit: Initializing, Working, Finish (done), Remove (to be taken away).
/// </summary>
public enum UnitStatus
{
    Initializing,
    Working,
    Finish,
    Remove
}
