/*
 * Writes two fish tags into the server player without pushing them, has the client ask for the tag
 * list, and opens the collection screen over the result. The tests read each quality column's
 * cells and counters, and click cells to open the detail pane with its 3D model and effects. They
 * also check which clicks send a detail request to the server. The main screen is hidden while the
 * collection is open and shown again when it closes.
 */
extern alias server;

using Eel.UGUI;
using UnityEngine;
using Xunit;
using Tests.Screens6;
using ServerTag = server::protobuf.FishTagInfo;
using ServerDetail = server::protobuf.ReqDetailFishTag;

/// <summary>The collection screen (CollectUI) over the fish tags the server keeps.</summary>
public class CollectTests
{
    /// <summary>
    /// Owns the shiny kind of 鲫鱼 (state 2, red dot) and 鲤鱼 (state 1, no red dot), then opens
    /// the collection once the list has arrived.
    /// </summary>
    static UICollectUIView Open(Screens6Session s)
    {
        s.World.Server.ModifyPlayer(s.UserName, p =>
        {
            // State 2 is the shiny kind and red_dot 1 the unseen mark. Count, time and place fill
            // the detail pane.
            p.FishTags[1000101] = new ServerTag { config_id = 1000101, state = 2, red_dot = 1, count = 3, time = "2026-12-01 10:00", place = "湖边" };
            p.FishTags[1000103] = new ServerTag { config_id = 1000103, state = 1, red_dot = 0, count = 1 };
        }, push: false);
        CacheMgr.Instance.bagCache.SendFishTagList();
        s.World.RunUntil(() => CacheMgr.Instance.bagCache.GetaFishTag(1000103) != null, "the fish tags");
        CollectUI.Open();
        s.World.RunFrames(2);
        return CollectUI.Instance.GetComponent<UICollectUIView>();
    }

    /// <summary>
    /// Cells sit in the column's grid in order, so index 0 is the first fish of that quality.
    /// </summary>
    static UIFishItemView Cell(UICategoryItemView category, int i)
    {
        return category.content_gridlayoutgroup.transform.GetChild(i).GetComponent<UIFishItemView>();
    }

    [Fact]
    public void CollectionShowsTheColumnsAndAnOwnedFishsDetailAndCloses()
    {
        using (var s = new Screens6Session())
        {
            UICollectUIView view = Open(s);
            Assert.False(MainScreenTests.Shown(UI.Instance));

            // Quality 0: 鲫鱼 (owned in its shiny kind, so shown as 闪光鲫鱼) and 草鱼 (not owned).
            UICategoryItemView white = view.scrollview2_viewport_content_categoryitem_uicategoryitemview;
            UIFishItemView shiny = Cell(white, 0), unowned = Cell(white, 1);
            Assert.Equal("闪光鲫鱼", shiny.name_text.text);
            Assert.True(shiny.sanguang_image.gameObject.activeSelf);
            Assert.True(shiny.redpos_image.gameObject.activeSelf);
            Assert.NotNull(shiny.icon_image.sprite);
            Assert.Equal(Color.white, shiny.icon_image.color);
            Assert.Equal("草鱼", unowned.name_text.text);
            Assert.False(unowned.sanguang_image.gameObject.activeSelf);
            // Unowned fish are drawn as a dark silhouette: black at an alpha of 55/255.
            Assert.Equal(new Color(0, 0, 0, 55.0f / 255), unowned.icon_image.color);
            // The counter is owned over total for the column. One of two here puts the slider at
            // 0.5.
            Assert.Equal("1/2", white.slider_value_text.text);
            Assert.Equal(0.5f, white.slider_slider.value);

            UICategoryItemView green = view.scrollview2_viewport_content_categoryitem2_uicategoryitemview;
            Assert.Equal("鲤鱼", Cell(green, 0).name_text.text);
            Assert.False(Cell(green, 0).redpos_image.gameObject.activeSelf);
            Assert.Equal("1/2", green.slider_value_text.text);
            Assert.Equal("0/1", view.scrollview2_viewport_content_categoryitem3_uicategoryitemview.slider_value_text.text);
            Assert.Equal("0/1", view.scrollview2_viewport_content_categoryitem4_uicategoryitemview.slider_value_text.text);
            // The total counts the fish owned in their shiny kind.
            Assert.Equal("1/6", view.total_slider_value_text.text);
            Assert.False(view.detail_image.gameObject.activeSelf);

            // Clicking an owned cell opens the detail pane at once, filled with the count, time
            // and place from its tag.
            Host.Click(shiny.gameObject);
            Assert.True(view.detail_image.gameObject.activeSelf);
            Assert.Equal("闪光鲫鱼", view.detail_text_text.text);
            Assert.Equal("3", view.detail_scrollview_viewport_content_v1_text.text);
            Assert.Equal("2026-12-01 10:00", view.detail_scrollview_viewport_content_v2_text.text);
            Assert.Equal("2", view.detail_scrollview_viewport_content_v3_text.text);
            Assert.Equal("湖边", view.detail_scrollview_viewport_content_v4_text.text);
            // The fish model is placed under Camera/Pos and moved to the UI layer. The shiny kind
            // gets Fx_ShanGuangYu first among two effects.
            Transform pos = view.detail_image.transform.Find("Camera/Pos");
            Assert.Equal(1, pos.childCount);
            Assert.StartsWith("fish_111", pos.GetChild(0).name);
            Assert.Equal(LayerMask.NameToLayer("UI"), pos.GetChild(0).gameObject.layer);
            Transform eff = view.detail_image.transform.Find("Eff");
            Assert.StartsWith("Fx_ShanGuangYu", eff.GetChild(0).name);
            Assert.Equal(2, eff.childCount);
            // The red dot goes off locally on the click, and one detail request carries the tag's
            // config id.
            Assert.False(shiny.redpos_image.gameObject.activeSelf);
            s.World.RunUntil(() => s.Sent<ServerDetail>(PBProtocol.PBProtocol.ReqDetailFishTag).Count == 1, "ReqDetailFishTag");
            Assert.Equal(1000101, s.Sent<ServerDetail>(PBProtocol.PBProtocol.ReqDetailFishTag)[0].config_id);

            Host.Click(view.closebutton_button.gameObject);
            s.World.RunFrames(1);
            Assert.True(CollectUI.Instance == null);
            // Closing destroys the collection and shows the main screen again.
            Assert.True(MainScreenTests.Shown(UI.Instance));
        }
    }

    [Fact]
    public void UnownedFishShowsTheTipAndNoDetail()
    {
        using (var s = new Screens6Session())
        {
            UICollectUIView view = Open(s);
            // The fourth column's first fish has no tag, so the click only shows the tip.
            Host.Click(Cell(view.scrollview2_viewport_content_categoryitem4_uicategoryitemview, 0).gameObject);

            Assert.Equal("还没有钓到这种鱼", PanelTip.Instance.GetComponent<UIPanelTipView>().image_tip_text.text);
            Assert.False(view.detail_image.gameObject.activeSelf);
        }
    }

    [Fact]
    public void RedDotIsReportedOnceAndAFishWithoutOneSendsNothing()
    {
        using (var s = new Screens6Session())
        {
            UICollectUIView view = Open(s);
            UIFishItemView shiny = Cell(view.scrollview2_viewport_content_categoryitem_uicategoryitemview, 0);
            UIFishItemView plain = Cell(view.scrollview2_viewport_content_categoryitem2_uicategoryitemview, 0);

            // 鲤鱼 has red_dot 0, so opening it must not send a detail request.
            Host.Click(plain.gameObject);
            Assert.Equal("鲤鱼", view.detail_text_text.text);
            // A plain quality-1 fish gets the green effects, in place of the ones shown before.
            Transform eff = view.detail_image.transform.Find("Eff");
            Assert.Equal(2, eff.childCount);
            Assert.StartsWith("FX_UI_ChangZhu_Green", eff.GetChild(0).name);
            Host.Click(view.detail_closebutton_button.gameObject);
            Assert.False(view.detail_image.gameObject.activeSelf);

            Host.Click(shiny.gameObject);
            // A second click on the same fish replaces the model rather than adding another.
            Host.Click(shiny.gameObject);
            Assert.Equal(1, view.detail_image.transform.Find("Camera/Pos").childCount);
            // Once the server has cleared the dot, five more frames let any extra request arrive.
            // Only the first shiny click may have sent one.
            s.World.RunUntil(() => s.World.Server.GetPlayer(s.UserName).FishTags[1000101].red_dot == 0, "the red dot cleared on the server");
            s.World.RunFrames(5);
            Assert.Single(s.Sent<ServerDetail>(PBProtocol.PBProtocol.ReqDetailFishTag));
        }
    }
}
