using System;
using System.Collections.Generic;

/// <summary>
/// Keeps config numbers away from plain fields: each value is stored masked with a key drawn once
/// per run, under a string key. A key never set reads as 0, false or 0f.
/// </summary>
public class DataLock
{
    static DataLock instance = null;

    public static DataLock Instance
    {
        get
        {
            if (null == instance)
            {
                instance = new DataLock();
            }
            return instance;
        }
    }

    private readonly int mMask = new Random().Next(int.MinValue, int.MaxValue);
    private Dictionary<string, int> mDatas = new Dictionary<string, int>();

    private int Read(string key)
    {
        int value;
        if (!mDatas.TryGetValue(key, out value))
        {
            return 0;
        }
        return value ^ mMask;
    }

    private void Write(string key, int value)
    {
        mDatas[key] = value ^ mMask;
    }

    public int getSimpleData(string key)
    {
        return Read(key);
    }

    public void setSimpleData(string key, int value)
    {
        Write(key, value);
    }

    public bool getSimpleBoolData(string key)
    {
        return Read(key) != 0;
    }

    public void setSimpleBoolData(string key, bool value)
    {
        Write(key, value ? 1 : 0);
    }

    public float getSimpleFloatData(string key)
    {
        return BitConverter.Int32BitsToSingle(Read(key));
    }

    public void setSimpleFloatData(string key, float value)
    {
        Write(key, BitConverter.SingleToInt32Bits(value));
    }
}
