// Stand-in for the Unity IAP wrapper. The game only creates it; billing answers go through
// PaymentManager.
using UnityEngine;

/// <summary>
/// Store connection object; there is no store here.
/// </summary>
public class PurchaseUnity : MonoBehaviour
{
}
