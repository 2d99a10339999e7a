using UnityEngine;

namespace TabTale.Plugins.PSDK 
{
/// <summary>
///  Editor stand-in for the AppsFlyer service; it only logs reported purchases.
/// </summary>
public class UnityEditorPsdkAppsFlyer : IPsdkAppsFlyer, IPsdkService
{
	
	/// <summary>
	/// The service manager argument is not used.
	/// </summary>
	public UnityEditorPsdkAppsFlyer (IPsdkServiceManager sm)  					
	{
	
	}
		
	public IPsdkAppsFlyer GetImplementation() 
	{
		return this;
	}
		
	public void psdkStartedEvent()
	{
	}

	/// <summary>
	/// Only writes to the Unity log; no native AppsFlyer call is made.
	/// </summary>
	public void ReportPurchase(string price, string currency)
	{
		Debug.Log("Reporting purchase of "+price+" "+currency+" to AppsFlyer");
	}

}

}	// namespace
