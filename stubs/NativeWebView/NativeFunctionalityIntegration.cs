// Stand-in for the native web-view plugin bridge (the payment page opens in a native web view on the
// phone): there is no web view here, so closing it is printed.
using UnityEngine;

public class NativeFunctionalityIntegration
{
    public static NativeFunctionalityIntegration SharedInstance = new NativeFunctionalityIntegration();

    public void CloseWebView()
    {
        Debug.Log("Native web view closed");
    }
}
