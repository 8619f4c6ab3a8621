/*
 * Configures a result banner for name-tag tearing and treasure contests. setup picks a base panel
 * sprite and a fixed status text for the given Tearlabel_Image value, and for a tear success it
 * also shows a reward tip. The reward tip reads the first queued NPC's character id, looks up that
 * character's name and the first name-tag config belonging to it, and hands the sprite to
 * UIDialogMgr. The card button group is hidden at the start of every setup call and is shown again
 * only by that success path.
 */
using UnityEngine;

//天台图标动画
public class MoveInItem : MonoBehaviour
{	
	[SerializeField] private GameObject rootGo;					//撕名牌时领取名牌的按钮组
	
    [SerializeField] private UISprite moveInItemBasePanel;		//UI面板
    [SerializeField] private UILabel mTearStateLabelSpt;		//状态显示
	[SerializeField] private UISprite mEnemyHeadIcon;			//敌方图标
	
	[SerializeField] private UISprite CardSpr;			//撕名牌成功时的名牌图片
	[SerializeField] private UILabel tipWord;			//撕名牌成功时的有关提示	
	
	private void showGetCardTip(bool bIsShow)
	{
		if(rootGo != null)
		{
			rootGo.SetActive(bIsShow);
		}
	}
    public void setup(int iType)
    {
		// Cleared first so a banner reused after a success does not keep showing the card group.
		showGetCardTip(false);
		
		int playerIconImage = GameProfile.SharedInstance.GetActiveCharacter().characterId;
		int iconImgNum;
		// Theme 0 takes the ranking head id from character init data; any other theme parses that
		// theme's icon string as an int.
		if(CharacterThemeData.Instance.currentThemeId == 0)
		{
			iconImgNum = LoadConfigMgr.Instance.mDicCharaterInitData[playerIconImage].nRankingHeadID;
		}
		else
		{
			iconImgNum = int.Parse(LoadConfigMgr.Instance.mCharacterThemeConfigData[CharacterThemeData.Instance.currentThemeId].strIcon);
		}
        // Each case sets the base panel and status text; the mystery-box cases also swap the enemy
        // head icon, while tear cases leave it as it was. An unknown type changes nothing besides
        // hiding the card group.
        switch (iType)
        {
            case (int)Tearlabel_Image.TearLabel:
                moveInItemBasePanel.spriteName = "basePanelTear";
				mTearStateLabelSpt.text = "tear_band_label";
                break;
            case (int)Tearlabel_Image.TearSuccessLabel:
				// Called before the panel and text are set, and it returns early if any of its
				// three references is unassigned.
				setupGetCardUI();
			
                moveInItemBasePanel.spriteName = "basePanelTear";
				mTearStateLabelSpt.text = "撕名牌成功";
                break;
            case (int)Tearlabel_Image.TearFailLabel:	//失败
                moveInItemBasePanel.spriteName = "basePanelTear";
				mTearStateLabelSpt.text = "撕名牌失败";
                break;
            case (int)Tearlabel_Image.BallSuccessLabel:		//夺宝成功
                moveInItemBasePanel.spriteName = "basePanelMysteryBox";
				if(mEnemyHeadIcon != null)
				{
					mEnemyHeadIcon.spriteName = "mysteryboxIcon";
				}
				mTearStateLabelSpt.text = "夺宝成功";
                break;
            case (int)Tearlabel_Image.BallFailLabel:		//夺宝失败
                moveInItemBasePanel.spriteName = "basePanelMysteryBox";
				if(mEnemyHeadIcon != null)
				{
					mEnemyHeadIcon.spriteName = "MysteryBoxFailIcon";
				}
				mTearStateLabelSpt.text = "夺宝失败";
                break;
            case (int)Tearlabel_Image.TearEscapeSuccess:		//逃脱成功
                moveInItemBasePanel.spriteName = "basePanelTear";
				mTearStateLabelSpt.text = "逃脱成功";
				break;
            case (int)Tearlabel_Image.TearEscapeFailLabel:
                moveInItemBasePanel.spriteName = "basePanelTear";
				mTearStateLabelSpt.text = "逃脱失败";
                break;
            default:
                break;
        }
    }		
	
	private void setupGetCardUI()
	{
		if(rootGo == null || CardSpr == null || tipWord == null)
		{
			return;
		}
		int playerId = 0;
		CharacterInitData charaterData = null;
		// Only the first queued NPC is considered; with no queue, an empty queue or missing stats,
		// playerId stays 0 and no tip is shown.
		if(NPCPlayer.QueuedNPCPlayers != null && NPCPlayer.QueuedNPCPlayers.Count > 0 && NPCPlayer.QueuedNPCPlayers[0].getCurCharacterStats != null)
		{
			playerId = NPCPlayer.QueuedNPCPlayers[0].getCurCharacterStats.characterId;
		}
		// Pelrimex 0 (no opponent), 1001 and 1002 get no name-tag reward tip.
		if(playerId != 0 && playerId != 1001 && playerId != 1002)
		{
			// The group is shown before the character lookup, so an id with no init data leaves it
			// visible with whatever text and sprite it last held.
			showGetCardTip(true);
			LoadConfigMgr.Instance.mDicCharaterInitData.TryGetValue(playerId,out charaterData);
			if(charaterData != null)
			{
				string str = charaterData.characterName + "名牌";
				tipWord.text = str;
				// The key of the first tag config whose nCharacterId matches is used as the goods
				// id; if none matches, CardSpr keeps its previous sprite.
				foreach(var data in LoadConfigMgr.Instance.mCharacterNameTagConfigData)
				{
					if(data.Value.nCharacterId == playerId)
					{
						UIDialogMgr.Instance.SetGoodsItemSprite(PrizeGoodsType.PrizeGoods_NameTag,CardSpr,data.Key,false,false);
						break;
					}
				}
			}
		}			
	}
}
