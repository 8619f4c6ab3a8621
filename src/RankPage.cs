/*
 * Shows a paged PvP ranking list from one of two sources, chosen by tab. Tab clicks and the
 * previous/next buttons set pageIndex and request that page from PVPLogic. Each reply lands in
 * On_RankList, which rebuilds the rows from templete under tabPanel and places the paging buttons.
 * The static _list holds the latest list, and SetList lets other code seed it before Start draws
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankPage : MonoBehaviour
{
    public List<UIToggle> tabBtn;
    public GameObject tabPanel;

    private int selectIndex;
    public GameObject templete;
    public float height = 100f;
    public float offsetTop = 250f;

    /// <summary>
    /// Static, so it is shared by every RankPage and outlives any single instance.
    /// </summary>
    static List<PvpRankData> _list;

    /// <summary>
    /// Request offset is pageIndex * pageSize, so page 2 asks for 25 entries starting at 50.
    /// </summary>
    public static int pageSize = 25;
    int pageIndex = 0;

    public GameObject preBtn;
    public GameObject nextBtn;

    public static void SetList(List<PvpRankData> list)
    {
        _list = list;
    }

    // Use this for initialization
    void Start()
    {
        foreach (UIToggle tab in tabBtn)
        {
            UIEventListener.Get(tab.gameObject).onClick += On_Tab;
        }

        // Draws whatever list was seeded through SetList, at pageIndex 0.
        On_RankList(_list);
    }


    public void Open()
    {
        NGUITools.SetActive(gameObject, true);
        // Opening always resets to the first tab and, through On_Tab, to page 0.
        On_Tab(tabBtn[0].gameObject);
    }

    public void Close()
    {
        NGUITools.SetActive(gameObject, false);
    }

    void Back()
    {
        PkPage.Instance.Open();
    }
    void On_Tab(GameObject btn)
    {
        On_SelectTab(btn);
        // A tab switch drops back to page 0 before fetching.
        pageIndex = 0;
        GetPageData();
    }
    void PrePage()
    {
        pageIndex--;
        if(pageIndex < 0)
        {
            pageIndex = 0;
        }
        GetPageData();
    }

    void NextPage()
    {
        pageIndex++;
        // Capped at 3, so at most four pages (0 to 3), which is entries 0 to 99 at a page size of
        // 25.
        if(pageIndex > 3)
        {
            pageIndex = 3;
        }
        GetPageData();
    }

    void GetPageData()
    {
        // Tab index 1 reads the world ranking. Any other index, including -1, reads RankList.
        if (selectIndex == 1)
        {
            ISingleton<PVPLogic>.Instance.WorldRankList(pageIndex * pageSize, pageSize, On_RankList); 
        }
        else
        {
            ISingleton<PVPLogic>.Instance.RankList(pageIndex * pageSize, pageSize, On_RankList);   
        }
    }

    void On_SelectTab(GameObject btn)
    {
        UIToggle toggle = btn.GetComponent<UIToggle>();
        toggle.value = true;
        // The index is the toggle's position in tabBtn, or -1 if the toggle is not in that list.
        selectIndex = tabBtn.IndexOf(toggle);
    }

    void On_RankList(List<PvpRankData> list)
    {
        _list = list;

        PKRankItem[] allItem = tabPanel.GetComponentsInChildren<PKRankItem>();
        foreach (PKRankItem item in allItem)
        {
            Destroy(item.gameObject);
        }
        // count is the slot number, with y = offsetTop - height * count. With the defaults 250 and
        // 100 the slots sit at 250, 150, 50 and so on, and a visible previous button takes slot 0,
        // pushing the first row to 150.
        int count = 0;
        preBtn.SetActive(false);
        nextBtn.SetActive(false);
        if (pageIndex > 0)
        {
            preBtn.SetActive(true);
            preBtn.transform.parent = tabPanel.transform;
            preBtn.transform.localScale = Vector3.one;
            preBtn.transform.localRotation = Quaternion.Euler(Vector3.zero);
            Vector3 pos = Vector3.zero;
            pos.y = offsetTop - height * count;
			count ++;
            pos.z = -2;
            preBtn.transform.localPosition = pos;
        }
        // A null list leaves only the previous button, if it is shown, and skips the scroll reset.
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            GameObject roleObject = (GameObject)Instantiate(templete);
            roleObject.name = i.ToString();
            roleObject.transform.parent = tabPanel.transform;
            roleObject.transform.localScale = Vector3.one;
            roleObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
            Vector3 pos = Vector3.zero;
            pos.y = offsetTop - height * count;
            count++;
            pos.z = -2;
            roleObject.transform.localPosition = pos;
            PKRankItem item = roleObject.GetComponent<PKRankItem>();
            // The first entry of every returned page gets its credits replaced by the local
            // account's integral. Only row 0 of page 0 is flagged for highlighting.
            if (i == 0 )
            {
                list[i].credits = ISingleton<PVPLocalData>.Instance.AccountData.integral;
            }
            item.Reset(list[i], i == 0 && pageIndex == 0);
        }
        // Next appears only below page 3 when the page came back full. A page of 24 entries hides
        // it. It takes the slot after the last row without advancing count.
        if(pageIndex < 3 && list.Count >= pageSize)
        {
            nextBtn.SetActive(true);
            nextBtn.transform.parent = tabPanel.transform;
            nextBtn.transform.localScale = Vector3.one;
            nextBtn.transform.localRotation = Quaternion.Euler(Vector3.zero);
            Vector3 pos = Vector3.zero;
            pos.y = offsetTop - height * count;
            pos.z = -2;
            nextBtn.transform.localPosition = pos;
        }
        
        UIScrollView scrollView = tabPanel.GetComponent<UIScrollView>();
        scrollView.ResetPosition();
    }
}
