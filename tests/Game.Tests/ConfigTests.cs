/*
 * Checks that the config loader fills its tables. After the preload coroutine runs, every public
 * collection field of LoadConfigMgr must hold rows, except those listed as having no loader or as
 * loaded on demand. After each parameterless Load method is called, only the no-loader tables may
 * stay empty. A second test points the resources directory at one written CSV to check how a bad
 * cell and a missing file are read.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ConfigTests : EngineTest
    {
        // Tables with no loader at all.
        static readonly string[] NoLoader = { "mDicWeaponInitData", "mDicUpWeaponAddPropertyData", "mDicEnemyDropData", "mDicEnemyConfigData" };
        // Tables that their screens load on demand, not the preload.
        static readonly string[] OnDemand = { "mDicModelUnLockConditionData", "mDicLevelAwardConfigData", "mDicLevelConsumeConfigData",
            "mDicTiTongAwardConfigData", "mPvpLevelConfigData", "mCreateRoadConfigs", "mResurrectDropConfigData", "mTipsConfigData",
            "mPVPRandomNames", "mDicDropRateConfig" };

        static string EmptyTables(LoadConfigMgr cfg, string[] except)
        {
            // Yields the comma-joined names of public instance collection fields, outside
            // `except`, whose Count is 0. An empty string means no table is empty, and a failed
            // assertion shows the empty tables by name.
            return string.Join(",", typeof(LoadConfigMgr).GetFields(BindingFlags.Public | BindingFlags.Instance)
                .Where(f => typeof(ICollection).IsAssignableFrom(f.FieldType) && !except.Contains(f.Name))
                .Where(f => ((ICollection)f.GetValue(cfg)).Count == 0)
                .Select(f => f.Name));
        }

        [Fact]
        public void PreloadFillsEveryTableFromResources()
        {
            ConfigPreLoad preload = new GameObject("PreLoad").AddComponent<ConfigPreLoad>();
            preload.StartCoroutine(preload.StartPreLoad());
            // The preload coroutine gets 0.1 s of game time before the tables are read.
            Run(0.1f);

            LoadConfigMgr cfg = LoadConfigMgr.Instance;
            Assert.Equal("", EmptyTables(cfg, NoLoader.Concat(OnDemand).ToArray()));
            Assert.True(cfg.mDicItemData.ContainsKey(1001));

            // The loaders that screens call later find their tables too.
            foreach (MethodInfo m in typeof(LoadConfigMgr).GetMethods().Where(m => m.Name.StartsWith("Load") && m.GetParameters().Length == 0))
                m.Invoke(cfg, null);
            Assert.Equal("", EmptyTables(cfg, NoLoader));
        }

        [Fact]
        public void BadCellReadsAsZeroAndMissingTableStaysEmpty()
        {
            string dir = Path.Combine(DataDir, "Resources");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "Item.csv"), "ItemID,ItemName,itemType\n1001,Coin,x1\n");
            Environment.SetEnvironmentVariable("GAME_RESOURCES_DIR", dir);
            // The reset comes after the variable is set, so the engine starts again with the new
            // directory.
            Engine.Reset();

            LoadConfigMgr cfg = new LoadConfigMgr();
            cfg.LoadItemData();
            // The itemType cell "x1" is not a number; it reads as 0 and the row still loads.
            Assert.Equal(0, cfg.mDicItemData[1001].nItemType);
            Assert.Equal("Coin", cfg.mDicItemData[1001].strItemName);

            // The directory holds only Item.csv, so this table has no file and its dictionary
            // stays empty.
            cfg.LoadCharacterInitConfig();
            Assert.Empty(cfg.mDicCharaterInitData);
        }
    }
}
