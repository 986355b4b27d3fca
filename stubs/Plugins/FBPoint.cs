// Stand-in for the Facebook SDK's standard app event names.

/// <summary>
/// Facebook event names; the game also uses them as PlayerPrefs keys.
/// </summary>
public static class FBPoint
{
    public const string fb_mobile_initiated_checkout = "fb_mobile_initiated_checkout";
    public const string fb_mobile_purchase = "fb_mobile_purchase";
    public const string fb_mobile_search = "fb_mobile_search";
    public const string fb_mobile_level_achieved = "fb_mobile_level_achieved";
    public const string fb_mobile_add_to_cart = "fb_mobile_add_to_cart";
    public const string fb_mobile_add_payment_info = "fb_mobile_add_payment_info";
}
