using System;
using UnityEngine;

/// <summary>
/// Receives the SkyNet SDK's answers (the native side sends them to this object by name) and
/// raises them as static events. Handlers take the product id of the purchase.
/// </summary>
public class SkyNetSDKController : ISingleton<SkyNetSDKController>
{
    public static event Action<string> PurchaseSuccessEvent;
    public static event Action<string> PurchaseFailedEvent;
    public static event Action ThirdPartyLoginSuccessEvent;

    void onPurchaseSuccess(string productId)
    {
        SkyNet.SkyNetDebugLog("onPurchaseSuccess " + productId);
        if (PurchaseSuccessEvent != null)
        {
            PurchaseSuccessEvent(productId);
        }
    }

    void onPurchaseFailed(string productId)
    {
        SkyNet.SkyNetDebugLog("onPurchaseFailed " + productId);
        if (PurchaseFailedEvent != null)
        {
            PurchaseFailedEvent(productId);
        }
    }

    void onThirdPartyLoginSuccess(string message)
    {
        SkyNet.SkyNetDebugLog("onThirdPartyLoginSuccess " + message);
        if (ThirdPartyLoginSuccessEvent != null)
        {
            ThirdPartyLoginSuccessEvent();
        }
    }
}
