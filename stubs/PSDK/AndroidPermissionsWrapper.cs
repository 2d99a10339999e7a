// Stands in for the publisher SDK's Android permissions wrapper. The native side answers through
// AndroidPermissionsWrapperDelegate, which finds OnRequestPermissionsResult by name; it is logged.
using UnityEngine;

public class AndroidPermissionsWrapper
{
    private static readonly AndroidPermissionsWrapper s_Instance = new AndroidPermissionsWrapper();

    public static AndroidPermissionsWrapper Instance
    {
        get { return s_Instance; }
    }

    private void OnRequestPermissionsResult(string message)
    {
        Debug.Log("AndroidPermissionsWrapper: permissions result " + message);
    }
}
