// Stand-in for the publisher's SDK manager (analytics, Branch attribution, GDPR consent, rewarded
// video ads and the rating-prompt gate). None of those services exist here.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Logs analytics calls and answers rewarded-video requests as if the video was watched.
/// </summary>
public class SDKManager
{
    /// <summary>
    /// The one instance; the SDK needs no scene object here.
    /// </summary>
    public static SDKManager Instance { get; } = new SDKManager();

    /// <summary>
    /// True until the game has shown the rating panel once. The game writes "IsShowRatePanel"
    /// when it shows the panel and nothing in the game reads it, so this gate is its reader.
    /// </summary>
    public static bool IsShowRate
    {
        get { return !PlayerPrefsTools.GetBool("IsShowRatePanel", false); }
    }

    public static void LogEvent(string name, string value)
    {
        Debug.Log("[SDK] LogEvent " + name + " " + value);
    }

    public static void LogQuest(int id, QuestStatus status, QuestType type, string name, string param)
    {
        Debug.Log("[SDK] LogQuest " + id + " " + status + " " + type + " " + name + " " + param);
    }

    public static void LogEventBranch(BranchPoint point, string value)
    {
        Debug.Log("[SDK] LogEventBranch " + point + " " + value);
    }

    public static void LogGdprAgree()
    {
        Debug.Log("[SDK] LogGdprAgree");
    }

    /// <summary>
    /// Plays no video: reports it watched at once through "OnViewVideoCallBack", as the ad
    /// service's callback would, so the game's own reward code runs.
    /// </summary>
    public void ShowRewardAd(XALPoints.ADTrigger trigger, Button btn)
    {
        Debug.Log("[SDK] ShowRewardAd " + trigger + " (no video, reported as watched)");
        EventDispatcher.Instance.InvokeTrigger("OnViewVideoCallBack", trigger);
    }
}
