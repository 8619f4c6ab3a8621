/*
 * Keeps named int and float values in memory as three parts whose sum is the value, so no single
 * field holds it. Save methods create or reuse the entry for a name, draw two parts from the
 * static seed plus a random offset, and set the third part so the total matches. Get methods add
 * the parts back and return 0 for unknown names. Storage is static and shared across the whole
 * run, with one dictionary per type.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SecurityInt
{
    private class MemoryData_Int
    {
        public int data1;
        public int data2;
        public int data3;

        public int GetResult()
        {
            return data1 + data2 + data3;
        }
    }

    private class MemoryData_Float
    {
        public float data1;
        public float data2;
        public float data3;

        public float GetResult()
        {
            return data1 + data2 + data3;
        }
    }

    /// <summary>
    /// Keyed by field name; saving to an existing name overwrites that entry's parts.
    /// </summary>
    static Dictionary<string, MemoryData_Int> savedDatas_int = new Dictionary<string, MemoryData_Int>();
    static Dictionary<string, MemoryData_Float> savedDatas_float = new Dictionary<string, MemoryData_Float>();

    /// <summary>
    /// Key names used by callers; any string works as a key.
    /// </summary>
    public readonly static string GAME_SCORE = "ingamescore";
    public readonly static string GAME_GET_GEMS = "ingamegetgems";
    public readonly static string GAME_COST_GEMS = "ingamecostgems";
    public readonly static string GAME_GET_COINS = "ingamegetcoins";
    public readonly static string GAME_TOTAL_COINS="gametotalcoins";
    public readonly static string GAME_TOTAL_GEMS="gametotalgems";

    /// <summary>
    /// Chosen once per run in the static constructor; integer Random.Range excludes the maximum, so
    /// the range is -10000 to 9999.
    /// </summary>
    static int seed = 0;

    static SecurityInt()
    {
        seed = UnityEngine.Random.Range(-10000, 10000);
    }

    public static void SaveData_Int(string fieldName, int data)
    {
        MemoryData_Int temp = null;
        if (savedDatas_int.ContainsKey(fieldName))
        {
            temp = savedDatas_int[fieldName];
        }
        else
        {
            temp = new MemoryData_Int();
            savedDatas_int.Add(fieldName, temp);
        }

        // Random.Range wants the lower bound first, so the bounds are swapped for non-positive
        // values. Example: seed 100, data 50 and draws 20 and -30 give parts 120, 70 and 50-120-70
        // = -140, which sum back to 50.
        if (data > 0)
        {
            temp.data1 = seed + UnityEngine.Random.Range(-data, data);
            temp.data2 = seed + UnityEngine.Random.Range(-data, data);
            // int arithmetic wraps on overflow, and the sum in GetResult wraps back the same way,
            // so it still equals data.
            temp.data3 = data - temp.data1 - temp.data2;
        }
        else
        {
            temp.data1 = seed + UnityEngine.Random.Range(data, -data);
            temp.data2 = seed + UnityEngine.Random.Range(data, -data);
            temp.data3 = data - temp.data1 - temp.data2;
        }
    }

    public static int GetData_Int(string fieldName)
    {
        if (savedDatas_int.ContainsKey(fieldName))
        {
            return savedDatas_int[fieldName].GetResult();
        }

        return 0;
    }

    public static void SaveData_Float(string fieldName, float data)
    {
        MemoryData_Float temp = null;
        if (savedDatas_float.ContainsKey(fieldName))
        {
            temp = savedDatas_float[fieldName];
        }
        else
        {
            temp = new MemoryData_Float();
            savedDatas_float.Add(fieldName, temp);
        }

        if (data > 0)
        {
            temp.data1 = seed + UnityEngine.Random.Range(-data, data);
            temp.data2 = seed + UnityEngine.Random.Range(-data, data);
            // Float parts are rounded, so GetResult can differ slightly from the saved value.
            temp.data3 = data - temp.data1 - temp.data2;
        }
        else
        {
            temp.data1 = seed + UnityEngine.Random.Range(data, -data);
            temp.data2 = seed + UnityEngine.Random.Range(data, -data);
            temp.data3 = data - temp.data1 - temp.data2;
        }
       
    }

    public static float GetData_Float(string fieldName)
    {
        if (savedDatas_float.ContainsKey(fieldName))
        {
            return savedDatas_float[fieldName].GetResult();
        }
        return 0;
    }
}
