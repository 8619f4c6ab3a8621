using UnityEngine;
using System.Collections.Generic;


public class SerializeUtil
{

    public SerializeUtil()
    { }

    /// <summary>
    /// T1 _ T2 ; T1_T2; ---> using too
    /// </summary>
    public static void SaveDictionaryData<T1, T2>(ref Dictionary<string, object> saveData, Dictionary<T1, T2> dic, string keyName)
    {
        // Keys and values must not contain '_' or ';', because ReadDictionaryData splits on those
        // characters to get the pairs back.
        string strTmp = string.Empty;

        foreach (KeyValuePair<T1, T2> item in dic)
            strTmp += item.Key.ToString() + "_" + item.Value.ToString() + ";";

        // Only the trailing ';' is removed, so {1:5, 2:7} is stored as "1_5;2_7", and an empty
        // dictionary is stored as an empty string.
        if (!string.IsNullOrEmpty(strTmp))
            strTmp = strTmp.Remove(strTmp.LastIndexOf(";"), 1);

        // Add throws if keyName is already in saveData.
        saveData.Add(keyName, strTmp);
    }

    public static Dictionary<T1, T2> ReadDictionaryData<T1, T2>(string tmp)
    {
        Dictionary<T1, T2> dic = new Dictionary<T1, T2>();
        if (!string.IsNullOrEmpty(tmp))
        {
            string[] tmpArrays = tmp.Split(';');
            foreach (string _tmp in tmpArrays)
            {
                if (!string.IsNullOrEmpty(_tmp))
                {
                    // A piece is used only if it splits into exactly two parts, so "1_5" becomes
                    // key 1 and value 5. A repeated key makes Add throw.
                    string[] tmpArray = _tmp.Split('_');
                    if (tmpArray.Length == 2)
                        dic.Add((T1)System.Convert.ChangeType(tmpArray[0], typeof(T1)), (T2)System.Convert.ChangeType(tmpArray[1], typeof(T2)));
                }
            }
        }
        return dic;
    }


    public static T[] GetListBySplit<T>(string text, params char[] splitFlag)
    {
        if (!string.IsNullOrEmpty(text) )
        {
            string[] texts = text.Split(splitFlag);
            // Empty pieces keep default(T), so "1,,3" split on ',' into int gives [1, 0, 3].
            T[] tmp = new T[texts.Length];
            for (int i = 0; i < texts.Length; i++)
            {
                string item = texts[i];
                // 有的对象数组不确定，有的数组确定但没数据
                if(!string.IsNullOrEmpty(item))
                    tmp[i] = (T)System.Convert.ChangeType(item, typeof(T));
            }
            return tmp;
        }
        // Null or empty text gives an empty array, not null.
        return new T[0];
    }
}
