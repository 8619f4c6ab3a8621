/*
 * Polls the server for limit-time character records and marks CharacterStats as limited or not
 * limited. Update counts frames and asks for data every 36000 frames. AskServerData posts the uid
 * and ignores calls while a request is in flight. The response handler stores the records, passes
 * the server time to ServerTime and runs checkLimitData. When a limited character has lost its
 * record, checkLimitData shows a panel and stops. The panel's close callback reruns the check, so
 * only one panel shows at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LimitCharacterController : ISingleton<LimitCharacterController>
{
    // Number of frames between two requests for the limit character data.
    private const int Check_Frame_Count = 36000;

    string URL = GlobalConfig.SERVER_URL + "activity/getLimitRole";
    List<LimitCharacterStruct> data;
    bool isDownloading = false;

    int currentCheckFrame = 0;

    void Update()
    {
        // This counts frames, not seconds: at 60 fps, 36000 frames is 10 minutes. The counter
        // resets only when a request is actually sent.
        currentCheckFrame++;
        if (currentCheckFrame >= Check_Frame_Count)
        {
            AskServerData();
        }
    }

    public void AskServerData()
    {
        if (isDownloading == false)
        {
            Hashtable ht = new Hashtable();
            ht.Add("uid", ISingleton<PVPLocalData>.Instance.UUID);
            DatacontrollerMgr.shareInstance().PostMessage(URL, DelegateLimitCharacterData, ht, true);
            isDownloading = true;
            currentCheckFrame = 0;//restart count
        }
    }

    private void DelegateLimitCharacterData(Hashtable ht)
    {
        uint server_time = 0;
        // The default is local UTC seconds since the Unix epoch, used when the response is missing
        // or reports an error.
        System.TimeSpan span = System.DateTime.Now.ToUniversalTime() - new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
        server_time = (uint)span.TotalSeconds;

        if (ht == null)
        {
            Debug.LogError("got not response from server for limit character data.");
        }
        else if (int.Parse(ht["error_code"].ToString()) == 0)
        {
            JSONReader reader = new JSONReader();
            if (ht["data"] != null)
            {
                System.Collections.ArrayList getData = (System.Collections.ArrayList)ht["data"];
                System.Collections.ArrayList ifGotData = reader.GetArrayFromRawArrayWithType(getData, typeof(LimitCharacterStruct));
                if (ifGotData != null)
                {
                    HandleData(ifGotData);
                }

                // The server's own time replaces the local time only when data is present.
                string timeString = ht["server_time"].ToString();
                server_time = uint.Parse(timeString);

                checkLimitData();
            }
        }
        // Every response path ends here, so isDownloading is cleared and the next poll can post.
        ISingleton<ServerTime>.Instance.checkServerTime(server_time);
        isDownloading = false;
    }

    void HandleData(System.Collections.ArrayList tmp)
    {
        // Replaces all stored records with the latest response.
        if (data == null)
        {
            data = new List<LimitCharacterStruct>();
        }
        data.Clear();
        foreach (LimitCharacterStruct lt in tmp)
        {
            data.Add(lt);
        }
    }

    public void checkLimitData()
    {
        if (ISingleton<ServerTime>.Instance.bShowBoughtLimitCharactering)
        {
            //showing limit character message box now; wait until closed.
            return;
        }

        if (GameController.SharedInstance != null && GameController.SharedInstance.IsRunning)
        {//in game running; so skip limit check
            return;
        }

        foreach (CharacterStats tmp in GameProfile.SharedInstance.Characters)
        {
            int id = tmp.characterId;
            uint min_time = uint.MaxValue;
            int limit_total = 0;
            if (data != null)
            {
                // For each character, scans the records whose config maps to that character and
                // keeps the earliest got_time. limit_total adds the limit_Time of each record that
                // lowered min_time. Example: records with got_time 100 and then 50, each with
                // limit 30, give min 50 and total 60.
                for (int i = 0; i < (int)data.Count; i++)
                {
                    int config_id = data[i].id;
                    LimitCharacterPropConfigData tmp2 = null;
                    if (LoadConfigMgr.Instance.mLimitCharacterPropConfigData.TryGetValue(config_id, out tmp2)
                    && tmp2.nCharacterId == id)
                    {
                        if (data[i].got_time < min_time)
                        {
                            min_time = data[i].got_time;
                            limit_total += tmp2.limit_Time;
                        }
                    }
                }
            }

            // min_time still equal to uint.MaxValue means no record matched this character.
            if (min_time != uint.MaxValue)
            {
                // Only locked, purchasable characters that are not already limited get marked.
                // Their expiry is min_time + limit_total.
                if (tmp.limited == false && tmp.unlocked == false && tmp.unlockCost > 0)
                {
                    ISingleton<ServerTime>.Instance.numToCheckLimitCharacter++;
                    tmp.MarkedAsLimited((int)((long)min_time + limit_total), false);
                }
            }
            else
            {
                // A character that is still locked and still marked limited but has no record
                // left: decrement the count, show the panel, set the flag and return. The
                // remaining characters are checked after OnCloseLimitPanel runs.
                if (tmp.limited == true && tmp.unlocked == false)
                {
                    ISingleton<ServerTime>.Instance.numToCheckLimitCharacter--;
                    //pop up message.
                    LimitCharacterOutOfDataInfoPanelController.Instance.Show(tmp.characterId, OnCloseLimitPanel, true);
                    ISingleton<ServerTime>.Instance.bShowBoughtLimitCharactering = true;

                    tmp.MarkedAsNotLimited();
                    return;
                }
            }

        }
    }

    void OnCloseLimitPanel()
    {
        ISingleton<ServerTime>.Instance.bShowBoughtLimitCharactering = false;
        checkLimitData();//recall self.
    }

}

/// <summary>
/// The shape of one record that JSONReader builds from the response's data array.
/// </summary>
class LimitCharacterStruct : IBaseDataObject
{
    public int id { get; set; }
    public uint limit_time { get; set; }
    public uint got_time { get; set; }
}
