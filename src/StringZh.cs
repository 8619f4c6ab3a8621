using System.Collections.Generic;

/// <summary>
/// The UI texts looked up by key. Txt gives an empty string for a key it does not have, so callers
/// can skip a message that has no text (CDKeyRedeemMgr does so for "errorCode_" + the server code).
/// </summary>
public static class StringZh
{
    private static readonly Dictionary<string, string> mTexts = new Dictionary<string, string>
    {
        { "MyWaitQuitGameUI_1", "确定要退出游戏吗？" },
        { "MyCommonDialogTip_1", "确定要返回主菜单吗？本局进度将不会保存。" },
        { "MySelectCharacterUI_7", "最高等级：" },
        { "MySelectCharacterUI_8", "级" },
        { "errorCode_10000", "请求无效，请稍后再试！" },
        { "errorCode_10001", "激活码不存在！" },
        { "errorCode_10002", "激活码已被使用！" },
    };

    public static string Txt(string key)
    {
        string text;
        if (key != null && mTexts.TryGetValue(key, out text))
        {
            return text;
        }
        return string.Empty;
    }
}
