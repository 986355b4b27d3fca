// Stand-in for the Branch (attribution) SDK's standard event names.

/// <summary>
/// Branch events logged by SDKManager.LogEventBranch.
/// </summary>
public enum BranchPoint
{
    INITIATE_PURCHASE,
    PURCHASE,
    SEARCH,
    ACHIEVE_LEVEL,
    ADD_TO_CART,
    ADD_PAYMENT_INFO,
}
