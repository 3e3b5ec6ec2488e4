// Stand-in server: what the server keeps of one player, in memory only (account, profile, bag,
// task, wheel, fish collection, boosts, and the sequence numbers of the TCP session).
using System;
using System.Collections.Generic;
using System.Linq;
using protobuf;

namespace StandIn
{
    public class PlayerState
    {
        // Account (HTTP login).
        public string UserName;
        public string Password;
        public string SessionKey;
        public int AccId;

        /// <summary>Profile as sent in AckInitPlayerInfo / AckUpdatePlayerInfo.</summary>
        public PBPlayerInfo Info = new PBPlayerInfo();
        public int Gold { get => Info.gold ?? 0; set => Info.gold = value; }

        // Ad cooldowns run in real time; the profile's ad_*_cd fields are the seconds left, set from these.
        public DateTime AdRepairRodUntil, AdRefreshSceneUntil, AdRefreshTaskUntil, AdRefreshWheelUntil;

        /// <summary>Sets the profile's cooldown fields to the seconds left now.</summary>
        public void UpdateCooldowns(DateTime now)
        {
            Info.ad_repair_rod_cd = Left(AdRepairRodUntil, now);
            Info.ad_refresh_scene_cd = Left(AdRefreshSceneUntil, now);
            Info.ad_refresh_task_cd = Left(AdRefreshTaskUntil, now);
            Info.ad_refresh_wheel_cd = Left(AdRefreshWheelUntil, now);
        }

        static float Left(DateTime until, DateTime now) => Math.Max(0f, (float)(until - now).TotalSeconds);

        // Bag. Item ids are unique per player; skin_index of gear is the bag id of a skin prop (0: none).
        public List<RodItemInfo> Rods = new List<RodItemInfo>();
        public List<LineItemInfo> Lines = new List<LineItemInfo>();
        public List<FloatItemInfo> Floats = new List<FloatItemInfo>();
        public List<PropItemInfo> Props = new List<PropItemInfo>();
        public int NextItemId = 1;

        public RodItemInfo UsedRod => Rods.FirstOrDefault(r => r.id == Info.useRod);
        public LineItemInfo UsedLine => Lines.FirstOrDefault(r => r.id == Info.useLine);
        public FloatItemInfo UsedFloat => Floats.FirstOrDefault(r => r.id == Info.useFloat);

        // Fish-selling task. State: 0 open, 1 finished (reward to take), 2 empty (fisherman away).
        public List<PBTask> Tasks = new List<PBTask>();
        public int TaskState;
        public DateTime FishManReturnsAt;
        /// <summary>While open, the tasks stay until then (return_time counts down to it), then new ones come.</summary>
        public DateTime TaskEndsAt;

        // Lucky wheel. OpState: 0 no spin, 1 a spin is ready, 2 one more spin (after an ad) is offered.
        public int WheelProgress;
        public int WheelOpState;
        public List<PBWheelItem> WheelItems = new List<PBWheelItem>();
        public int WheelResult;
        public bool WheelOneMore;

        /// <summary>Fish collection by the item id of the plain fish.</summary>
        public Dictionary<int, FishTagInfo> FishTags = new Dictionary<int, FishTagInfo>();

        public class Buff { public int WheelId; public DateTime Until; public string Param; }
        public List<Buff> Buffs = new List<Buff>();

        // Fishing scene.
        public List<int> SceneFish = new List<int>();
        /// <summary>Item id of the fish caught and not yet sold (0: none).</summary>
        public int PendingCatch;

        // TCP session: the highest cached client seq received, the server's own seq and what the
        // client has not yet acknowledged (resent after a relogin).
        public int LastClientSeq;
        public short ServerSeq;
        public List<(short seq, byte[] frame)> Unacked = new List<(short, byte[])>();
        internal Connection Connection;
        public bool Online => Connection != null && Connection.IsOpen;

        public int RemainSeconds(DateTime until, DateTime now) => Math.Max(0, (int)Math.Ceiling((until - now).TotalSeconds));
    }
}
