/// <summary>
/// One row of the mine overview: a worker kind (a shaft, the elevator or the warehouse), its
/// level, its manager and its output per second.
/// </summary>
public class MineOverItemData
{
    /// <summary>
    /// The working manager; null when none is assigned.
    /// </summary>
    public Administrators data;
    public ActorType actorType;
    public int level;
    /// <summary>
    /// The shaft's layer; 1 for the elevator and the warehouse.
    /// </summary>
    public int layer;
    public double allWorkerAbility;
}
