extern alias server;

using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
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
        world.RunFrames(1);
    }

    internal static string UserName(TestWorld world)
    {
        return world.Server.OnlinePlayers.Single().UserName;
    }

    /// <summary>Requests the server handled, in order (it raises them on its own threads).</summary>
    internal static ConcurrentQueue<object> Record(TestWorld world)
    {
        var received = new ConcurrentQueue<object>();
        world.Server.Received += (user, id, message) => received.Enqueue(message);
        return received;
    }

    internal static int[] RefreshTypes(ConcurrentQueue<object> received)
    {
        return received.OfType<server::protobuf.ReqRefreshScene>().Select(r => r.type).ToArray();
    }

    internal static bool Shown(UI ui)
    {
        CanvasGroup group = ui.GetComponent<CanvasGroup>();
        return group.alpha == 1 && group.blocksRaycasts;
    }

    /// <summary>
    /// The pond as scene 1 holds it, as far as the refresh and the empty-pond check reach: the main
    /// camera with its blur, the GameMap, and the player with a rod that can be reset. GameMap and
    /// Player are disabled so that their own starts (entering the pond, readying the rod), which
    /// belong to the fishing round, do not run; their Awake has run.
    /// </summary>
    internal static GameMap StandInPond()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        SimpleBlurEffect blur = camera.AddComponent<SimpleBlurEffect>();
        blur._Material = new Material();
        blur.enabled = false;

        GameMap map = new GameObject("GameMap").AddComponent<GameMap>();
        map.enabled = false;
        map.fishSpwanPos = new[] { new GameObject("SpawnPos").transform };

        FishingRod rod = new GameObject("Rod").AddComponent<FishingRod>();
        rod.fishingFloat = new GameObject("Float").AddComponent<FishingFloat>();
        rod.fishingFloat.model = new GameObject("FloatModel");
        Rope rope = new GameObject("Rope").AddComponent<Rope>();
        GameObject line = new GameObject("Line");
        line.transform.SetParent(rope.transform, false);
        rope.line = line.AddComponent<LineRenderer>();
        rope.rod = rod;
        rod.rope = rope;
        // Made by Init from the rod's data: the float's ripple effect.
        typeof(FishingRod).GetField("floatFx", BindingFlags.NonPublic | BindingFlags.Instance)
            .SetValue(rod, new GameObject("FloatFx"));
        Player player = new GameObject("Player").AddComponent<Player>();
        player.enabled = false;
        player.rod = rod;
        return map;
    }

    [Fact]
    public void TheGoldShownFollowsTheProfile()
    {
        using (var world = new TestWorld())
        {
            EnterGame(world);
            Assert.Equal(world.Server.GetPlayer(UserName(world)).Info.gold.ToString(), UI.Instance.money.text);

            world.Server.ModifyPlayer(UserName(world), p => p.Info.gold = 4321);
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
            Assert.Equal(before, UI.Instance.money.text);

            UI.Instance.GoldAni();
            world.RunFrames(25);
            Assert.Equal(before, UI.Instance.money.text);
            world.RunFrames(10);
            Assert.Equal("5555", UI.Instance.money.text);
            Assert.True(UI.Instance.autoUpdateGold);
        }
    }

    [Fact]
    public void TheFreeRefreshFadesThePondAndAsksForNewFish()
    {
        using (var world = new TestWorld())
        {
            world.Server.Options.SceneFishCount = 0;
            var received = Record(world);
            EnterGame(world);
            StandInPond();
            world.RunFrames(1);
            int count = CacheMgr.Instance.player.playerInfo.refresh_scene_count.Value;

            Host.Click(UI.Instance.btnRefresh.gameObject);
            world.RunFrames(1);
            Assert.False(Shown(UI.Instance));
            Assert.True(SimpleBlurEffect.Instance.enabled);
            world.RunUntil(() => Shown(UI.Instance), "the main screen back after the fade");

            Assert.Equal(new[] { 0 }, RefreshTypes(received));
            world.RunUntil(() => CacheMgr.Instance.player.playerInfo.refresh_scene_count == count - 1, "one refresh spent");
            Assert.False(SimpleBlurEffect.Instance.enabled);
            Assert.True(UIPanelMessageBox.Instance == null);
        }
    }

    [Fact]
    public void WithNoFreeRefreshLeftTheServerRefusesAndSaysWhy()
    {
        using (var world = new TestWorld())
        {
            EnterGame(world);
            world.Server.ModifyPlayer(UserName(world), p => p.Info.refresh_scene_count = 0);
            world.RunUntil(() => CacheMgr.Instance.player.playerInfo.refresh_scene_count == 0, "no refresh left");
            StandInPond();
            world.RunFrames(1);

            Host.Click(UI.Instance.btnRefresh.gameObject);
            world.RunUntil(() => UIPanelMessageBox.Instance != null, "the refusal");
            Assert.Equal(Data.GetTipString(3106), UIPanelMessageBox.Instance.tips.text);
            world.RunUntil(() => Shown(UI.Instance), "the main screen back");
        }
    }

    [Fact]
    public void TheAdRefreshPlaysTheAdThenRefreshesAndStartsItsCooldown()
    {
        using (var world = new TestWorld())
        {
            world.Server.Options.SceneFishCount = 0;
            var received = Record(world);
            EnterGame(world);
            StandInPond();
            world.RunFrames(1);

            Host.Click(UI.Instance.btnAdRefresh.gameObject);
            world.RunFrames(2);
            Assert.False(Shown(UI.Instance));
            world.RunUntil(() => Shown(UI.Instance), "the main screen back after the fade");
            Assert.Equal(new[] { 1 }, RefreshTypes(received));
            world.RunUntil(() => CacheMgr.Instance.player.playerInfo.ad_refresh_scene_cd > 0, "the ad cooldown");

            world.RunFrames(1);

            // A second one within the cooldown is refused.
            Host.Click(UI.Instance.btnAdRefresh.gameObject);
            world.RunUntil(() => UIPanelMessageBox.Instance != null, "the refusal");
            Assert.Equal(Data.GetTipString(3107), UIPanelMessageBox.Instance.tips.text);
        }
    }

    [Fact]
    public void AReelInThatLeavesThePondEmptyShowsTheNoticeThenRefreshesAfterTheAd()
    {
        using (var world = new TestWorld())
        {
            world.Server.Options.SceneFishCount = 0;
            var received = Record(world);
            EnterGame(world);
            StandInPond();
            world.RunFrames(1);
            GraphicRaycaster raycaster = UI.Instance.GetComponentInParent<GraphicRaycaster>();

            Player.Instance.onPullUpRod();
            world.RunFrames(5);
            Assert.True(UI.Instance.IsNoneShow());
            Assert.False(raycaster.enabled);

            world.RunUntil(() => RefreshTypes(received).Length == 1, "the refresh after the ad");
            Assert.Equal(1, RefreshTypes(received)[0]);
            Assert.False(UI.Instance.IsNoneShow());
            world.RunUntil(() => Shown(UI.Instance) && raycaster.enabled, "the main screen back");
        }
    }

    [Fact]
    public void AReelInWithFishLeftInThePondChangesNothing()
    {
        using (var world = new TestWorld())
        {
            var received = Record(world);
            EnterGame(world);
            GameMap map = StandInPond();
            map.AddActor(new GameObject("Fish").AddComponent<GameActor>());
            world.RunFrames(1);

            Player.Instance.onPullUpRod();
            world.RunFrames(60);
            Assert.False(UI.Instance.IsNoneShow());
            Assert.True(UI.Instance.GetComponentInParent<GraphicRaycaster>().enabled);
            Assert.Empty(RefreshTypes(received));
        }
    }
}
