/// <summary>
/// Step of a worker's cycle. Forward must be 0: items start with the default value.
/// </summary>
public enum WorkerState
{
    Forward = 0,
    Working = 1,
    Reverse = 2,
    UnWorking = 3,
}
