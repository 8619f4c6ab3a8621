using System;
using System.Collections.Generic;

/// <summary>
/// Hands a game message to whoever listens to its ID. Publishing an ID nobody listens to does
/// nothing.
/// </summary>
public class MessageCenter
{
    public enum ID
    {
        PlayEndlessDropRankSucessNotifyOther,
    }

    static MessageCenter instance = null;

    public static MessageCenter Instance()
    {
        if (null == instance)
        {
            instance = new MessageCenter();
        }
        return instance;
    }

    private Dictionary<ID, Action> mHandlers = new Dictionary<ID, Action>();

    public void Publish(ID id)
    {
        Action handler;
        if (mHandlers.TryGetValue(id, out handler) && handler != null)
        {
            handler();
        }
    }
}
