/*
 * Converts decoded JSON trees made of Hashtable, ArrayList and scalar values into instances of
 * plain classes by reflection, and writes such objects back as a JSON string. toBean matches each
 * table key to a public property of the same name. Scalars go through RestoreType, lists go
 * through toBeanArray and then ConvertArry into a typed array, and nested tables recurse into
 * toBean. toJsonString goes the other way, recursing over arrays and public properties and leaving
 * out null properties.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
/// <summary>
/// hashtable转javabean
/// </summary>
public class Hashtable2Bean
{
    /// <summary>
    /// hashtable转javabean
    /// </summary>
    /// <param name="hashtable">填充为javabean的hashtable</param>
    /// <param name="type">目标缓存javabean的clazz</param>
    /// <returns></returns>
    public static object toBean(Hashtable hashtable, Type type)
    {
        if (hashtable == null)
        {
            return null;
        }
        // Needs a public parameterless constructor on type; keys without a matching property and
        // null values are skipped, so those fields keep their defaults.
        object obj = Activator.CreateInstance(type);
        ICollection keys = hashtable.Keys;
        // Every key must be a string, or the foreach cast throws.
        foreach (string key in keys)
        {
            object valueTemp = hashtable[key];
            if (valueTemp == null)
            {
                continue;
            }
            PropertyInfo info = type.GetProperty(key);
            if (info == null)
            {
                continue;
            }
            Type ptype = info.PropertyType;
            // Example: a double 3.0 set on an Int32 property goes through Convert.ToInt32 and
            // becomes 3; Convert rounds, so 2.5 becomes 2.
            if (valueTemp is string || valueTemp is double || valueTemp is bool || valueTemp is int || valueTemp is float)
            {
                object value = RestoreType(info.PropertyType, valueTemp);
                info.SetValue(obj, value, null);
            }
            else if (valueTemp is ArrayList)
            {
                // GetElementType gives an element type only for array properties such as float[];
                // the elements are converted to it and then copied into a real array of that type
                // by ToArray(ele).
                Type ele = ptype.GetElementType();

                ArrayList arrayList = toBeanArray((ArrayList)valueTemp, ele);

                ArrayList value = ConvertArry(arrayList, ele);

                info.SetValue(obj, value.ToArray(ele), null);
            }
            else
            {
                // Any other value is cast to Hashtable, so a value of another type throws
                // InvalidCastException here.
                object value = toBean((Hashtable)valueTemp, ptype);
                info.SetValue(obj, value, null);
            }
        }
        return obj;
    }

    /// <summary>
    /// 原始集合转换为JavaBean集合
    /// </summary>
    /// <param name="arrayList">元素为hashtable的arraylist</param>
    /// <param name="type">集合中cache JavaBean的clazz</param>
    /// <returns></returns>
    public static ArrayList toBeanArray(ArrayList arrayList, Type type)
    {
        ArrayList array = new ArrayList();
        foreach (var item in arrayList)
        {
            // Scalars keep their own runtime type here because RestoreType gets item.GetType();
            // the array's element type is applied later by ConvertArry.
            if (item is string || item is double || item is bool || item is int || item is float)
            {
                object value = RestoreType(item.GetType(), item);
                array.Add(value);
            }
            else if (item is ArrayList)
            {
                array.Add(toBeanArray((ArrayList)item, type));
            }
            else
            {
                Hashtable table = (Hashtable)item;
                array.Add(toBean((Hashtable)item, type));
            }
        }
        return array;
    }
    /// <summary>
    /// 类型转换
    /// </summary>
    /// <param name="type"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    static object RestoreType(Type type, object value)
    {
        // Chooses a Convert call by the target type's short name; any type not listed, such as
        // arrays, enums and classes, is returned unchanged. Example: Single with the double 1.5
        // gives 1.5f.
        object result = null;
        switch (type.Name)
        {
            case "Byte":
                result = Convert.ToByte(value);
                break;
            case "Int16":
                result = Convert.ToInt16(value);
                break;
            case "Int32":
                result = Convert.ToInt32(value);
                break;
            case "Int64":
                result = Convert.ToInt64(value);
                break;
            case "SByte":
                result = Convert.ToSByte(value);
                break;
            case "UInt16":
                result = Convert.ToUInt16(value);
                break;
            case "UInt32":
                result = Convert.ToUInt32(value);
                break;
            case "UInt64":
                result = Convert.ToUInt64(value);
                break;
            case "Single":
                result = Convert.ToSingle(value);
                break;
            case "Double":
                result = Convert.ToDouble(value);
                break;
            case "Decimal":
                result = Convert.ToDecimal(value);
                break;
            case "Boolean":
                result = Convert.ToBoolean(value);
                break;
            case "Char":
                result = Convert.ToChar(value);
                break;
            case "String":
                result = Convert.ToString(value);
                break;
            case "DateTime":
                result = Convert.ToDateTime(value);
                break;
            default:
                result = value;
                break;
        }
        return result;
    }
    /// <summary>
    /// 将arrayList根据不同的type 转换成不同类型的数组
    /// </summary>
    /// <param name="array"></param>
    /// <param name="type"></param>
    static ArrayList ConvertArry(ArrayList array, Type type)
    {
        // Converting each element to the exact element type is what lets the later ToArray call
        // succeed, since ToArray throws on, for example, a double placed into a float array.
        ArrayList list = new ArrayList();
        for (int i = 0; i < array.Count; i++)
        {
            var item = array[i];
            list.Add(RestoreType(type, item));
        }
        return list;
    }
    /// <summary>
    /// 二进制Json格式
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static string toJsonString(object value)
    {
        // Null yields an empty string rather than the JSON literal null.
        if (value == null)
        {
            return string.Empty;
        }
        if (value is string)
        {
            // Backslashes are escaped first so the backslashes added for quotes and newlines are
            // not doubled; for example, a"b becomes "a\"b".
            return "\"" + ((string)value).Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r") + "\"";
        }
       System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

        Type type = value.GetType();
        if (value is double || value is bool || value is int || value is float || value is long)
        {
            // Numbers use the invariant culture, so the decimal separator is always a point.
            return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }
        // Each element is followed by a comma, and the trailing comma is cut only when the builder
        // holds more than the opening bracket, so an empty array yields [].
        if (type.IsArray)
        {
            stringBuilder.Append("[");
            Array array = (Array)value;
            foreach (var item in array)
            {
                stringBuilder.Append(toJsonString(item));
                stringBuilder.Append(",");
            }
            if (stringBuilder.Length > 1)
            {
                stringBuilder.Length = stringBuilder.Length - 1;
            }
            stringBuilder.Append("]");
        }
        else
        {


            // Any type not handled above is written as an object of its public properties.
            // Value-type properties such as float id are never null and so always appear, while
            // unset string and array properties are left out.
            PropertyInfo[] infos = type.GetProperties();
            stringBuilder.Append("{");
            foreach (PropertyInfo info in infos)
            {
                var item = info.GetValue(value, null);
                //添加key
                if (item == null)
                {
                    continue;
                }
                stringBuilder.Append("\"").Append(info.Name).Append("\":");
                stringBuilder.Append(toJsonString(item));
                stringBuilder.Append(",");
            }
            if (stringBuilder.Length > 1)
            {
                stringBuilder.Length = stringBuilder.Length - 1;
            }
            stringBuilder.Append("}");
        }
        return stringBuilder.ToString();
    }
}
