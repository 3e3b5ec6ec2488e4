/*
 * Plays fishing rounds in a TestWorld through the Pond helpers: Enter, Ready, Cast, Press,
 * Release, State and Rod. Each test enters the game, readies a pond, and steps frames until the
 * fish's state machine, the rod or the screens reach the expected point. The server is steered
 * through its Options and ModifyPlayer. Its Received event lets a test count the requests the
 * client sent; their ids are named through the extern alias server. Some tests also wrap a single
 * node in a hand-built Node_Root, reset it and Exec it with TestWorld.Step to check how nodes
 * behave across resets and line breaks.
 */
extern alias server;

using System.Linq;
using BT2;
using UnityEngine;
using Xunit;
using static Pond;

/// <summary>
/// The round: the cast, the fish noticing the bait, nibbling and biting, and the reel-in with the
/// stand-in server's answers (ReqFightBreak, ReqFightResult), through the behaviour trees of the data
/// bundle.
/// </summary>
public class FishingRoundTests
{
    /// <summary>One fish in the pond; the line breaks (failRateDown below 0) or never does (100).</summary>
    static Fish OneFish(TestWorld world, bool lineBreaks)
    {
        // One fish is set on the server before entering, and Ready is given the same count.
        world.Server.Options.SceneFishCount = 1;
        Enter(world);
        Ready(world, 1);
        // The change is made on the server's record of this user after entering, so it applies to
        // the fight that follows.
        world.Server.ModifyPlayer(UserName(world), p => p.Info.failRateDown = lineBreaks ? -100 : 100);
        // With one fish in the pond, the first actor is that fish.
        return (Fish)GameMap.Instance.actors[0];
    }

    [Fact]
    public void ARoundFromTheCastToTheResultScreen()
    {
        using (var world = new TestWorld())
        {
            var fish = OneFish(world, false);

            Cast(world);
            // After the cast the float rests at the water's height, compared to three decimal
            // places.
            Assert.Equal(GameMap.Instance.water_height, Rod.fishingFloat.transform.position.y, 3);

            world.RunUntil(() => Rod.hooked, "the bite");
            Assert.Same(fish, Rod.fish);
            Assert.Equal(Node_StateMachineFish.EState.RealEat, State(fish));

            // Press holds the reel button until Release; the fight shows as the fish's Struggle
            // state.
            Press();
            world.RunUntil(() => State(fish) == Node_StateMachineFish.EState.Struggle, "the fight");
            world.RunUntil(() => ResultUI.Instance != null, "the result screen");
            Release();

            var result = CacheMgr.Instance.mapCache.fightResult;
            // Code 0 and a fish_id equal to the player's PendingCatch on the server mark a catch,
            // and the caught item's fish data must have the pond fish's size.
            Assert.Equal(0, result.code);
            Assert.Equal(world.Server.OnlinePlayers[0].PendingCatch, result.fish_id);
            Assert.Equal(fish.data.size, Data.GetFish(Data.GetItem(result.fish_id.Value).sub_id).size);
            Assert.Equal(Data.GetItem(result.fish_id.Value).name, ResultUI.Instance.view.bg_bg_text_text.text);
            world.RunFrames(2);
            // Unity's overloaded == makes a destroyed fish compare equal to null, which
            // Assert.Null would not see.
            Assert.True(fish == null);
            Assert.False(Player.Instance.isFishing);
            Assert.Equal(Rod.fishingFloat.startPos, Rod.fishingFloat.transform.position);
            // The server replaces the caught fish: the pond is not empty.
            world.RunUntil(() => GameMap.Instance.actors.Count == 1, "the server's new fish");
            world.RunFrames(30);
            Assert.False(UI.Instance.IsNoneShow());
        }
    }

    [Fact]
    public void ALineBreakLosesTheFishAndWearsTheRod()
    {
        using (var world = new TestWorld())
        {
            var fish = OneFish(world, true);
            // The durability is read before the cast so that the wear from the break can be seen
            // later.
            int durability = Rod.rodItemInfo.durability;
            Cast(world);
            world.RunUntil(() => Rod.hooked, "the bite");

            bool requested = false, answered = false;
            // Received is raised for each message the server gets; with |= requested stays true
            // once a ReqFightBreak has arrived.
            world.Server.Received += (user, id, msg) => requested |= id == server::PBProtocol.PBProtocol.ReqFightBreak;
            CacheMgr.Instance.mapCache.onFightRodBreak += ack => answered = true;
            Press();
            // The hold reads the answer only in its last second: wait for it in real time.
            world.RunUntil(() => requested, "the break request");
            world.AwaitNetwork(() => answered, "the break's answer");
            world.RunUntil(() => Rod.isLineBreak, "the line breaking");
            Assert.Equal(Node_StateMachineFish.EState.Escape, State(fish));
            world.RunUntil(() => fish == null && CacheMgr.Instance.mapCache.fightResult != null, "the fish gone and the break reported");
            Release();
            // Type 2 marks a break; a release during the hold gives type 1, and neither opens the
            // result screen.
            Assert.Equal(2, CacheMgr.Instance.mapCache.fightResult.type);
            Assert.True(ResultUI.Instance == null);
            // The wear is read from the cached player's rod, which changes only once the client
            // has the server's new value.
            world.RunUntil(() => CacheMgr.Instance.player.rodItem.durability < durability, "the rod worn by the break");
        }
    }

    [Fact]
    public void ReleasingDuringTheHoldLetsTheFishGo()
    {
        using (var world = new TestWorld())
        {
            var fish = OneFish(world, false);
            Cast(world);
            world.RunUntil(() => Rod.hooked, "the bite");

            Press();
            world.RunUntil(() => State(fish) == Node_StateMachineFish.EState.Struggle, "the fight");
            Release();
            world.RunUntil(() => CacheMgr.Instance.mapCache.fightResult != null, "the escape reported");
            Assert.Equal(1, CacheMgr.Instance.mapCache.fightResult.type);
            // No fish_id: nothing was caught.
            Assert.Null(CacheMgr.Instance.mapCache.fightResult.fish_id);
            world.RunUntil(() => fish == null && !Player.Instance.isFishing, "the fish gone and the float back");
            Assert.True(ResultUI.Instance == null);
            Assert.False(Rod.isLineBreak);
        }
    }

    [Fact]
    public void ABiteNotAnsweredInTimeEscapes()
    {
        using (var world = new TestWorld())
        {
            var fish = OneFish(world, false);
            Cast(world);
            world.RunUntil(() => Rod.hooked, "the bite");
            // The second image on btnGo is the tip to hold; the test then presses nothing, so the
            // bite lapses.
            world.RunUntil(() => UI.Instance.btnGo.images[1].enabled, "the tip to hold");
            Assert.Equal(Node_StateMachineFish.EState.RealEat, State(fish));

            world.RunUntil(() => State(fish) == Node_StateMachineFish.EState.Escape, "the fish escaping");
            Assert.Equal(FishingRod.EAnimState.Idle, Rod.state);
            world.RunUntil(() => fish == null, "the fish gone");
            Assert.False(Rod.hooked);
            // The rod's owner is checked with Unity's ==, as a destroyed owner only compares equal
            // to null that way.
            Assert.True(Rod.owner == null);
            Assert.True(Player.Instance.isFishing);
            Assert.Empty(GameMap.Instance.actors);
        }
    }

    [Fact]
    public void AnEmptyReelInBringsTheFloatBackWithoutAResult()
    {
        using (var world = new TestWorld())
        {
            int results = 0;
            // Counts ReqFightResult messages, to show that a reel-in with nothing hooked sends
            // none.
            world.Server.Received += (user, id, msg) => { if (id == server::PBProtocol.PBProtocol.ReqFightResult) results++; };
            Enter(world);
            // Press follows the cast at once, so none of the six fish has bitten yet.
            Ready(world, 6);
            Cast(world);

            Press();
            Release();
            world.RunUntil(() => Rod.fishingFloat.transform.position == Rod.fishingFloat.startPos, "the float back");
            world.RunFrames(10);
            Assert.False(Player.Instance.isFishing);
            Assert.Equal(0, results);
            Assert.Equal(6, GameMap.Instance.actors.Count);
        }
    }

    [Fact]
    public void ABrokenRodOpensTheRepairScreenInsteadOfCasting()
    {
        using (var world = new TestWorld())
        {
            Enter(world);
            Ready(world, 6);
            // Durability is set to 0 on the server, and the test waits until the client's rod
            // shows it.
            world.Server.ModifyPlayer(UserName(world), p => p.UsedRod.durability = 0);
            world.RunUntil(() => Rod.rodItemInfo.durability == 0, "the rod's durability");

            Press();
            Release();
            world.RunFrames(5);
            Assert.NotNull(SpendUI.Instance);
            Assert.False(Player.Instance.isFishing);
            Assert.Equal(Rod.fishingFloat.startPos, Rod.fishingFloat.transform.position);
        }
    }

    [Fact]
    public void NodesRunAgainAfterAResetStartAfresh()
    {
        using (var world = new TestWorld())
        {
            var fish = OneFish(world, false);
            // A one-second swim reset halfway and run again: the first swim's end does not end it.
            var swim = new Node_DoTweenFish { offset = Vector3.forward, duration = 1, waitForEnd = true };
            var tree = new Node_Root { userObject = fish, children = { swim } };
            tree.ResetState();
            Assert.Equal(EResult.Running, tree.Exec(TestWorld.Step));
            world.RunFrames(15);
            tree.ResetState();
            Assert.Equal(EResult.Running, tree.Exec(TestWorld.Step));
            // The first swim would have ended inside these 18 frames, yet the swim restarted 18
            // frames ago is still running.
            world.RunFrames(18);
            Assert.Equal(EResult.Running, tree.Exec(TestWorld.Step));

            Cast(world);
            world.RunUntil(() => Rod.hooked, "the bite");
            // The reel-in's hold, run to its end, then reset and run again on a new bite.
            var pull = Data.GetSkillNodeAndClone(Player.Instance.pull_skill);
            var hold = pull.children[0].children[0].children.OfType<Node_HoldSimulate>().Single();
            Player.Instance.isPressed = true;
            pull.ResetState();
            // With the button held, 100 seconds in one call run the hold to its end at once.
            Assert.Equal(EResult.Success, hold.Exec(100));
            (fish.ai as Node_StateMachineFish).ChangeState(Node_StateMachineFish.EState.RealEat);
            // Once reset, the hold starts over and a single step leaves it running.
            hold.ResetState();
            Assert.Equal(EResult.Running, hold.Exec(TestWorld.Step));
        }
    }

    [Fact]
    public void AFishTurnsForwardTowardBaitOnItsLeftAndGivesUpTheTurnWhenTheLineBreaks()
    {
        using (var world = new TestWorld())
        {
            var fish = OneFish(world, false);
            // The animator is added so the test can see the turn enable it and the break disable
            // it.
            fish.gameObject.AddComponent<FishPhysicAnimator>();
            Player.Instance.isFishing = true;
            fish.transform.rotation = Quaternion.identity;
            // Facing +z with the hook 3 units toward -x, the bait is on the fish's left, so
            // turning toward it while moving forward raises z.
            fish.transform.position = Rod.FishHookPosition + new Vector3(3, 0, 0);
            var turn = new Node_RotateToTarget { angleSpeed = 90, centerOffset = Vector3.right, boneNames = new string[0] };
            // The root is made only so that resetting it prepares the turn with this fish.
            new Node_Root { userObject = fish, children = { turn } }.ResetState();

            float z = fish.transform.position.z;
            Assert.Equal(EResult.Running, turn.Exec(TestWorld.Step));
            Assert.True(fish.transform.position.z > z);
            Assert.True(fish.GetComponent<FishPhysicAnimator>().enabled);

            // Once the line breaks, the turn fails on its next step and switches the animator off.
            Rod.rope.BreakLine(1);
            Assert.Equal(EResult.Fail, turn.Exec(TestWorld.Step));
            Assert.False(fish.GetComponent<FishPhysicAnimator>().enabled);
        }
    }
}
