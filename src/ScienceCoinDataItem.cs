using System.Collections.Generic;
using LocalModels.Bean;

/// <summary>
/// One level of a research node: what it changes, for which worker kinds or mines.
/// </summary>
public class ScienceCoinDataItem : DataItemBase
{
    private ScienceCoin_Item data;
    private ScienceCoinActionType actionType;

    public List<ActorType> listActionActor = new List<ActorType>();
    public List<int> listActionRound = new List<int>();

    // Constructor
    public ScienceCoinDataItem(ScienceCoin_Item data)
    {
        this.data = data;
        actionType = (ScienceCoinActionType)data.ActionType;
        // Both are comma lists ("0,1,2" worker kinds, "1,2,3" mine IDs); empty pieces are skipped.
        string[] actors = data.ActionActor.Split(',');
        for (int i = 0; i < actors.Length; i++)
        {
            if (!string.IsNullOrEmpty(actors[i]))
            {
                listActionActor.Add((ActorType)int.Parse(actors[i]));
            }
        }
        string[] rounds = data.ActionRound.Split(',');
        for (int i = 0; i < rounds.Length; i++)
        {
            if (!string.IsNullOrEmpty(rounds[i]))
            {
                listActionRound.Add(int.Parse(rounds[i]));
            }
        }
    }

    public ScienceCoin_Item Data
    {
        get { return data; }
    }

    public ScienceCoinActionType ActionType
    {
        get { return actionType; }
    }
}
