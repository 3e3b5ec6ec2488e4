/*
 * Drives the pond scene end to end. Each test builds its own TestWorld in a using block and enters
 * the pond with Pond.Enter. Six of the eight tests then call Ready, which waits for six fish and a
 * built rod. The tests act through server pushes, bag cache requests or direct field edits, then
 * run frames until the expected state appears. Sizes, ModelName and Tree turn actors, model roots
 * and skill trees into values the asserts can compare.
 */
extern alias server;

using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Pond;
using ServerProp = server::protobuf.PropItemInfo;
using ServerAckEnterDungeon = server::protobuf.AckEnterDungeon;
using ServerId = server::PBProtocol.PBProtocol;

/// <summary>
/// The pond around the round: entering it and the fish the server sends, the rod, line and float
/// from the equipped items, the shake debug panel and the day clock.
/// </summary>
public class PondTests
{
    /// <summary>
    /// Casts every actor to Fish, so any non-fish actor makes this throw. The ascending sort lets
    /// asserts compare sizes with their counts, whatever the spawn order: actors of sizes 2, 0, 2
    /// give {0, 2, 2}.
    /// </summary>
    static int[] Sizes(System.Collections.Generic.IEnumerable<GameActor> actors)
    {
        return actors.Cast<Fish>().Select(f => f.data.size).OrderBy(s => s).ToArray();
    }

    [Fact]
    public void EnteringThePondSpawnsTheServersFishBySize()
    {
        using (var world = new TestWorld())
        {
            Enter(world);
            // Ready waits until GameMap holds exactly six actors and the rod reports isInited.
            Ready(world, 6);
            // Two more frames pass before positions, animators and AI states are read.
            world.RunFrames(2);
            // Both sides are sorted, so only the same sizes with the same counts are required, not
            // the same order.
            Assert.Equal(world.Server.OnlinePlayers[0].SceneFish.OrderBy(s => s).ToArray(), Sizes(GameMap.Instance.actors));
            foreach (Fish fish in GameMap.Instance.actors)
            {
                // The fish's id is looked up in fish_shadow_template by size, so the template
                // needs an entry for every size the server sends.
                Assert.Equal(GameMap.Instance.fish_shadow_template[fish.data.size], fish.id);
                // Fish start fish_start_depth below water_height, compared to 3 decimal places.
                Assert.Equal(GameMap.Instance.water_height - GameMap.Instance.fish_start_depth, fish.transform.position.y, 3);
                Assert.NotNull(fish.animator);
                Assert.Equal(BT2.Node_StateMachineFish.EState.Idle, State(fish));
            }
        }
    }

    [Fact]
    public void AddedFishJoinThePondWithoutClearingIt()
    {
        using (var world = new TestWorld())
        {
            Enter(world);
            Ready(world, 6);
            var before = GameMap.Instance.actors.ToList();
            // The push adds fish of sizes 2 and 0, so the pond must reach 6 + 2 = 8 actors.
            Assert.True(world.Server.PushAddFish(UserName(world), 2, 0));
            world.RunUntil(() => GameMap.Instance.actors.Count == 8, "the added fish");
            // Every earlier actor must still be present, so the add appends to the pond instead of
            // rebuilding it.
            Assert.All(before, f => Assert.Contains(f, GameMap.Instance.actors));
            // Except compares by reference, leaving only the two new fish, whose sorted sizes must
            // be {0, 2}.
            Assert.Equal(new[] { 0, 2 }, Sizes(GameMap.Instance.actors.Except(before)));
        }
    }

    [Fact]
    public void AnEnterErrorShowsItsTipAndLeavesThePondAsItIs()
    {
        using (var world = new TestWorld())
        {
            Enter(world);
            Ready(world, 6);
            var before = GameMap.Instance.actors.ToList();
            // Pushes an unrequested AckEnterDungeon carrying an error code; the client must show
            // that code's tip.
            world.Server.Push(UserName(world), ServerId.AckEnterDungeon, new ServerAckEnterDungeon { code = 3108 });
            world.RunUntil(() => UIPanelMessageBox.Instance != null, "the error tip");
            Assert.Equal("池塘里没有鱼了", UIPanelMessageBox.Instance.tips.text);
            world.RunFrames(2);
            // Two frames after the tip, the actors list must equal the earlier snapshot element by
            // element and in order.
            Assert.Equal(before, GameMap.Instance.actors);
        }
    }

    /// <summary>
    /// Takes the last child of a model root as the current model; a root with no children has no
    /// such child.
    /// </summary>
    static string ModelName(Transform root)
    {
        return root.GetChild(root.childCount - 1).name;
    }

    [Fact]
    public void TheRodLineAndFloatFollowTheEquippedItemsAndTheirSkins()
    {
        using (var world = new TestWorld())
        {
            Enter(world);
            Ready(world, 6);
            // Before any skin, the rod and float come from the equipped items (Unity names clones
            // "(Clone)") and the line has no texture.
            Assert.Equal("rod_1(Clone)", ModelName(Rod.RodModelRoot));
            Assert.Equal("LineRodHead", Rod.LineRodHead.name);
            Assert.Equal("float_1(Clone)", Rod.fishingFloat.model.name);
            Assert.Null(Rod.rope.line.material.mainTexture);

            var rodSkin = 0;
            world.Server.ModifyPlayer(UserName(world), p =>
            {
                // rodSkin is assigned inside the lambda, so it holds the item id the server gives
                // the rod skin prop.
                p.Props.Add(new ServerProp { id = rodSkin = p.NextItemId++, config_id = 5000002, count = 1 });
                p.Props.Add(new ServerProp { id = p.NextItemId++, config_id = 5000101, count = 1 });
                p.Props.Add(new ServerProp { id = p.NextItemId++, config_id = 5000201, count = 1 });
            });
            world.RunUntil(() => CacheMgr.Instance.bagCache.GetProp(rodSkin) != null, "the skins in the bag");

            // answers counts every skin reply, accepted or refused, and code keeps the last
            // reply's code; each step waits for its own count.
            int answers = 0, code = -1;
            CacheMgr.Instance.bagCache.OnItemChangeSkin += ack => { answers++; code = ack.code; };
            // The request names the skin by config id, yet afterwards skin_index must equal the
            // prop's item id, rodSkin.
            CacheMgr.Instance.bagCache.SendItemChangeSkin(Rod.rodItemInfo.id, 5000002);
            world.RunUntil(() => answers == 1, "the rod's skin change");
            world.RunFrames(1);
            Assert.Equal(rodSkin, Rod.rodItemInfo.skin_index);
            Assert.Equal("rod_skin_2(Clone)", ModelName(Rod.RodModelRoot));
            // A single child means the old rod model was removed, not kept under the new skin;
            // LineRodHead and the float must survive the swap.
            Assert.Equal(1, Rod.RodModelRoot.childCount);
            Assert.Equal("LineRodHead", Rod.LineRodHead.name);
            Assert.Equal("float_1(Clone)", Rod.fishingFloat.model.name);

            CacheMgr.Instance.bagCache.SendItemChangeSkin(Rod.lineItemInfo.id, 5000101);
            world.RunUntil(() => answers == 2, "the line's skin change");
            // Code 0 is the accepted reply; the line's material then gets the skin's texture.
            Assert.Equal(0, code);
            Assert.Equal("line_skin_1", Rod.rope.line.material.mainTexture.name);

            CacheMgr.Instance.bagCache.SendItemChangeSkin(Rod.floatItemInfo.id, 5000201);
            world.RunUntil(() => answers == 3, "the float's skin change");
            world.RunFrames(1);
            Assert.Equal("float_skin_1(Clone)", Rod.fishingFloat.model.name);
            // The float keeps one child, so its old model was replaced.
            Assert.Equal(1, Rod.fishingFloat.transform.childCount);

            // A skin the player does not hold is refused and changes nothing.
            CacheMgr.Instance.bagCache.SendItemChangeSkin(Rod.floatItemInfo.id, 5000202);
            world.RunUntil(() => answers == 4, "the refused skin change");
            // The refused reply has a nonzero code, and a frame later both float and rod still
            // show their earlier skins.
            Assert.NotEqual(0, code);
            world.RunFrames(1);
            Assert.Equal("float_skin_1(Clone)", Rod.fishingFloat.model.name);
            Assert.Equal("rod_skin_2(Clone)", ModelName(Rod.RodModelRoot));
        }
    }

    [Fact]
    public void AFloatModelThatCannotBeLoadedStillLetsTheRodCast()
    {
        using (var world = new TestWorld())
        {
            Enter(world);
            Ready(world, 6);
            // Points the float at a prefab path the test treats as unloadable, then re-runs Init
            // with the same three items so the rod rebuilds.
            Rod.fishingFloat.prefab_name = "Float/float_missing";
            Rod.Init(Rod.rodItemInfo, Rod.lineItemInfo, Rod.floatItemInfo);
            world.RunFrames(1);
            // Cast only finishes once Player.isFishing is true, so the missing float model must
            // not block a cast.
            Cast(world);
        }
    }

    [Fact]
    public void LevelUpAndSellReachTheServerAndTheBag()
    {
        using (var world = new TestWorld())
        {
            Enter(world);
            Ready(world, 6);
            var bag = CacheMgr.Instance.bagCache;
            int gold = CacheMgr.Instance.player.playerInfo.gold.Value;
            int levelUps = 0;
            // Counts only replies with code 0; a refusal leaves levelUps at 0 and the wait below
            // is never met.
            bag.OnItemLevelUp += ack => { if (ack.code == 0) levelUps++; };

            bag.SendItemLevelUp(Rod.rodItemInfo.id);
            world.RunUntil(() => levelUps == 1, "the level-up answer");
            // The ack and the rod's new level in the bag are awaited separately, so the test does
            // not depend on which arrives first.
            world.RunUntil(() => Rod.rodItemInfo.level == 2, "the rod's new level in the bag");
            // Gold drops by the level-1 rod's lvup_price, taken from GetRod(1): 1000 gold and a
            // price of 200 leave 800.
            Assert.Equal(gold - Data.GetRod(1).lvup_price, CacheMgr.Instance.player.playerInfo.gold.Value);

            int fish = 0;
            world.Server.ModifyPlayer(UserName(world), p => p.Props.Add(new ServerProp { id = fish = p.NextItemId++, config_id = 1000103, count = 2 }));
            world.RunUntil(() => bag.GetProp(fish) != null, "the fish in the bag");
            // Gold is read again because the level-up already changed it.
            gold = CacheMgr.Instance.player.playerInfo.gold.Value;
            bag.SendSellItem(fish);
            world.RunUntil(() => bag.GetProp(fish) == null, "the sold fish leaving the bag");
            // Selling the stack of two pays 2 × sell_price: at 15 each, gold rises by 30.
            world.RunUntil(() => CacheMgr.Instance.player.playerInfo.gold.Value == gold + 2 * Data.GetItem(1000103).sell_price, "the sale's gold");
        }
    }

    /// <summary>
    /// Flattens a behaviour-tree node and all its descendants depth-first, parent before children,
    /// so OfType can find a node at any depth.
    /// </summary>
    static System.Collections.Generic.IEnumerable<BT2.Node> Tree(BT2.Node node)
    {
        return new[] { node }.Concat(node.children.SelectMany(Tree));
    }

    [Fact]
    public void TheShakeDebugPanelShowsAndEditsTheShakesOfTheReelIn()
    {
        using (var world = new TestWorld())
        {
            // No Ready call is made, since only the player's pull skill data is needed.
            Enter(world);
            // The panel as a scene places it: one row a shake.
            var panel = new GameObject("Debug").AddComponent<UIPanelDebug>();
            panel.btnShake = new GameObject("Shake").AddComponent<UnityEngine.UI.Button>();
            panel.setting = new UISetShakeArgs[3];
            for (int i = 0; i < panel.setting.Length; i++)
            {
                var row = panel.setting[i] = new GameObject("Row" + i).AddComponent<UISetShakeArgs>();
                row.inputRate = new GameObject("Rate").AddComponent<UnityEngine.UI.InputField>();
                row.inputIntensity = new GameObject("Intensity").AddComponent<UnityEngine.UI.InputField>();
                row.dropdownType = new GameObject("Type").AddComponent<UnityEngine.UI.Dropdown>();
                // The options are the enum's names in declaration order, and the asserts below
                // treat an option's index as the enum's int value.
                row.dropdownType.AddOptions(Enum.GetNames(typeof(API.EVibratorStyle)).ToList());
            }
            // Two frames let the panel fill its rows before they are read.
            world.RunFrames(2);

            // hold is a function, so each call fetches and clones the skill tree again; reads
            // after the edits therefore see the current data. Single requires exactly one
            // Node_HoldSimulate.
            Func<BT2.Node_HoldSimulate> hold = () => Tree(Data.GetSkillNodeAndClone(Player.Instance.pull_skill)).OfType<BT2.Node_HoldSimulate>().Single();
            for (int i = 0; i < panel.setting.Length; i++)
            {
                // Row i shows shake i, with numbers formatted by ToString.
                Assert.Equal(hold().shakes[i].timeSpan.ToString(), panel.setting[i].inputRate.text);
                Assert.Equal(hold().shakes[i].intensity.ToString(), panel.setting[i].inputIntensity.text);
                Assert.Equal((int)hold().shakes[i].style, panel.setting[i].dropdownType.value);
            }

            panel.setting[1].inputIntensity.text = "0.5";
            // After text that does not parse, the intensity must still be 0.5, so bad input is
            // ignored rather than stored.
            panel.setting[1].inputIntensity.text = "not a number";
            panel.setting[2].dropdownType.value = (int)API.EVibratorStyle.heavy;
            Assert.Equal(0.5f, hold().shakes[1].intensity);
            Assert.Equal(API.EVibratorStyle.heavy, hold().shakes[2].style);
        }
    }

    [Fact]
    public void TheDayClockMovesWithEachFrame()
    {
        using (var world = new TestWorld())
        {
            Enter(world);
            var map = GameMap.Instance;
            // The clock starts 0.1 s before midnight.
            map.now_hour = 23;
            map.now_minute = 59;
            map.now_second = 59.9f;
            world.RunFrames(6);
            Assert.Equal(0, map.now_hour);
            Assert.Equal(0, map.now_minute);
            // Six steps give 6 × Step − 0.1 seconds with the hour and minute wrapped to zero; if
            // Step were 0.02, that would leave 0.02.
            Assert.Equal(6 * TestWorld.Step - 0.1f, map.now_second, 3);
            // timeRate is the elapsed fraction of an 86,400-second day, so at 00:00 it equals
            // now_second / 86400.
            Assert.Equal(map.now_second / 86400f, map.timeRate, 6);
        }
    }
}
