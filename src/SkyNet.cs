using System.Text;

/// <summary>
/// The game's side of the SkyNet SDK: billing, the channel and SIM facts, the third-party login,
/// phone and share. A purchase's answer comes back through SkyNetSDKController's events.
/// </summary>
public static class SkyNet
{
    /// <summary>
    /// Starts a purchase of an SDK shop item id (the SDKShopItemID column of the Item table). The
    /// result arrives later as SkyNetSDKController.PurchaseSuccessEvent or PurchaseFailedEvent.
    /// </summary>
    public static void PurchaseProduct(string productId)
    {
        SkyNetDebugLog("PurchaseProduct " + productId);
        SkyNetNative.Pay(ISingleton<SkyNetSDKController>.Instance.gameObject.name, productId);
    }

    public static void SkyNetDebugLog(string text)
    {
        SkyNetNative.Log(text);
    }

    public static string getChannelId()
    {
        return SkyNetNative.ChannelId;
    }

    /// <summary>
    /// The carrier of the SIM card; -1 without one.
    /// </summary>
    public static int getSimCardType()
    {
        return SkyNetNative.SimCardType;
    }

    /// <summary>
    /// A carrier billing build, which hides the share buttons.
    /// </summary>
    public static bool IsOperatorVersion()
    {
        return SkyNetNative.IsOperatorVersion;
    }

    public static bool Is360Only()
    {
        return SkyNetNative.Is360Only;
    }

    /// <summary>
    /// True when the SDK showed its own exit dialog, so the game shows none.
    /// </summary>
    public static bool checkSDKShowExitUI()
    {
        return SkyNetNative.ShowExitUI();
    }

    public static void showLoginView()
    {
        SkyNetNative.ShowLogin();
    }

    public static void CallPhoneNum(string phoneNum)
    {
        SkyNetNative.CallPhone(phoneNum);
    }

    /// <summary>
    /// The channel's global config, "key:value" pairs separated by commas (read by GlobalConfig).
    /// </summary>
    public static string getGameGlobalConfig()
    {
        return SkyNetNative.GameGlobalConfig;
    }

    public static void sendQQImage(byte[] image, string text, string title)
    {
        SkyNetNative.Share("QQ", title + " " + text, image);
    }

    public static void sendWeixinImage(byte[] image, string text, string title, int scene)
    {
        SkyNetNative.Share("Weixin scene " + scene, title + " " + text, image);
    }

    /// <summary>
    /// A template message: types[i] is the key of msgs[i].
    /// </summary>
    public static void PostSnSMessageTemplete(string[] types, string[] msgs, byte[] image)
    {
        StringBuilder text = new StringBuilder();
        for (int i = 0; i < types.Length && i < msgs.Length; i++)
        {
            text.Append(types[i]).Append('=').Append(msgs[i]).Append(' ');
        }
        SkyNetNative.Share("SNS", text.ToString().Trim(), image);
    }
}
