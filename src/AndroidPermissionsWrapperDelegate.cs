/*
 * Receives the Android permission-request callback from Java through an AndroidJavaProxy and uses
 * reflection to pass the message to the non-public OnRequestPermissionsResult instance method on
 * AndroidPermissionsWrapper.Instance.
 */
using UnityEngine;
using System;

class AndroidPermissionsWrapperDelegate : AndroidJavaProxy
{
	public AndroidPermissionsWrapperDelegate() : base("com.tabtale.publishingsdk.core.utils.permissions.AndroidPermissionsWrapperDelegate")
	{
	}

	public void onRequestPermissionsResult(string message) {
		
		System.Type myType = AndroidPermissionsWrapper.Instance.GetType();
		System.Reflection.MethodInfo myMethod = myType.GetMethod ("OnRequestPermissionsResult", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		// If the wrapper has no such method, the result is silently dropped.
		if (myMethod != null)
		{
			myMethod.Invoke(AndroidPermissionsWrapper.Instance, new System.Object[]{ message });
		}
	}
}
