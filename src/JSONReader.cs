/*
 * Turns a JSON string into typed IBaseDataObject instances and turns objects back into JSON under
 * a root key. LoadJson stores the text. GetObjectByClassPathWithType decodes it with MiniJSON2,
 * follows a slash-separated key path into nested tables, and hands the node to
 * GetObjectFromHashtableWithType or GetArrayFromRawArrayWithType. Those two recurse, filling
 * matching public properties and asking each target's TypeForName for the type of list elements
 * and nested objects. CreateJSONFromObject walks public properties through GetPropertiesFromObject
 * and GetArrayOfObject, turning scalars into strings, then calls MiniJSON2.jsonEncode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class JSONReader
{
    private string json;
    /// <summary>
    /// Holds the key being handled so the catch block can log it; nested calls overwrite it, so
    /// after a failure it names the innermost key reached.
    /// </summary>
    private string mKey = string.Empty;

    public JSONReader()
    {
    }

    /// <summary>
    /// Must be called before GetObjectByClassPathWithType, which decodes the stored text again on
    /// each call.
    /// </summary>
    public void LoadJson(string json)
    {
        this.json = json;
    }

    /// <summary>
    /// 正式的请求JSON解析的实现方式，classPath代表需要返回的类型
    /// </summary>
    /// <param name="classPath"></param>
    /// <returns></returns>
    public object GetObjectByClassPathWithType(string classPath, Type type)
    {
        object data = MiniJSON2.jsonDecode(json);
        if (data == null)
        {
            return null;
        }

        // Example: the path "result/list" picks table["result"]["list"]; a missing key or a
        // non-table node on the way returns null, while a null or blank path uses the root.
        if (classPath != null && classPath.Trim().Length != 0)
        {
            string[] strArray = classPath.Split('/');

            foreach (string key in strArray)
            {
                if (data is Hashtable)
                {
                    Hashtable table = (Hashtable)data;
                    if (table.ContainsKey(key))
                    {
                        data = table[key];
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }
        if (data is Hashtable)
        {
            return GetObjectFromHashtableWithType((Hashtable)data, type);
        }
        if (data is ArrayList)
        {
            return GetArrayFromRawArrayWithType((ArrayList)data, type);
        }
        // A scalar at the end of the path is returned as decoded, without using type.
        return data;
    }

    public ArrayList GetArrayFromRawArrayWithType(ArrayList arrayList, Type type)
    {
        ArrayList result = new ArrayList();

        foreach (var item in arrayList)
        {
            // Scalars are added as decoded, without conversion to type.
            if (item is string || item is double || item is bool || item is int || item is float)
            {
                result.Add(item);
            }
            else if (item is ArrayList)
            {
                result.Add(GetArrayFromRawArrayWithType((ArrayList)item, type));
            }
            else
            {
                // Any other element is cast to Hashtable and built as type, which must derive from
                // IBaseDataObject and have a parameterless constructor.
                result.Add(GetObjectFromHashtableWithType((Hashtable)item, type));
            }
        }
        return result;
    }

    /// <summary>
    /// 将单个Hashtable转换为单个Object
    /// </summary>
    /// <param name="hashtable"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public IBaseDataObject GetObjectFromHashtableWithType(Hashtable hashtable, Type type)
    {
        if (hashtable == null)
        {
            return null;
        }
        // CreateInstance sits outside the try, so a type that is not an IBaseDataObject or lacks a
        // parameterless constructor throws to the caller instead of giving null.
        IBaseDataObject result = (IBaseDataObject)Activator.CreateInstance(type);

        try
        {
            ICollection keys = hashtable.Keys;
            ArrayList keyList = new ArrayList();
            keyList.AddRange(keys);
            // Sorting fixes the order in which properties are set, so for the same input a failure
            // always stops at the same key.
            keyList.Sort();
            foreach (var key1 in keyList)
            {
                object valueTemp = hashtable[key1];
                string key = key1.ToString();
                mKey = key;
                // cType comes from the instance's TypeForName, which subclasses override to name
                // list element types; the base version returns the property type itself.
                Type cType = result.TypeForName(key);

                PropertyInfo info = type.GetProperty(key);

                // Keys with no matching public property, and null values, are skipped, leaving
                // those properties at their defaults.
                if (info != null)
                {
                    if (valueTemp == null)
                    {
                        continue;
                    }
                    else if (valueTemp is string || valueTemp is double || valueTemp is bool || valueTemp is int || valueTemp is int || valueTemp is Int16 || valueTemp is long || valueTemp is float || valueTemp is sbyte || valueTemp is char || valueTemp is DateTime)
                    {
                        //***签约这个valueTemp 是字符串  现在强制把它变成最原始的数据类型
                        if (!(valueTemp is string) || ((string)valueTemp).Trim().Length > 0)
                        {
                            // Scalars are converted through their string form, so the property
                            // type decides the parse; a decoded 12 on an int property goes "12",
                            // then Int32.Parse, then 12. A fractional value on an int property
                            // makes Parse throw, and the whole object comes back as null.
                            object value = RestoreType(info.PropertyType, valueTemp.ToString());
                            info.SetValue(result, value, null);
                        }
                    }
                    else if (valueTemp is ArrayList)
                    {
                        // The list is stored as an ArrayList, so the property must accept one; its
                        // table elements are built as cType, for example TestData for
                        // TestDataList.data.
                        ArrayList array = GetArrayFromRawArrayWithType((ArrayList)valueTemp, cType);
                        info.SetValue(result, array, null);
                    }
                    else if (info.PropertyType.Name.Equals("ArrayList"))
                    {
                        ArrayList array = new ArrayList();

                        // Reached only when the value is neither scalar nor array; the values of a
                        // decoded table become the list elements.
                        IDictionary dic = valueTemp as IDictionary;
                        if (dic == null)
                        {
                            UnityEngine.Debug.LogError("child type is null:" + cType);
                            info.SetValue(result, array, null);
                        }
                        else
                        {
                            foreach (var itemValue in dic.Values)
                            {
                                array.Add(itemValue);
                            }
                            // The elements follow the Hashtable's enumeration order, not the order
                            // of keys in the JSON text.
                            ArrayList arr2 = GetArrayFromRawArrayWithType(array, cType);
                            info.SetValue(result, arr2, null);
                        }
                    }
                    else
                    {
                        // When TypeForName gives nothing, the nested object is built as the
                        // property's own type.
                        if (cType == null)
                        {
                            cType = info.PropertyType;
                        }
                        // If the inner call fails, it has already logged the error and returns
                        // null, which is stored here.
                        IBaseDataObject obj = GetObjectFromHashtableWithType((Hashtable)valueTemp, cType);
                        info.SetValue(result, obj, null);
                    }
                }
            }
        }
        catch (Exception e)
        {
            // Any exception in the loop discards the partly filled object; the class name and mKey
            // are logged and null is returned.
            UnityEngine.Debug.LogError("class is:" + type.FullName + ",key:" + mKey);
            UnityEngine.Debug.LogError("JsonReader exception:" + e.Message);
            return null;
        }

        return result;
    }

    /// <summary>
    /// 生成对应的二进制Json串
    /// </summary>
    /// <param name="rootKey"></param>
    /// <param name="objectData"></param>
    /// <returns></returns>
    public string CreateJSONFromObject(string rootKey, object objectData)
    {
        // Null objectData gives an empty string; otherwise the output is a one-key object whose
        // only key is rootKey.
        string json = string.Empty;
        if (objectData != null)
        {
            Hashtable table = new Hashtable();
            if (objectData is Hashtable)
            {
                // A Hashtable is embedded as is, without walking properties.
                table.Add(rootKey, objectData);

            }
            else if (objectData is ArrayList)
            {
                table.Add(rootKey, GetArrayOfObject(objectData));
            }
            else
            {
                table.Add(rootKey, GetPropertiesFromObject(objectData));
            }

            json = MiniJSON2.jsonEncode(table);
        }
        return json;
    }

    /// <summary>
    /// Scalars come back as strings, so an int 5 is written as "5". Blank strings stay empty, lists
    /// and class instances recurse, and any other value, such as a struct, becomes an empty table.
    /// </summary>
    private object GetPropertyFromObject(PropertyInfo propertyInfo, object objectData)
    {


        Hashtable table = new Hashtable();
        object obj2 = propertyInfo.GetValue(objectData, null);

        if ( propertyInfo != null)
        {
            if (obj2 == null)
            {
                obj2 = string.Empty;
                return obj2;
            }
            if (obj2 is string || obj2 is double || obj2 is bool || obj2 is int || obj2 is float || obj2 is long)
            {
                if (obj2 is String && ((string)obj2).Trim().Length <= 0)
                {
                    return string.Empty;
                }
                else
                {
                    return obj2.ToString();
                }
            }
            else
            {
                if (obj2 is ArrayList)
                {
                    return GetArrayOfObject(obj2);
                }
                if (obj2.GetType().IsClass)
                {
                    return GetPropertiesFromObject(obj2);
                }
            }
        }
        return table;
    }

    private Hashtable GetPropertiesFromObject(object objectData)
    {
        // Null-valued properties are left out here, so GetPropertyFromObject's null branch is not
        // reached from this method.
        Hashtable table = new Hashtable();

        foreach (PropertyInfo info in objectData.GetType().GetProperties())
        {
            if (info != null && (info.GetValue(objectData, null) != null))
            {


                table.Add(info.Name, this.GetPropertyFromObject(info, objectData));
            }
        }
        return table;
    }

    private ArrayList GetArrayOfObject(object arrayList)
    {
        // Null elements are dropped, strings are kept and nested lists recurse; every other
        // element is walked as an object through its public properties.
        ArrayList list = new ArrayList();
        foreach (object obj2 in (ArrayList)arrayList)
        {
            if (obj2 != null)
            {
                if (obj2 is string)
                {
                    list.Add(obj2);
                    continue;
                }
                if (obj2 is ArrayList)
                {
                    list.Add(GetArrayOfObject(obj2));
                    continue;
                }
                list.Add(GetPropertiesFromObject(obj2));
            }
        }
        return list;
    }

    /// <summary>
    /// Parses the text for the property type, chosen by its short name; an unlisted type gives
    /// null. Example: Single with "2.5" gives 2.5f, and Boolean accepts "True" or "False" in any
    /// case. A parse failure throws and is caught in GetObjectFromHashtableWithType.
    /// </summary>
    private object RestoreType(Type type, string value)
    {
        object result = null;
        switch (type.Name)
        {
            case "Byte":
                result = Byte.Parse(value);
                break;
            case "Int16":
                result = Int16.Parse(value);
                break;
            case "Int32":
                result = Int32.Parse(value);
                break;
            case "Int64":
                result = Int64.Parse(value);
                break;
            case "SByte":
                result = SByte.Parse(value);
                break;
            case "UInt16":
                result = UInt16.Parse(value);
                break;
            case "UInt32":
                result = UInt32.Parse(value);
                break;
            case "UInt64":
                result = UInt64.Parse(value);
                break;
            case "Single":
                result = Single.Parse(value);
                break;
            case "Double":
                result = Double.Parse(value);
                break;
            case "Decimal":
                result = Decimal.Parse(value);
                break;
            case "Boolean":
                result = Boolean.Parse(value);
                break;
            case "Char":
                result = Char.Parse(value);
                break;
            case "String":
                result = value;
                break;
            case "DateTime":
                result = DateTime.Parse(value);
                break;
            default:
                result = null;
                break;
        }
        return result;
    }

}
