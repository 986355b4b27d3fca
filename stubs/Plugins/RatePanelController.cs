// Stand-in for the rating-prompt plugin (store review panel).
using UnityEngine;

/// <summary>
/// Prints that the rating panel would show.
/// </summary>
public static class RatePanelController
{
    public static void ShowPanel()
    {
        Debug.Log("[Rate] The rating panel would show now.");
    }
}
