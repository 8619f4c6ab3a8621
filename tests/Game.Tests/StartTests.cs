using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests : EngineTest
    {
        [Fact]
        public void TheFirstSceneGoesFromTheLogoToLoadingTheGameWithTablesAndPoolsFilled()
        {
            // The tables are kept for the process: a new LoadConfigMgr (its private static cleared by reflection, the
            // class offers no reset) shows that this start filled them.
            typeof(LoadConfigMgr).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

            Program.RegisterScenes();
            Application.LoadLevel(Program.FirstScene);
            float bar = 0f;
            for (int frame = 0; frame < 600 && Application.loadedLevelName != Program.GameScene; frame++)
            {
                GameObject slider = GameObject.Find("ProgressBar");
                if (slider != null) bar = slider.GetComponent<UISlider>().value;
                Engine.Step(Program.Dt);
            }

            Assert.Equal(Program.GameScene, Application.loadedLevelName);
            Assert.True(UIDialogMgr.Instance != null);   // the builder of "TheGame" ran (a destroyed one reads as null)
            Assert.InRange(bar, 0.95f, 1f);

            LoadConfigMgr cfg = LoadConfigMgr.Instance;
            Assert.True(cfg.mDicItemData.ContainsKey(1001));
            Assert.NotEmpty(cfg.mDicCharaterInitData);
            Assert.NotEmpty(cfg.mDicPrewarPropConfigData);
            // Every track pool holds one prefab pool per name in its list, and lives on past the scene load.
            for (eSaveRoadState state = 0; state < eSaveRoadState.eSaveRoadState_Max; state++)
            {
                int names = PreLoadTrackBuilder.mDicRoadBaseData[state].Count;
                Assert.True(names > 0, state + " lists no prefab");
                Assert.Equal(names, PreLoadTrackBuilder.GetPool(state)._perPrefabPoolOptions.Count);
            }
        }
    }
}
