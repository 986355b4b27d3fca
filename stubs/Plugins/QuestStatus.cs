// Stand-in for the analytics SDK's quest status (SDKManager.LogQuest).

/// <summary>
/// Progress of a quest reported to analytics.
/// </summary>
public enum QuestStatus
{
    START,
}
