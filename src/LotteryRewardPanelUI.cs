/*
 * Lazily loaded reward dialog. On Start, it fills its single prize item from lottery config id 1
 * and flies it from its current local position to (0, -500, 0) over 3 seconds.
 */
using UnityEngine;

public class LotteryRewardPanelUI : MonoBehaviour
{
    [SerializeField]
    LotteryPrizeItemUI _item;

	static LotteryRewardPanelUI instance;
	
    public static LotteryRewardPanelUI Instance
    {
        get 
        {
			if (instance == null) 
			{
					GameObject go = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_LotteryRewardPanelUI);
					instance = go.GetComponent<LotteryRewardPanelUI>();
			}
			return instance;
        }
    }
    
    // Use this for initialization
    void Start () 
    {
        // Dictionary indexing throws if no entry with id 1 exists.
        _item.init(LoadConfigMgr.Instance.mDicLotteryConfigData[1]);
        _item.startFlying(_item.transform.localPosition, new Vector3(0, -500, 0), 3);
	}
}
