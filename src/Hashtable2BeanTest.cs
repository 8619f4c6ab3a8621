/*
 * Runs a round trip at start-up. An Aaa holding one Bbb is written to JSON by
 * Hashtable2Bean.toJsonString, decoded into a Hashtable by MiniJSON2.jsonDecode, and rebuilt into
 * an Aaa by Hashtable2Bean.toBean. Only the JSON text is logged.
 */
using UnityEngine;
using System.Collections;

public class Hashtable2BeanTest : MonoBehaviour {

	// Use this for initialization

    /// <summary>
    /// 第一步，先用miniJson转换成HashTable  
    /// 第二步，再将此HashTable转换成对应的bean 
    /// </summary>
	void Start () {

        Aaa a = new Aaa();
        // Only bbb is set, so the JSON holds id, bbb and each Bbb's id2, the value-type properties
        // that are never null.
        a.bbb = new Bbb[]{new Bbb()};

        string jsonStr = Hashtable2Bean.toJsonString(a); //** 这是将目标对象转换成josnstring

        Hashtable hb = (Hashtable)MiniJSON2.jsonDecode(jsonStr); //**** 结果 是一个hashbale ******
        
        Aaa aaa = (Aaa)Hashtable2Bean.toBean(hb,typeof(Aaa));

        Debug.Log(jsonStr);
	}


}

public class Aaa
{
    public float id { get; set; }

    public string name { get; set; }

    public float[] pelrimex { get; set; }

    public string[] names { get; set; }

    public Bbb[] bbb { get; set; }
}

public class Bbb
{
    public int id2 { get; set; }

    public string name2 { get; set; }

    public float[] pelrimex2 { get; set; }

    public string[] names2 { get; set; }
}
