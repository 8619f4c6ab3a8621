/*
 * One level button on the world map: it parents itself under an anchor, shows its number with one
 * or two digit meshes, and colours its button and stars from open state and star count.
 * LevelInfoMgr sets LevelId and IsOpen before calling SetStars, which reads IsOpen.
 */
using UnityEngine;

public class LevelItem : MonoBehaviour
{
    public MeshRenderer ButtonMeshRender;
    public MeshRenderer UnitsDigitRender;
    public MeshRenderer tensDigitRenderLeft;
    public MeshRenderer tensDigitRenderRight;
    public GameObject LevelOpenEffect;

    public Material NormalMtl;
    public Material GreyMtl;

    public MeshRenderer[] Stars;

    private int mLevelId = 0;
    private bool mIsOpen = false;
    /// <summary>
    /// Set through ShowStar. LevelInfoMgr reads it to decide whether clicking a closed item shows a
    /// dialog.
    /// </summary>
    private bool _IsEndTipItem = false;

    public int LevelId
    {
        get
        {
            return mLevelId;
        }
        set
        {
            this.mLevelId = value;
        }
    }

    public bool IsOpen
    {
        get
        {
            return mIsOpen;
        }
        set
        {
            this.mIsOpen = value;
        }
    }


    public bool IsEndTipItem
    {
        get
        {
            return _IsEndTipItem;
        }

        set
        {
            _IsEndTipItem = value;
        }
    }

    public void SetMeshRenderMaterial(Material mtr)
    {
        // Logs an error instead of throwing when no renderer is assigned.
        if (ButtonMeshRender != null)
        {
            ButtonMeshRender.material = mtr;
        }
        else
        {
            Debug.LogError("Not find MeshRenderer component !");
        }
    }

    public void SetupLevelItem(Transform parent, int nLevelIndex)
    {

        this.transform.parent = parent;
        this.transform.localPosition = Vector3.zero;
        this.transform.localRotation = Quaternion.identity;

        // Numbers 0 to 9 use the centre mesh, and 10 to 99 are split across the left and right
        // meshes: 27 becomes 2 and 7. Other values leave the digit meshes unchanged.
        // LevelInfoMgr's number materials must already be built.
        if (nLevelIndex >= 0 && nLevelIndex < 10)
        {
            setupUnitsDigitMeshVisible(true);
            UnitsDigitRender.material = LevelInfoMgr.ShareInstance.GetNumberMaterialByNumber(nLevelIndex);
        }
        else if (nLevelIndex >= 10 && nLevelIndex < 100)
        {
            setupUnitsDigitMeshVisible(false);
            //十位
            int tensDigit = nLevelIndex / 10;
            tensDigitRenderLeft.material = LevelInfoMgr.ShareInstance.GetNumberMaterialByNumber(tensDigit);
            //个位
            int unitsDigit = nLevelIndex - tensDigit * 10;
            tensDigitRenderRight.material = LevelInfoMgr.ShareInstance.GetNumberMaterialByNumber(unitsDigit);
        }

    }
    /// <summary>
    /// 设置数字mesh的状态
    /// </summary>
    /// <param name="bIsUnitsDigit">true 为个位</param>
    private void setupUnitsDigitMeshVisible(bool bIsUnitsDigit)
    {

        UnitsDigitRender.gameObject.SetActive(bIsUnitsDigit);
        tensDigitRenderLeft.gameObject.SetActive(!bIsUnitsDigit);
        tensDigitRenderRight.gameObject.SetActive(!bIsUnitsDigit);
    }


    public void SetStars(int nStar)
    {

        // With zero stars, every star turns grey and is visible only when the item is open.
        if (nStar == 0)
        {
            for (int i = 0; i < Stars.Length; i++)
            {
                if (IsOpen)
                {
                    Stars[i].gameObject.SetActive(true);
                }
                else
                {
                    Stars[i].gameObject.SetActive(false);
                }
                Stars[i].material = GreyMtl;
            }
        }
        else
        {
            // The first nStar stars are lit and the rest grey, all visible. With 2 of 3, two are
            // lit and one is grey.
            int nShinyStar = 0;
            for (int i = 0; i < nStar; i++)
            {
                Stars[i].material = NormalMtl;
                Stars[i].gameObject.SetActive(true);
                nShinyStar++;
            }
            for (int i = nShinyStar; i < Stars.Length; i++)
            {
                Stars[i].material = GreyMtl;
                Stars[i].gameObject.SetActive(true);
            }

        }
    }
    /// <summary>
    /// Shows all stars in one material or hides them all, records bIsShow as the end-tip flag, and
    /// always sets the button material.
    /// </summary>
    public void ShowStar(bool bIsShow, bool bIsGray, Material btnMat)
    {
        if (bIsShow == false)
        {
            for (int i = 0; i < Stars.Length; i++)
            {
                Stars[i].gameObject.SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < Stars.Length; i++)
            {
                if (bIsGray)
                {
                    Stars[i].material = GreyMtl;
                }
                else
                {
                    Stars[i].material = NormalMtl;
                }
                Stars[i].gameObject.SetActive(true);
            }
        }
        this.IsEndTipItem = bIsShow;
       
        ButtonMeshRender.material = btnMat;
    }
}
