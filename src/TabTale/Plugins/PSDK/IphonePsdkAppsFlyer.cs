using UnityEngine;
using System.Runtime.InteropServices;

namespace TabTale.Plugins.PSDK 
{
/// <summary>
///  Wrapper to native AppsFlyer methods (only exist for iOS) used in PSDk.AppsFlyer service.
/// </summary>
internal class IphonePsdkAppsFlyer : IPsdkAppsFlyer, IPsdkService
{
	#region Native
	/* iOS interface with AppsFlyer */
	[DllImport("__Internal")]
	private static extern void psdkAppsFlyerReportPurchase(string price, string currency) ;
		
	#endregion
		
	/// <summary>
	/// The service manager argument is not used.
	/// </summary>
	public IphonePsdkAppsFlyer (IPsdkServiceManager sm)  					
	{
	}
		
	public IPsdkAppsFlyer GetImplementation() 
	{
		return this;
	}
		
	public void ReportPurchase(string price, string currency)
	{
		// The extern is bound with "__Internal", so it resolves only in an iOS build and throws
		// when called elsewhere.
		psdkAppsFlyerReportPurchase(price, currency);
	}
		
	public void psdkStartedEvent()
	{
	}
}

}	// namespace
