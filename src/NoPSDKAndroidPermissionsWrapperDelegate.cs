using UnityEngine;
using System.Reflection;

#if UNITY_ANDROID

internal class NoPSDKAndroidPermissionsWrapperDelegate : AndroidJavaProxy
{
    public NoPSDKAndroidPermissionsWrapperDelegate()
	    : base("com.tabtale.publishingsdk.core.utils.permissions.AndroidPermissionsWrapperDelegate")
    {
    }

    public void onRequestPermissionsResult(string message)
    {
	    System.Type type = NoPSDKAndroidPermissionsWrapper.Instance.GetType();
        MethodInfo method = type.GetMethod("OnRequestPermissionsResult", BindingFlags.NonPublic | BindingFlags.Instance);
        if (method != null) method.Invoke(NoPSDKAndroidPermissionsWrapper.Instance, new object[] {message});
    }    
}

#endif
