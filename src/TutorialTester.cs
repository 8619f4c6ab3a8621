/*
 * Trigger that, while level 300001's or 300002's stats have bIsFirstPass set, shows tutorial hints
 * when an object on the configured layer enters, and deactivates itself once both records exist
 * with that flag cleared.
 */
using UnityEngine;

public class TutorialTester : MonoBehaviour {

	public LayerMask layerMask;
    
    void OnTriggerEnter(Collider other)
    {
        // Converts the layer index into a one-bit mask. Testing with equality means layerMask must
        // hold exactly this one layer, so a mask with several layers never matches.
        int objLayer = 1 << other.gameObject.layer;
        if (objLayer == layerMask.value)
        {
            LevelStats data = GameProfile.SharedInstance.Player.mLevelDataMgr.GetLevelStatsByLevelId(300001);
            // Short-circuit evaluation keeps a missing (null) stats record from being read.
            if (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Fuben && data != null && data.bIsFirstPass)
            {
                EnemyColliderType tempItem = other.GetComponent<EnemyColliderType>();
                if (tempItem != null)
                {
                    // The collider type picks the swipe direction shown; any other type shows
                    // nothing.
                    switch (tempItem.colliderType)
                    {
                        case ColliderType.jump:
                            {
                                IngameUIMgr.Instance.OpenTutorialUI(TouchDirection.eUp);
                            }
                            break;
                        case ColliderType.slide:
                            {
                                IngameUIMgr.Instance.OpenTutorialUI(TouchDirection.eDown);
                            }
                            break;
                        case ColliderType.turnToLeft:
                            {
                                IngameUIMgr.Instance.OpenTutorialUI(TouchDirection.eLeft);

                            }
                            break;
                        case ColliderType.turnToRight:
                            {
                                IngameUIMgr.Instance.OpenTutorialUI(TouchDirection.eRight);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }

            LevelStats tempX = GameProfile.SharedInstance.Player.mLevelDataMgr.GetLevelStatsByLevelId(300002);
            // Level 300002 gets its own tip only while it is the level being played and its
            // first-pass flag is still set.
            if (GameLevelMgr.SharedInstance.LevelToPlay == 300002 && tempX != null && tempX.bIsFirstPass && GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Fuben)
            {
                IngameUIMgr.Instance.mTurorialUI.TTTips();
            }

            // Both records must exist. If either is null, the trigger stays active and keeps
            // running these checks.
            if (data != null && tempX != null && !data.bIsFirstPass && !tempX.bIsFirstPass)
            {
                gameObject.SetActive(false);
            }
        }
        
        
    }
}
