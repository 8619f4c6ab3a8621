/*
 * Keeps one DataControllerManager instance alive across scene loads and exposes the request URL
 * through getHostStr. Awake stores the first instance in _Instance and destroys the GameObject of
 * any later copy. Start then marks the surviving instance with DontDestroyOnLoad.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 这里是url接口管理
/// 这里是数据请求管理
/// </summary>
public class DataControllerManager : MonoBehaviour
{


    #region  保留字段 由策划生成
    private const string VERSION = "";

    private const string testURL = "http://api.game.example/dev/user/profile";
    #endregion

    public static DataControllerManager _Instance;


    public void Test(DelegatePesponse delegates, Hashtable ht)
    {
    }

    /// <summary>
    /// Only on ERR_OK does it cast the result to TestDataList; if obj is null or of another type,
    /// it logs and returns.
    /// </summary>
    private void testSuccess(DataResultCode code, BaseResponses response, IBaseDataObject obj)
    {
        if (code == DataResultCode.ERR_OK)
        {
            TestDataList data = obj as TestDataList;
            if (data == null)
            {
                UnityEngine.Debug.Log("get data is null !");
                return;
            }

        }
    }

    #region 网络的标示符号用来检测是不是有网络连接。无网时返回对对话框提示用户

    /// <summary>
    /// 调到连接成功时附加的url地址
    /// </summary>
    /// <returns></returns>
    public string getHostStr()
    {
        return testURL;
    }

    #endregion


    #region 生命周期
    void Awake()
    {

        if (_Instance)
        {
            GameObject.Destroy(gameObject);
        }
        else
        {
            _Instance = this;
        }
    }
    void Start()
    {
        DontDestroyOnLoad(this);
    }

#endregion

}
