// Stand-in for the analytics SDK's quest type (SDKManager.LogQuest).

/// <summary>
/// Kind of quest reported to analytics.
/// </summary>
public enum QuestType
{
    MAIN,
}
