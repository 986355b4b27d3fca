/// <summary>
/// The three worker kinds of a mine. Values 0..2 are saved and used in the tables.
/// </summary>
public enum ActorType
{
    MiningArea = 0,
    ElevatorWorker = 1,
    WarehouseWorker = 2,
}
