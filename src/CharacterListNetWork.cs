/*
 * Fetches a server-ordered list of character IDs and builds the ordered Characters list from the
 * profile's characters. DownloadNow posts the request, and the response fills mCharacterIdList.
 * UpdateCharacterList then builds Characters, and falls back to local rules when no IDs have
 * arrived. UpdateCharacterListWithNameTag and ContainCharById read Characters, so
 * UpdateCharacterList must have run before them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CharacterListNetWork : ISingleton<CharacterListNetWork>
{
    /// <summary>
    /// Keeps a second request from being posted while one is in flight. The callback clears it on
    /// every outcome, including a null response.
    /// </summary>
    private bool isDownloading = false;

    string CharacterList_Url = GlobalConfig.SERVER_URL + "common/characterConfig";

    public int[]    mCharacterIdList;

    public List<CharacterStats> Characters;

    public  void DownloadNow()
    {
        if (!isDownloading)
        {
            Hashtable hashTable = new Hashtable();
            hashTable.Add("channel_id", SkyNet.getChannelId());
            hashTable.Add("plat_id", GlobalConfig.PlatformID);
            hashTable.Add("uid", PlayerInfoDataMgr.g_Udid.ToString());
            hashTable.Add("version", GlobalConfig.GetVersion());

            LoadingNetDataMgr.shareInstance().PostMessage(CharacterList_Url, DelegateAnnouncementData, hashTable);
            isDownloading = true;
        }
    }

    void DelegateAnnouncementData(Hashtable ht)
    {
        if (ht == null)
        {
            Debug.LogError("got not response from server for character list.");
        }
        else
        {
            // Only error_code 0 with non-null data replaces mCharacterIdList. On any other
            // response the previous list is kept.
            if (int.Parse(ht["error_code"].ToString()) == 0)
            {
                JSONReader jr = new JSONReader();
                if (ht["data"] != null)
                {
                    string str = ht["data"].ToString();

                    // The server list is a '|' separated string of character pelrimex.
                    mCharacterIdList = SerializeUtil.GetListBySplit<int>(str, '|');
                }
            }
            else
            {
                Debug.LogError("got response from server for announcement with error_code : " + ht["error_code"].ToString());
            }
        }

        isDownloading = false;
    }

    public bool ContainCharById(int charid)
    {
        foreach (CharacterStats item in Characters)
        {
            if (item.characterId == charid)
            {
                return true;
            }
        }
        return false;
    }

    public void UpdateCharacterList()
    {
        Characters = getCharStatsList();
    }

    /// <summary>
    /// For each exchangeable character, moves it into the slot right after the active character. If
    /// it already sits there, the whole method returns and later IDs are not processed.
    /// </summary>
    public void UpdateCharacterListWithNameTag()
    {
        if (CharacterNameTagMgr.CurrentCanExchangeNum <= 0)
        {
            return;
        }

        foreach (int charId in CharacterNameTagMgr.CanExchangeCharacterIdList)
        {
            int targetIndex = 0;        //if invalid target is 0 
            int currentIndex = 0;

            // One pass finds both the target and the active character. Either one that is not
            // found keeps index 0.
            for (int i = 0; i < Characters.Count; i++)
            {
                if (Characters[i].characterId == charId)
                {
                    targetIndex = i;
                }
                else if (Characters[i].characterId == GameProfile.SharedInstance.Player.activePlayerCharacter)
                {
                    currentIndex = i;
                }
            }

            if (NextIndex(currentIndex) == targetIndex)
            {
                return;
            }

            // Example: with [A active, B, C exchangeable], currentIndex is 0 and targetIndex is 2.
            // NextIndex(0) is 1, not 2. The first non-exchangeable slot after A is B at 1, so
            // slots 2 and 1 swap, giving [A, C, B].
            switchList(targetIndex, FindNextNoneTagItem(currentIndex));
           
        }
    }

    /// <summary>
    /// Walks circularly from the slot after currentIndex to the first character that cannot be
    /// exchanged. If every other slot is exchangeable, the loop comes back to currentIndex and
    /// returns it.
    /// </summary>
    private int FindNextNoneTagItem(int currentIndex)
    {
        int i = NextIndex(currentIndex);
        for (; i != currentIndex; i = NextIndex(i))
        {
            if (!CharacterNameTagMgr.CanCurrentCharIdExchange(Characters[i].characterId))
            {
                return i;
            }
        }
        return i;
    }

    /// <summary>
    /// Wraps to 0 past the end. On an empty list it always returns 0.
    /// </summary>
    private int NextIndex(int index)
    {
        index++;
        if (index >= Characters.Count)
        {
            index = 0;
        }
        return index;
    }

    /// <summary>
    /// Does nothing when either index is out of range, for example on an empty list.
    /// </summary>
    private void switchList(int index1, int index2)
    {
        if ( Characters.Count <= index1 || Characters.Count <= index2)
        {
            return;
        }
        CharacterStats item = Characters[index1];
        Characters[index1] = Characters[index2];
        Characters[index2] = item;
    }

    /// <summary>
    /// Keeps characters that are unlocked, limited or flagged mIsShow, in profile order.
    /// </summary>
    private List<CharacterStats> getDefaultCharacters()
    {
        List<CharacterStats> listStatus = new List<CharacterStats>();
        foreach (CharacterStats char_stas in GameProfile.SharedInstance.Characters)
        {
            if (!char_stas.unlocked && !char_stas.limited && !char_stas.mIsShow)
            {
                continue;
            }

            listStatus.Add(char_stas);
        }
        return listStatus;
    }

    /// <summary>
    /// Server IDs come first, in server order. Only IDs whose decimal text occurs in the fixed ID
    /// string and that exist in the profile are kept. Remaining unlocked or limited profile
    /// characters follow in profile order. Unlike the fallback, mIsShow is not checked here.
    /// </summary>
    private List<CharacterStats> getCharStatsList()
    {
        if (mCharacterIdList == null || mCharacterIdList.Length == 0)
        {
            return getDefaultCharacters();
        }

        List<CharacterStats> charStatus = new List<CharacterStats>();
        foreach (int cId in mCharacterIdList)
        {
            if ("1001,1004,1006,1007,1008".IndexOf(cId.ToString()) == -1)
            {
                continue;
            }
            foreach (CharacterStats item in GameProfile.SharedInstance.Characters)
            {
                if (item.characterId == cId)
                {
                    charStatus.Add(item);
                    break;
                }
            }
        }

        foreach (CharacterStats item in GameProfile.SharedInstance.Characters)
        {
            if (!charStatus.Contains(item))
            {
                if (item.unlocked || item.limited)
                {
                    charStatus.Add(item);
                }
            }
        }

        return charStatus;
    }


}
