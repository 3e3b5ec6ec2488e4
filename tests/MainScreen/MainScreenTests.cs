/*
 * Holds the helpers the main-screen test classes share, and tests UI.Instance's gold display and
 * its pond refresh actions against a TestWorld's server. EnterGame and EnterPond bring a world to
 * a ready screen, Record captures every request the server handles, and RefreshTypes and Shown
 * turn that record and the screen's CanvasGroup into plain values to assert on. Each test changes
 * the player or the scene's fish count on the server, acts through a click or a UI.Instance call,
 * then waits with RunUntil for the client to reflect the result.
 */
extern alias server;

using System.Collections.Concurrent;
using System.Linq;
using protobuf;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The main screen (UI), opened by entering the game: the gold, and the starts of the screens and
/// pond actions it holds.
/// </summary>
public class MainScreenTests
{
    /// <summary>Boots, logs in as the guest and waits for the main screen's first frame.</summary>
    internal static void EnterGame(TestWorld world)
    {
        world.Boot();
        world.RunUntil(() => UI.Instance != null, "the main screen");
        // One more frame after the instance appears, so its first frame has run before any test
        // reads or clicks it.
        world.RunFrames(1);
    }

    internal static string UserName(TestWorld world)
    {
        // Single throws unless exactly one player is online, so each world must hold just the one
        // guest login.
        return world.Server.OnlinePlayers.Single().UserName;
    }

    /// <summary>Requests the server handled, in order (it raises them on its own threads).</summary>
    internal static ConcurrentQueue<object> Record(TestWorld world)
    {
        var received = new ConcurrentQueue<object>();
        // The server raises this event on its own threads, which is why the queue is a concurrent
        // one.
        world.Server.Received += (user, id, message) => received.Enqueue(message);
        return received;
    }

    internal static int[] RefreshTypes(ConcurrentQueue<object> received)
    {
        // Keeps only ReqRefreshScene messages and returns their type values in arrival order; the
        // tests below show 0 for the free refresh and 1 for the ad refresh.
        return received.OfType<server::protobuf.ReqRefreshScene>().Select(r => r.type).ToArray();
    }

    internal static bool Shown(UI ui)
    {
        CanvasGroup group = ui.GetComponent<CanvasGroup>();
        // Both must hold: a group at full alpha that lets clicks through still counts as hidden.
        return group.alpha == 1 && group.blocksRaycasts;
    }

    /// <summary>
    /// Enters the game over the pond as scene 1 holds it (the fishing tests' Pond) and waits for
    /// the server's fish and the rod.
    /// </summary>
    internal static void EnterPond(TestWorld world, int fishCount)
    {
        // Set before entering, so the first scene the server sends holds exactly fishCount fish,
        // the number Pond.Ready waits for.
        world.Server.Options.SceneFishCount = fishCount;
        Pond.Enter(world);
        Pond.Ready(world, fishCount);
    }

    [Fact]
    public void TheGoldShownFollowsTheProfile()
    {
        using (var world = new TestWorld())
        {
            EnterGame(world);
            // The shown text is the profile's gold through ToString, so both sides agree right
            // after entering.
            Assert.Equal(world.Server.GetPlayer(UserName(world)).Info.gold.ToString(), UI.Instance.money.text);

            world.Server.ModifyPlayer(UserName(world), p => p.Info.gold = 4321);
            // With no false argument the change reaches the client without a request, and the text
            // follows it.
            world.RunUntil(() => UI.Instance.money.text == "4321", "the new gold shown");
        }
    }

    [Fact]
    public void DuringASaleTheNewGoldShowsOnlyOnceTheCoinsHaveFlown()
    {
        using (var world = new TestWorld())
        {
            EnterGame(world);
            string before = UI.Instance.money.text;
            // What ResultUI does before it sells the fish.
            UI.Instance.autoUpdateGold = false;
            world.Server.ModifyPlayer(UserName(world), p => p.Info.gold = 5555);
            world.RunUntil(() => CacheMgr.Instance.player.playerInfo.gold == 5555, "the profile update");
            // With autoUpdateGold off, the cached profile already holds 5555 but the text keeps
            // the old value.
            Assert.Equal(before, UI.Instance.money.text);

            UI.Instance.GoldAni();
            // After 25 frames the coin animation still runs and the text is unchanged; by 35
            // frames it has shown 5555 and turned autoUpdateGold back on.
            world.RunFrames(25);
            Assert.Equal(before, UI.Instance.money.text);
            world.RunFrames(10);
            Assert.Equal("5555", UI.Instance.money.text);
            Assert.True(UI.Instance.autoUpdateGold);
        }
    }

    [Fact]
    public void TheFreeRefreshFadesThePondAndFillsItWithNewFish()
    {
        using (var world = new TestWorld())
        {
            var received = Record(world);
            EnterPond(world, 6);
            int count = CacheMgr.Instance.player.playerInfo.refresh_scene_count.Value;
            // Changed after entering, so the refreshed pond's 3 fish tell it apart from the first
            // scene's 6.
            world.Server.Options.SceneFishCount = 3;

            Host.Click(UI.Instance.btnRefresh.gameObject);
            world.RunFrames(1);
            // One frame after the click the screen is already hidden and the blur is on for the
            // fade.
            Assert.False(Shown(UI.Instance));
            Assert.True(SimpleBlurEffect.Instance.enabled);
            world.RunUntil(() => Shown(UI.Instance), "the main screen back after the fade");

            Assert.Equal(new[] { 0 }, RefreshTypes(received));
            Assert.Equal(3, GameMap.Instance.actors.Count);
            // The spent refresh arrives with a later profile update, so it is waited for rather
            // than asserted at once.
            world.RunUntil(() => CacheMgr.Instance.player.playerInfo.refresh_scene_count == count - 1, "one refresh spent");
            Assert.False(SimpleBlurEffect.Instance.enabled);
            // A successful refresh shows no message box.
            Assert.True(UIPanelMessageBox.Instance == null);
        }
    }

    [Fact]
    public void WithNoFreeRefreshLeftTheServerRefusesAndSaysWhy()
    {
        using (var world = new TestWorld())
        {
            EnterPond(world, 6);
            world.Server.ModifyPlayer(UserName(world), p => p.Info.refresh_scene_count = 0);
            // The wait makes sure the client holds the zero before the click, so the refusal comes
            // from the server.
            world.RunUntil(() => CacheMgr.Instance.player.playerInfo.refresh_scene_count == 0, "no refresh left");

            Host.Click(UI.Instance.btnRefresh.gameObject);
            world.RunUntil(() => UIPanelMessageBox.Instance != null, "the refusal");
            // The refusal shows tip 3106, and the pond keeps its first 6 fish.
            Assert.Equal(Data.GetTipString(3106), UIPanelMessageBox.Instance.tips.text);
            world.RunUntil(() => Shown(UI.Instance), "the main screen back");
            Assert.Equal(6, GameMap.Instance.actors.Count);
        }
    }

    [Fact]
    public void TheAdRefreshPlaysTheAdThenRefreshesAndStartsItsCooldown()
    {
        using (var world = new TestWorld())
        {
            var received = Record(world);
            EnterPond(world, 6);
            world.Server.Options.SceneFishCount = 2;

            Host.Click(UI.Instance.btnAdRefresh.gameObject);
            // Two frames after the click the screen is hidden while the ad and the fade run.
            world.RunFrames(2);
            Assert.False(Shown(UI.Instance));
            world.RunUntil(() => Shown(UI.Instance), "the main screen back after the fade");
            Assert.Equal(new[] { 1 }, RefreshTypes(received));
            Assert.Equal(2, GameMap.Instance.actors.Count);
            // The cooldown comes with a profile update after the refresh, so it is waited for.
            world.RunUntil(() => CacheMgr.Instance.player.playerInfo.ad_refresh_scene_cd > 0, "the ad cooldown");

            world.RunFrames(1);

            // A second one within the cooldown is refused.
            Host.Click(UI.Instance.btnAdRefresh.gameObject);
            world.RunUntil(() => UIPanelMessageBox.Instance != null, "the refusal");
            // Within the cooldown the click is refused with tip 3107.
            Assert.Equal(Data.GetTipString(3107), UIPanelMessageBox.Instance.tips.text);
        }
    }

    [Fact]
    public void AReelInWhoseLastFishEscapesShowsTheNoticeThenRefreshesAfterTheAd()
    {
        using (var world = new TestWorld())
        {
            var received = Record(world);
            EnterPond(world, 1);
            // Held as a Fish so the Unity null check below can show that the fish's object was
            // destroyed.
            var fish = (Fish)GameMap.Instance.actors[0];
            GraphicRaycaster raycaster = UI.Instance.GetComponentInParent<GraphicRaycaster>();

            // Let go during the hold: the last fish escapes, and nothing replaces it.
            Pond.Cast(world);
            world.RunUntil(() => Pond.Rod.hooked, "the bite");
            Pond.Press();
            // Released only once the fish struggles, so the line is let go mid-fight and the only
            // fish escapes.
            world.RunUntil(() => Pond.State(fish) == BT2.Node_StateMachineFish.EState.Struggle, "the fight");
            Pond.Release();
            world.RunUntil(() => UI.Instance.IsNoneShow(), "the empty-pond notice after the reel-in");
            Assert.True(fish == null);
            // The escaped fish compares equal to null, and while the notice shows, the disabled
            // raycaster blocks input to the screen.
            Assert.False(raycaster.enabled);

            // With no further click, the empty pond leads to an ad refresh of type 1.
            world.RunUntil(() => RefreshTypes(received).Length == 1, "the refresh after the ad");
            Assert.Equal(1, RefreshTypes(received)[0]);
            Assert.False(UI.Instance.IsNoneShow());
            // SceneFishCount is still 1, so the refreshed pond again holds one fish.
            world.RunUntil(() => Shown(UI.Instance) && raycaster.enabled && GameMap.Instance.actors.Count == 1, "the main screen back over the server's fish");
        }
    }

    [Fact]
    public void AReelInWithFishLeftInThePondChangesNothing()
    {
        using (var world = new TestWorld())
        {
            var received = Record(world);
            EnterPond(world, 6);

            Pond.Cast(world);
            Pond.Press();
            // Press and release follow the cast without waiting for a bite.
            Pond.Release();
            world.RunUntil(() => !Player.Instance.isFishing, "the reel-in");
            // Sixty frames after the reel-in give any notice or refresh time to show up; none
            // does, and input stays enabled.
            world.RunFrames(60);
            Assert.False(UI.Instance.IsNoneShow());
            Assert.True(UI.Instance.GetComponentInParent<GraphicRaycaster>().enabled);
            Assert.Empty(RefreshTypes(received));
        }
    }
}
