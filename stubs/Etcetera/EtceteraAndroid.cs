// Stands in for the Prime31 Etcetera Android plugin (native web view and e-mail composer): logs what was asked.
using UnityEngine;

public static class EtceteraAndroid
{
    public static void showWebView(string url)
    {
        Debug.Log("EtceteraAndroid: web view " + url);
    }

    public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
    {
        Debug.Log("EtceteraAndroid: e-mail composer to " + toAddress + ", subject \"" + subject + "\"");
    }
}
