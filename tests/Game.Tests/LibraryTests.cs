using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LibraryTests : EngineTest
    {
        [Fact]
        public void TrackPoolsSpawnDespawnAndReuse()
        {
            GameObject poolRoot = new GameObject("PoolMgr");
            PreLoadTrackBuilder builder = poolRoot.AddComponent<PreLoadTrackBuilder>();
            builder.StartCoroutine(builder.StartPreLoad(poolRoot));
            Run(1f);

            int index = PreLoadTrackBuilder.GetPoolPrefabIndex(eSaveRoadState.eSaveRoadState_Coin, "Coin");
            Transform parent = new GameObject("Piece").transform;
            PrefabPool prefabPool = null;
            Transform coin = PreLoadTrackBuilder.OnSwapPrefab(eSaveRoadState.eSaveRoadState_Coin, index, parent, ref prefabPool);
            Assert.True(coin.gameObject.activeSelf);
            Assert.Same(parent, coin.parent);

            PreLoadTrackBuilder.OnDespawnPrefab(eSaveRoadState.eSaveRoadState_Coin, prefabPool, coin);
            Assert.False(coin.gameObject.activeSelf);
            Assert.Same(PreLoadTrackBuilder.GetPool(eSaveRoadState.eSaveRoadState_Coin).transform, coin.parent);

            Assert.Same(coin, PreLoadTrackBuilder.OnSwapPrefab(eSaveRoadState.eSaveRoadState_Coin, index, parent, ref prefabPool));
        }

        [Fact]
        public void FreeSkillUsesSurviveASaveAndReload()
        {
            CommonSkillDataMgr mgr = new CommonSkillDataMgr();
            mgr.DeserializeCommonSkill();
            int skill = new List<int>(LoadConfigMgr.Instance.mDicIngameEffectValueConfig.Keys)[0];

            // Three free uses, one a run; the count is saved as JSON and read back each time.
            for (int run = 0; run < 3; run++)
            {
                Assert.True(mgr.SubCommonSkillTipOneTime(skill));
                Assert.False(mgr.IsCanTriggerSkillTip(skill));
                mgr = new CommonSkillDataMgr();
                mgr.DeserializeCommonSkill();
            }
            Assert.False(mgr.SubCommonSkillTipOneTime(skill));
        }
    }
}
