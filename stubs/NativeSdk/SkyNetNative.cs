// Stand-in for the native SkyNet SDK (billing, channel and SIM facts, third-party login, phone, share): no store is behind it, so every purchase answers unpaid.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The native side that the game's SkyNet class calls. Purchase results reach the game as the SDK
/// sends them: a message to the receiver object by name, delivered on a later frame.
/// Settings: GAME_CHANNEL_ID (channel id, default "0"), GAME_SIM_TYPE (SIM type, default -1, no SIM).
/// </summary>
public static class SkyNetNative
{
    static string s_TestPaidProduct;

    /// <summary>
    /// TEST-ONLY. The next purchase of productId answers paid. Only a test's own code calls this,
    /// before it buys; no game code, host, setting or start option reaches it.
    /// </summary>
    public static void PayNextPurchaseForTest(string productId)
    {
        s_TestPaidProduct = productId;
    }

    public static void Pay(string receiver, string productId)
    {
        bool paid = s_TestPaidProduct != null && s_TestPaidProduct == productId;
        s_TestPaidProduct = null;
        Debug.Log("[SkyNet native] pay " + productId + ": " + (paid ? "paid (test)" : "unpaid"));
        UnitySendMessage(receiver, paid ? "onPurchaseSuccess" : "onPurchaseFailed", productId);
    }

    public static string ChannelId
    {
        get { return Setting("GAME_CHANNEL_ID", "0"); }
    }

    public static int SimCardType
    {
        get
        {
            int value;
            return int.TryParse(Setting("GAME_SIM_TYPE", "-1"), out value) ? value : -1;
        }
    }

    /// <summary>No carrier build, no 360-only build, no exit dialog of its own, no global config lines.</summary>
    public static bool IsOperatorVersion { get { return false; } }
    public static bool Is360Only { get { return false; } }
    public static bool ShowExitUI() { Debug.Log("[SkyNet native] exit dialog: none"); return false; }
    public static string GameGlobalConfig { get { return string.Empty; } }

    /// <summary>There is no account service, so no login ever succeeds.</summary>
    public static void ShowLogin()
    {
        Debug.Log("[SkyNet native] login view: no account service");
    }

    public static void CallPhone(string number)
    {
        Debug.Log("[SkyNet native] call " + number);
    }

    public static void Share(string target, string text, byte[] image)
    {
        Debug.Log("[SkyNet native] share to " + target + ": " + text + " (" + (image == null ? 0 : image.Length) + " image bytes)");
    }

    public static void Log(string text)
    {
        Debug.Log("[SkyNet] " + text);
    }

    static string Setting(string name, string defaultValue)
    {
        string value = Environment.GetEnvironmentVariable(name);
        return string.IsNullOrEmpty(value) ? defaultValue : value;
    }

    /// <summary>
    /// As the engine's native bridge does: finds the object by name and calls the method with the
    /// text on a later frame; with no such object the message is dropped.
    /// </summary>
    static void UnitySendMessage(string objectName, string methodName, string message)
    {
        GameObject receiver = GameObject.Find(objectName);
        MonoBehaviour behaviour = receiver == null ? null : receiver.GetComponent<MonoBehaviour>();
        if (behaviour == null)
        {
            Debug.LogWarning("[SkyNet native] no receiver " + objectName + " for " + methodName);
            return;
        }
        behaviour.StartCoroutine(Deliver(receiver, methodName, message));
    }

    static IEnumerator Deliver(GameObject receiver, string methodName, string message)
    {
        yield return null;
        receiver.SendMessage(methodName, message);
    }
}
