/*
 * Sets up AppsFlyer launch tracking, and reports a purchase as an event whose name and value both
 * carry the SKU's price.
 */
using UnityEngine;

public class AppsFlyerHelper {
    #region INIT
    public static void Init() {
        AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.setAppID("com.example.matchcity");
        AppsFlyer.trackAppLaunch();
    }
    #endregion

    public static void TrackPurchase(string sku) {
        SmartIAPItem item = SmartIAP.Instance().GetItemInfo(sku);
        AppsFlyer.trackEvent(sku + " for $" + item.price, "" + item.price);
    }
}
