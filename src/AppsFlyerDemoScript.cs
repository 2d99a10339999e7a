/*
 * Sets up PSDKMgr at start and, only if setup succeeds, reports a fixed 555 USD purchase through
 * its AppsFlyer service.
 */
using UnityEngine;
using TabTale.Plugins.PSDK;

public class AppsFlyerDemoScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
		if(PSDKMgr.Instance.Setup(null, null)){
			IPsdkAppsFlyer appsFlyer = PSDKMgr.Instance.GetAppsFlyerService();

			string price = "555";
			string currency = "USD";
			appsFlyer.ReportPurchase(price, currency);
		}
	}
}
