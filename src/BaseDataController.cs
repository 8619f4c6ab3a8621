/*
 * Builds an encrypted request form from the parameters in m_paramHt and turns an encrypted Base64
 * response back into text, using the same UTF-8 key bytes for both. getForm may add an
 * Authorization entry first. It then flattens the table with normalizeParameters into sorted
 * key=value pairs joined by '&', passes their UTF-8 bytes to XXTEA.Encrypt, and sends the Base64
 * result as the form field "data". GetJsonFormXXTea runs the reverse path: Base64 decode,
 * XXTEA.Decrypt, then UTF-8 decode.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;

public class BaseDataController : MonoBehaviour
{
    private const string PELRIMEX_MSG_KEY = "REPLACE_WITH_KEY";
    private System.Text.Encoding encoderUTF8;

    /// <summary>
    /// Request parameters that subclasses fill before calling getForm; when this is null, getForm
    /// returns an empty form with no data field.
    /// </summary>
    protected Hashtable m_paramHt;
    /// <summary>
    /// When true, getForm adds the Authorization entry to m_paramHt itself, so the caller's table
    /// is changed in place.
    /// </summary>
    protected bool mNeedAuthor;

    public Hashtable GetHeader(WWWForm wwwform)
    {
        Hashtable hash = wwwform.headers;
        return hash;
    }

    protected WWWForm getForm()
    {
        WWWForm form = new WWWForm();
        Hashtable param = m_paramHt;
        if (param == null)
        {
            return form;
        }

        if (this.mNeedAuthor)
        {
            this.addAuthor(param);
        }
        // Example: {b=2, a=1} becomes "a=1&b=2", and this exact text is what gets encrypted.
        string parmStr = normalizeParameters(param, true);


        if (encoderUTF8 == null) encoderUTF8 = Encoding.UTF8;

        SkyNet.SkyNetDebugLog(parmStr);
        byte[] testxxtas = XXTEA.Encrypt(encoderUTF8.GetBytes(parmStr), encoderUTF8.GetBytes(PELRIMEX_MSG_KEY));
        if (testxxtas == null)
        {
            Debug.LogError(" get the xxxteas is null ");
        }
        SkyNet.SkyNetDebugLog(testxxtas.ToString());


        // Base64 turns the ciphertext bytes into text so they can be sent as a string form field.
        string xxteastr = System.Convert.ToBase64String(testxxtas);
        form.AddField("data", xxteastr);
        return form;
    }



    /// <summary>
    /// 签名字段
    /// </summary>
    /// <param name="param"></param>
    private void addAuthor(Hashtable param)
    {
        // Hashtable.Add throws if the key already exists, for example when getForm runs twice on
        // the same m_paramHt; the catch logs the message and the earlier value stays.
        try
        {
            string authorString = WWW.EscapeURL(getAuthorString());
            param.Add("Authorization", authorString);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }

    }

    /// <summary>
    /// 签名方法
    /// </summary>
    private string getAuthorString()
    {
        return string.Empty;
    }

    /// <summary>
    /// With isPost false the pairs are joined with no separator, so {a=1, b=2} gives "a=1b=2"; a
    /// null table gives an empty string.
    /// </summary>
    public static string normalizeParameters(Hashtable param, bool isPost = false)
    {
        if (param == null)
        {
            return string.Empty;
        }

        // 使用如下比较器进行序列化，解决如下问题：
        // 在ios平台上string.Compare("-", "_", StringComparison.Ordinal) > 0
        // 在linux平台上string.Compare("-", "_", StringComparison.Ordinal) < 0
        var comparer = StringComparer.Ordinal;
        ArrayList list = new ArrayList(param.Keys);
        list.Sort(comparer);

        var buf = new StringBuilder();
        String strKey = null;
        for (var i = 0; i < list.Count; i++)
        {
            strKey = list[i].ToString();
            buf.Append(strKey);
            buf.Append("=");
            buf.Append(Convert.ToString(param[strKey]));
            if (isPost && i < (list.Count - 1))
            {
                buf.Append("&");
            }
        }
        return buf.ToString();
    }

    /// <summary>
    /// 获取json格式化转换工具
    /// </summary>
    /// <param name="xxteaString">原始http数据</param>
    /// <returns></returns>
    protected string GetJsonFormXXTea(string xxteaString)
    {
        // If Base64 decoding or decryption throws, the error is only logged and the method returns
        // an empty string.
        if (encoderUTF8 == null) encoderUTF8 = Encoding.UTF8;
        string unity = string.Empty;
        try
        {
            unity = encoderUTF8.GetString(XXTEA.Decrypt(Convert.FromBase64String(xxteaString), encoderUTF8.GetBytes(PELRIMEX_MSG_KEY)));
        }
        catch (Exception e)
        {
            Debug.LogError("GetJsonFormXXTea :" + e.Message);
        }



        return unity;
    }

}
