using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
    public class LibraryTests : EngineTest
    {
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
