/*
 * Holds the help text for the prize-ticket lottery and shows or hides the explanation panel; the
 * close button hides it again.
 */
using UnityEngine;

public class EntityAwardExplainUI : MonoBehaviour {

    public UILabel mExplainLabel;
    public GameObject mCloseBtn;

    private string mText = "如何获取奖券：#1）游戏无尽模式与关卡模式，游戏中获取的神秘宝箱有概率开出[ffff00]奖券[-]。###如何使用奖券：#1）在实物抽奖中，单次使用10张奖券可进行1次抽奖，单次使用100张奖券可进行12次抽奖。###抽到实物奖励怎么兑奖：#1）如果在抽奖中获取了手机、ipad等实物奖励，请拨打客服电话按照客服人员的提示，进行领奖登记，登记成功后等待发奖。";

	void Start () {
        // The close handler is attached once at start, and Open only reactivates the object.
        UIEventListener.Get(mCloseBtn).onClick += OnCloseBtn;
	}

    private void OnCloseBtn(GameObject go) {
        Close();
    }

    public void Open() {
        gameObject.SetActive(true);
    }

    public void Close() {
        gameObject.SetActive(false);
    }
}
