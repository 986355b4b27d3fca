/// <summary>
/// Unlock state of a mine layer: locked, obstacle counting down, countdown over, obstacle removed, open.
/// </summary>
public enum MineLockType
{
    Lock = 0,
    OnTime = 1,
    OnTimeEnd = 2,
    RemoveObsComplete = 3,
    Unlock = 4,
}
