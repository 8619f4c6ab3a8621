/*
 * The PVP nickname and face setup page. Awake loads the random name table and pre-fills the input,
 * and Start shows the edit view. SetName sends the typed name and face index to CreateAccount.
 * On_SetName then applies the returned account and switches to the display view. Instance is
 * resolved through PkPage.
 */
using UnityEngine;
using System.Collections.Generic;

public class SetNamePage : MonoBehaviour
{
    /// <summary>
    /// Face sprites indexed by icon id, shared by FaceIndex and GetSpriteNameByIconId.
    /// </summary>
    public static string[] spriteName = new string[] { "Face1", "Face2", "Face3", "Face4", "Face5" };
    public static SetNamePage Instance
    {
        get
        {
            return PkPage.Instance.setNamePageCS;
        }
    }

    public static string GetSpriteNameByIconId(int index)
    {
        // Out-of-range pelrimex are clamped, e.g. 7 gives "Face5" and -1 gives "Face1".
        index = Mathf.Clamp(index, 0, spriteName.Length - 1);
        return spriteName[index];
    }

    int faceIndex;
    public int FaceIndex
    {
        get
        {
            return faceIndex;
        }
        set
        {
            faceIndex = value;
            // The value must be 0 to 4. Unlike GetSpriteNameByIconId, this setter has no clamp.
            faceSprite.spriteName = spriteName[value];
        }
    }

    string playerName = string.Empty;
    public string PlayerName
    {
        get
        {
            return playerName;
        }
        set
        {
            playerName = value;
            // The setter keeps the label in step with the stored name.
            nameLabel.text = value;
        }
    }

    public UISprite faceSprite;
    public UILabel nameLabel;
    public UIInput nameInput;

    public GameObject nameShow;
    public GameObject nameEdit;

    void Awake()
    {
        // The table must be loaded before mPVPRandomNames is read below.
        LoadConfigMgr.Instance.LoadPvpRandomNames();
        randomNames = new List<string>();
        foreach (KeyValuePair<int, string> kVal in LoadConfigMgr.Instance.mPVPRandomNames)
        {
            randomNames.Add(kVal.Value);
        }
        // The input is pre-filled in Awake, before Start switches to the edit view.
        OnRandomName();

    }

    void Start()
    {
        nameShow.SetActive(false);
        nameEdit.SetActive(true);
        Debug.Log("need set name!");
    }

    public void SetName()
    {
        // The face index is narrowed to ushort for the request. On_SetName runs with the returned
        // account.
        ISingleton<PVPLogic>.Instance.CreateAccount(nameInput.value, (ushort)FaceIndex, On_SetName);
    }

    List<string> randomNames;
    /// <summary>
    /// Picks a random name that differs from the one currently typed. The table must contain at
    /// least one other name, otherwise the index into an empty list fails.
    /// </summary>
    public void OnRandomName()
    {
        string curName = nameInput.value;
        List<string> tempRandomNames = new List<string>();
        foreach (string str in randomNames)
        {
            if (str != curName)
            {
                tempRandomNames.Add(str);
            }
        }
        // Random.Range with int arguments excludes the maximum, so any index from 0 to Count - 1
        // can be chosen.
        nameInput.value = tempRandomNames[Random.Range(0, tempRandomNames.Count)];
    }

    public void On_SetName(PvpAccountData account)
    {
        PlayerName = account.nickname;
        FaceIndex = account.icon;
        nameShow.SetActive(true);
        nameEdit.SetActive(false);
    }

    void CancelSetName()
    {
        // With an existing account, the name view comes back. Otherwise the PK page is left and
        // character select opens.
        if (ISingleton<PVPLogic>.Instance.HasRegisterAccount)
        {
            nameShow.SetActive(true);
            nameEdit.SetActive(false);
        }
        else
        {
            PkPage.Instance.gameObject.SetActive(false);
            WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI();
        }
    }

    void ToSetName()
    {
        nameShow.SetActive(false);
        nameEdit.SetActive(true);
        // Editing starts from the current nickname.
        nameInput.value = playerName;
    }

    void ShowFaceSelectPanel()
    {
        PkPage.Instance.ShowSubPage(PkPage.Instance.selectFacePage);
    }

    public void ClearNameInputBox()
    {
        nameInput.value = string.Empty;
    }
    
    public void checkInputNameLength()
    {
        string text = nameInput.value;
        // Length is counted in Encoding.Default bytes, not in characters. With a
        // one-byte-per-character encoding, a 12-letter name is cut to its first 10 letters.
        byte[] nameBytes = System.Text.Encoding.Default.GetBytes(text);
        while (nameBytes.Length > 10)
        {
            text = text.Remove(text.Length - 1, 1);
            nameBytes = System.Text.Encoding.Default.GetBytes(text);
        }
        // Sets both the label and the value, so the input shows the truncated text right away.
        nameInput.label.text = text;
        nameInput.value = text;
    }
}
