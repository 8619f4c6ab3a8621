/*
 * Lets the player pick a face. Each button is named by its index, and a click moves the selection
 * flag onto it and stores that index. OnEnable starts from SetNamePage's FaceIndex unless it is
 * -1. SubmitSelectFace either sends the face with the current nickname through CreateAccount, or
 * hands the index back to SetNamePage.
 */
using UnityEngine;

public class SelectFacePageCS : MonoBehaviour
{
    public GameObject[] allFaceBtn;
    public GameObject faceBtnSelectedFlag;
    int _faceIndexTemp = 0;
    // Use this for initialization
    void Start()
    {
        foreach (GameObject fb in allFaceBtn)
        {
            UIEventListener.Get(fb).onClick += OnClickSelectFaceBtn;
        }
    }

    void OnEnable()
    {
        // -1 keeps the last local choice, which starts at 0.
        if (SetNamePage.Instance.FaceIndex != -1)
        {
            _faceIndexTemp = SetNamePage.Instance.FaceIndex;
        }
        faceBtnSelectedFlag.transform.parent = allFaceBtn[_faceIndexTemp].transform;
        faceBtnSelectedFlag.transform.localPosition = Vector3.zero;
    }

    void OnClickSelectFaceBtn(GameObject bt)
    {
        // The button name must parse as an int equal to its index in allFaceBtn, e.g. "3" selects
        // allFaceBtn[3]. A non-numeric name throws FormatException.
        _faceIndexTemp = int.Parse(bt.name);
        faceBtnSelectedFlag.transform.parent = allFaceBtn[_faceIndexTemp].transform;
        faceBtnSelectedFlag.transform.localPosition = Vector3.zero;
    }

    void SubmitSelectFace()
    {
        if (ISingleton<PVPLogic>.Instance.HasRegisterAccount)
        {
            // Sends the stored nickname and the face as a ushort. On_SetName runs when the reply
            // arrives.
            ISingleton<PVPLogic>.Instance.CreateAccount(ISingleton<PVPLocalData>.Instance.AccountData.nickname, (ushort)_faceIndexTemp, On_SetName);
        }
        else
        {
           
            // Goes back to name entry and then stores the choice on SetNamePage.
            PkPage.Instance.BackToSetNamePage();
            SetNamePage.Instance.FaceIndex = _faceIndexTemp;
        }
    }

    void On_SetName(PvpAccountData account)
    {
        SetNamePage.Instance.On_SetName(account);
        PkPage.Instance.BackToSetNamePage();
    }
}
