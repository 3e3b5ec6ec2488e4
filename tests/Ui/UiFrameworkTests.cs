using System;
using Eel.UGUI;
using protobuf;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Ui
{
    public class PanelA : UIPanelSingletonBase<PanelA>
    {
        public static PanelA OpenFrom(PanelA prefab) { return Open(prefab); }
    }

    public class PanelB : UIPanelSingletonBase<PanelB>
    {
        public static PanelB OpenFrom(PanelB prefab) { return Open(prefab); }
    }

    /// <summary>The UI framework's rules that panels and jobs rely on.</summary>
    [Collection("Engine")]
    public class UiFrameworkTests : IDisposable
    {
        public UiFrameworkTests()
        {
            Host.Reset();
            GameObject canvas = new GameObject("Canvas");
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<GraphicRaycaster>();
            canvas.AddComponent<UIMgr>();
        }

        public void Dispose()
        {
            Host.Reset();
        }

        private static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        [Fact]
        public void CloseAllLeavesEveryInstanceNullAndOpenBuildsAFreshPanel()
        {
            PanelA prefabA = new GameObject("A").AddComponent<PanelA>();
            PanelB prefabB = new GameObject("B").AddComponent<PanelB>();
            PanelA a = PanelA.OpenFrom(prefabA);
            PanelB b = PanelB.OpenFrom(prefabB);
            Assert.NotSame(prefabA, a);
            Assert.Same(a, PanelA.OpenFrom(prefabA));
            Assert.Same(UIMgr.Instance, a.GetComponentInParent<UIMgr>());

            UIMgr.Instance.CloseAll();

            Assert.True(PanelA.Instance == null);
            Assert.True(PanelB.Instance == null);
            Assert.True(b == null);
            Assert.True(prefabA != null);
            PanelA again = PanelA.OpenFrom(prefabA);
            Assert.True(again != null);
            Assert.NotSame(a, again);
        }

        [Fact]
        public void FindFollowsNestedPathsExactlyAndGivesNullWhenMissing()
        {
            GameObject root = new GameObject("Root");
            GameObject fill = Child(Child(Child(root, "Slider"), "Fill Area"), "Fill");
            Image image = fill.AddComponent<Image>();
            Child(root, "bg");
            Text text = Child(root, "Bg").AddComponent<Text>();

            Assert.Same(image, UIUtils.Find<Image>(root.transform, "Slider/Fill Area/Fill"));
            Assert.Same(text, UIUtils.Find<Text>(root.transform, "Bg"));
            Assert.Null(UIUtils.Find<Text>(root.transform, "bg"));
            Assert.Null(UIUtils.Find<Image>(root.transform, "Slider/Fill"));
            Assert.Null(UIUtils.Find<Text>(root.transform, "Slider/Fill Area/Fill"));
        }

        [Fact]
        public void AClickCallsOnlyTheLastHandlerWithItsParam()
        {
            GameObject cell = new GameObject("Cell");
            int first = 0;
            object got = null;
            UIInterfaceScript.AddClickEventTrigger(cell, (GameObject go) => first++);
            UIInterfaceScript.AddClickEventTrigger(cell, (object p) => got = p, "fish 7");

            Assert.True(Host.Click(cell));
            Assert.Equal(0, first);
            Assert.Equal("fish 7", got);
        }

        [Fact]
        public void AdButtonPlaysOnlyWhenEnabledWithNoCooldownNoLoadingAndPlaysLeft()
        {
            UIButtonAd ad = new GameObject("Ad").AddComponent<UIButtonAd>();
            ad.btnClick = ad.gameObject.AddComponent<Button>();

            ad.UpdateState(0);
            Assert.True(ad.btnClick.interactable);
            ad.UpdateState(null);
            Assert.True(ad.btnClick.interactable);
            ad.UpdateState(3.5f);
            Assert.False(ad.btnClick.interactable);
            ad.UpdateState(0, true);
            Assert.False(ad.btnClick.interactable);
            ad.UpdateState(false, 0, false);
            Assert.False(ad.btnClick.interactable);
            ad.UpdateState(true, 0, false);
            Assert.True(ad.btnClick.interactable);
            ad.UpdateState(0, 0, 5, false);
            Assert.False(ad.btnClick.interactable);
            ad.UpdateState(0, 2, 5, false);
            Assert.True(ad.btnClick.interactable);
            ad.SetEnable(false);
            Assert.False(ad.btnClick.interactable);
        }

        [Fact]
        public void BuffRowAddedAtRunTimeBindsItsTexts()
        {
            GameObject row = new GameObject("BuffItem");
            Text name = Child(row, "Name").AddComponent<Text>();
            Text time = Child(row, "Time").AddComponent<Text>();

            UIBuffItemView view = row.AddComponent<UIBuffItemView>();

            Assert.Same(name, view.name_text);
            Assert.Same(time, view.time_text);
        }
    }
}
