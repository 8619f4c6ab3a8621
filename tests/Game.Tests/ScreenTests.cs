/*
 * Checks that a TabsMgr given two hand-built tabs shows the first tab's title once its frames have
 * run, and that a tap on the second switches the shared title label and leaves only the second
 * tab's content active.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ScreenTests : EngineTest
    {
        /// <summary>
        /// Builds a tab under the parent with children named TitleLabel (a UILabel holding the
        /// title), LightBackground and ContentShow; the test later finds ContentShow by that name.
        /// </summary>
        static GameObject Tab(Transform parent, string name, string title)
        {
            GameObject tab = new GameObject(name);
            tab.transform.parent = parent;
            GameObject label = new GameObject("TitleLabel");
            label.transform.parent = tab.transform;
            label.AddComponent<UILabel>().text = title;
            new GameObject("LightBackground").transform.parent = tab.transform;
            new GameObject("ContentShow").transform.parent = tab.transform;
            return tab;
        }

        [Fact]
        public void TappingATabShowsItsTitleAndContentOnly()
        {
            GameObject root = new GameObject("Tabs");
            GameObject first = Tab(root.transform, "Daily", "Daily tasks");
            GameObject second = Tab(root.transform, "Stage", "Stage tasks");
            TabsMgr tabs = root.AddComponent<TabsMgr>();
            tabs.tabs.Add(first.transform);
            tabs.tabs.Add(second.transform);
            tabs.ShowTitleLabel = new GameObject("Title").AddComponent<UILabel>();
            // Frames run before the first check, so the title is read only after the manager has
            // had frames to act on the tabs added above.
            Run(0.1f);
            Assert.Equal("Daily tasks", tabs.ShowTitleLabel.text);

            // The tap must be taken as input; after it, only the tapped tab's ContentShow stays
            // active.
            Assert.True(UICamera.Tap(second));
            Assert.Equal("Stage tasks", tabs.ShowTitleLabel.text);
            Assert.True(second.transform.Find("ContentShow").gameObject.activeSelf);
            Assert.False(first.transform.Find("ContentShow").gameObject.activeSelf);
        }
    }
}
