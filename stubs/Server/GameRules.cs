// Stand-in server: the game server's rules. Each request the game's client sends is decoded with
// the game's own message class and answered from the request and the player's state; the ids of
// fish, items, gear and wheel entries come from the game's data bundle (GameTables).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PBChat;
using protobuf;
using Id = PBProtocol.PBProtocol;

namespace StandIn
{
    internal class GameRules
    {
        /// <summary>Reply codes. 0 is success; refusals carry codes of the tips table where one fits.</summary>
        public const int Ok = 0, InvalidLogin = 2000, FishManNotBack = 2005,
            NotEnoughGold = 3101, NoSuchItem = 3102, CannotDo = 3103, MaxLevel = 3104, NotOwned = 3105,
            NoCount = 3106, InCooldown = 3107, NoFish = 3108;

        readonly StandInServer _server;
        readonly Random _random;
        readonly Dictionary<Id, (Type type, Action<Connection, PlayerState, object> handler)> _handlers;

        GameTables T => _server.Tables;
        ServerOptions O => _server.Options;
        DateTime Now => _server.Clock();

        public GameRules(StandInServer server, Random random)
        {
            _server = server;
            _random = random;
            _handlers = new Dictionary<Id, (Type, Action<Connection, PlayerState, object>)>
            {
                [Id.ReqItemLevelUp] = (typeof(ReqItemLevelUp), (c, p, m) => ItemLevelUp(p, (ReqItemLevelUp)m)),
                [Id.ReqItemChangeSkin] = (typeof(ReqItemChangeSkin), (c, p, m) => ChangeSkin(p, (ReqItemChangeSkin)m)),
                [Id.ReqSellItem] = (typeof(ReqSellItem), (c, p, m) => SellItem(p, (ReqSellItem)m)),
                [Id.ReqRodRepair] = (typeof(ReqRodRepair), (c, p, m) => RodRepair(p, (ReqRodRepair)m)),
                [Id.ReqEnterDungeon] = (typeof(ReqEnterDungeon), (c, p, m) => EnterDungeon(p)),
                [Id.ReqRefreshScene] = (typeof(ReqRefreshScene), (c, p, m) => RefreshScene(p, (ReqRefreshScene)m)),
                [Id.ReqFightBreak] = (typeof(ReqFightBreak), (c, p, m) => FightBreak(p, (ReqFightBreak)m)),
                [Id.ReqFightResult] = (typeof(ReqFightResult), (c, p, m) => FightResult(p, (ReqFightResult)m)),
                [Id.ReqFightDoResult] = (typeof(ReqFightDoResult), (c, p, m) => FightDoResult(p, (ReqFightDoResult)m)),
                [Id.ReqWheelItems] = (typeof(ReqWheelItems), (c, p, m) => WheelItems(p, (ReqWheelItems)m)),
                [Id.ReqWheelResult] = (typeof(ReqWheelResult), (c, p, m) => WheelResult(p)),
                [Id.ReqBuffers] = (typeof(ReqBufferTimeout), (c, p, m) => SendBuffers(p)),
                [Id.ReqBufferTimeout] = (typeof(ReqBufferTimeout), (c, p, m) => BufferTimeout(p, (ReqBufferTimeout)m)),
                [Id.ReqOpenTask] = (typeof(ReqOpenTask), (c, p, m) => SendTask(p)),
                [Id.ReqUpdateTask] = (typeof(ReqUpdateTask), (c, p, m) => UpdateTask(p, (ReqUpdateTask)m)),
                [Id.ReqGetTaskReward] = (typeof(ReqGetTaskReward), (c, p, m) => TaskReward(p)),
                [Id.ReqFishManReturn] = (typeof(ReqFishManReturn), (c, p, m) => FishManReturn(p)),
                [Id.ReqFishTagList] = (typeof(ReqFishTagList), (c, p, m) => SendFishTags(p)),
                [Id.ReqDetailFishTag] = (typeof(ReqDetailFishTag), (c, p, m) => DetailFishTag(p, (ReqDetailFishTag)m)),
                [Id.ReqChat] = (typeof(ReqChat), (c, p, m) => Chat(p, (ReqChat)m)),
            };
        }

        static object Decode(Type type, byte[] body) =>
            ProtoBuf.Serializer.NonGeneric.Deserialize(type, new MemoryStream(body));

        void Send(PlayerState p, Id id, object msg) => _server.Send(p, id, msg);

        // ---------------------------------------------------------------- session

        public void Handle(Connection c, short seq, Id id, byte[] body)
        {
            switch (id)
            {
                case Id.ReqLogin: Login(c, (ReqLogin)Decode(typeof(ReqLogin), body)); return;
                case Id.ReqReLogin: ReLogin(c, (ReqReLogin)Decode(typeof(ReqReLogin), body)); return;
                case Id.ReqHeart: Heart(c, (ReqHeart)Decode(typeof(ReqHeart), body)); return;
            }
            var p = c.Player;
            if (p == null)
            {
                _server.Log("request " + id + " before login: ignored");
                return;
            }
            lock (p)
            {
                // Cached requests come again after a reconnect: one at or below the last seq seen
                // was handled already.
                if (seq <= p.LastClientSeq)
                {
                    _server.Log($"<- {p.UserName} {id} seq {seq}: duplicate, ignored");
                    return;
                }
                p.LastClientSeq = seq;
            }
            if (!_handlers.TryGetValue(id, out var h))
            {
                _server.Log($"<- {p.UserName} {id}: no rule");
                return;
            }
            var msg = Decode(h.type, body);
            _server.Log($"<- {p.UserName} {id} seq {seq}");
            _server.RaiseReceived(p, id, msg);
            lock (p)
            {
                p.UpdateCooldowns(Now);
                h.handler(c, p, msg);
            }
        }

        void Attach(Connection c, PlayerState p)
        {
            Connection old;
            lock (p)
            {
                old = p.Connection;
                p.Connection = c;
                c.Player = p;
            }
            if (old != null && old != c)
                old.Close();
        }

        void Login(Connection c, ReqLogin req)
        {
            var p = _server.FindBySession(req.userName, req.sessionKey);
            if (p == null)
            {
                c.Write(Connection.Frame(0, (short)Id.AckLogin, new AckLogin { code = InvalidLogin, time_stamp = UnixSeconds() }));
                return;
            }
            Attach(c, p);
            lock (p)
            {
                // A new login starts the client's numbering again.
                p.LastClientSeq = 0;
                p.Unacked.Clear();
                if (!string.IsNullOrEmpty(req.nickName))
                    p.Info.nick_name = req.nickName;
            }
            _server.RaiseReceived(p, Id.ReqLogin, req);
            lock (p)
            {
                p.UpdateCooldowns(Now);
                Send(p, Id.AckLogin, new AckLogin { code = Ok, status = 0, time_stamp = UnixSeconds() });
                Send(p, Id.AckInitPlayerInfo, new AckInitPlayerInfo { playinfo = p.Info });
                Send(p, Id.AckUpdateBag, WholeBag(p));
                Send(p, Id.AckUpdateUsed, UsedGear(p));
                Send(p, Id.AckWheelInfo, WheelInfo(p));
                Send(p, Id.AckWheelItems, WheelItemsAck(p, Ok));
                Send(p, Id.AckUpdateTask, TaskAck(p));
                Send(p, Id.AckFishTagList, FishTagsAck(p));
                Send(p, Id.AckBuffers, BuffersAck(p));
                Send(p, Id.AckEnterGame, new AckEnterGame());
            }
        }

        void ReLogin(Connection c, ReqReLogin req)
        {
            var p = _server.FindBySession(req.userName, req.sessionKey);
            if (p == null)
            {
                c.Write(Connection.Frame(0, (short)Id.AckReLogin, new AckReLogin { code = InvalidLogin }));
                return;
            }
            Attach(c, p);
            _server.RaiseReceived(p, Id.ReqReLogin, req);
            List<byte[]> resend;
            lock (p)
            {
                p.Unacked.RemoveAll(u => u.seq <= req.recvSequenceNo);
                resend = p.Unacked.Select(u => u.frame).ToList();
                _server.SendUncounted(c, p, Id.AckReLogin, new AckReLogin { code = Ok, recvSequenceNo = p.LastClientSeq });
            }
            foreach (var frame in resend)
                c.Write(frame);
        }

        void Heart(Connection c, ReqHeart req)
        {
            var p = c.Player;
            if (p == null)
                return;
            _server.RaiseReceived(p, Id.ReqHeart, req);
            if (!_server.AnswerHeart)
                return;
            lock (p)
            {
                p.Unacked.RemoveAll(u => u.seq <= req.recvSequenceNo);
                _server.SendUncounted(c, p, Id.AckHeart, new AckHeart { recvSequenceNo = p.LastClientSeq });
            }
        }

        long UnixSeconds() => (long)(Now - DateTime.UnixEpoch).TotalSeconds;

        // ---------------------------------------------------------------- a new player

        public void NewPlayer(PlayerState p)
        {
            var c = T.constant;
            p.Info.id = p.AccId;
            p.Info.nick_name = "player" + p.AccId;
            p.Info.gold = O.StartGold;
            p.Info.failRateDown = 0;
            p.Info.ad_sell_count = c.ad_sell_count;
            p.Info.refresh_scene_count = c.refresh_scene_count;
            p.Info.ad_refresh_task_count = c.ad_fish_man_count;
            p.UpdateCooldowns(Now);

            var rodItem = T.items.FirstOrDefault(i => i.type == GameTables.ItemRod);
            var lineItem = T.items.FirstOrDefault(i => i.type == GameTables.ItemLine);
            var floatItem = T.items.FirstOrDefault(i => i.type == GameTables.ItemFloat);
            var rod = new RodItemInfo { id = p.NextItemId++, config_id = rodItem?.id ?? 0, level = FirstLevel(T.rods.Select(r => r.id)), skin_index = 0 };
            rod.durability = Math.Max(1, T.GetRod(rod.level)?.endurance ?? 100);
            var line = new LineItemInfo { id = p.NextItemId++, config_id = lineItem?.id ?? 0, level = FirstLevel(T.lines.Select(r => r.id)), skin_index = 0 };
            var flt = new FloatItemInfo { id = p.NextItemId++, config_id = floatItem?.id ?? 0, level = FirstLevel(T.floats.Select(r => r.id)), skin_index = 0 };
            p.Rods.Add(rod);
            p.Lines.Add(line);
            p.Floats.Add(flt);
            p.Info.useRod = rod.id;
            p.Info.useLine = line.id;
            p.Info.useFloat = flt.id;

            NewTaskSet(p);
            RollWheel(p, false);
            p.WheelOpState = 0;
        }

        static int FirstLevel(IEnumerable<int> ids) => ids.DefaultIfEmpty(1).Min();

        /// <summary>Tells the client the whole profile and bag (after a test changed the state).</summary>
        public void PushState(PlayerState p)
        {
            lock (p)
            {
                p.UpdateCooldowns(Now);
                Send(p, Id.AckUpdatePlayerInfo, new AckUpdatePlayerInfo { playinfo = p.Info });
                Send(p, Id.AckUpdateBag, WholeBag(p));
                Send(p, Id.AckUpdateUsed, UsedGear(p));
                Send(p, Id.AckWheelInfo, WheelInfo(p));
                Send(p, Id.AckBuffers, BuffersAck(p));
            }
        }

        static AckUpdateBag WholeBag(PlayerState p)
        {
            var bag = new AckUpdateBag();
            bag.props.AddRange(p.Props);
            bag.rods.AddRange(p.Rods);
            bag.lines.AddRange(p.Lines);
            bag.floats.AddRange(p.Floats);
            return bag;
        }

        static AckUpdateUsed UsedGear(PlayerState p)
        {
            var used = new AckUpdateUsed();
            if (p.UsedRod != null) used.rods.Add(p.UsedRod);
            if (p.UsedLine != null) used.lines.Add(p.UsedLine);
            if (p.UsedFloat != null) used.floats.Add(p.UsedFloat);
            return used;
        }

        /// <summary>Only the named profile fields, so the client's merge (Utils.IncUpdateData) touches nothing else.</summary>
        void SendGold(PlayerState p) =>
            Send(p, Id.AckUpdatePlayerInfo, new AckUpdatePlayerInfo { playinfo = new PBPlayerInfo { id = p.Info.id, gold = p.Info.gold } });

        void SendProfile(PlayerState p, Action<PBPlayerInfo> fields)
        {
            var info = new PBPlayerInfo { id = p.Info.id };
            fields(info);
            Send(p, Id.AckUpdatePlayerInfo, new AckUpdatePlayerInfo { playinfo = info });
        }

        void SendGearChange(PlayerState p, object item)
        {
            var bag = new AckUpdateBag();
            var used = new AckUpdateUsed();
            bool inUse = false;
            switch (item)
            {
                case RodItemInfo r: bag.rods.Add(r); used.rods.Add(r); inUse = r.id == p.Info.useRod; break;
                case LineItemInfo l: bag.lines.Add(l); used.lines.Add(l); inUse = l.id == p.Info.useLine; break;
                case FloatItemInfo f: bag.floats.Add(f); used.floats.Add(f); inUse = f.id == p.Info.useFloat; break;
                case PropItemInfo pr: bag.props.Add(pr); break;
            }
            Send(p, Id.AckUpdateBag, bag);
            if (inUse)
                Send(p, Id.AckUpdateUsed, used);
        }

        // ---------------------------------------------------------------- bag

        object FindGear(PlayerState p, int id) =>
            (object)p.Rods.FirstOrDefault(r => r.id == id) ?? (object)p.Lines.FirstOrDefault(r => r.id == id) ??
            (object)p.Floats.FirstOrDefault(r => r.id == id) ?? p.Props.FirstOrDefault(r => r.id == id);

        /// <summary>Level up a rod, line or float: pays the lvup_price of its level's row, needs a row for the next level.</summary>
        void ItemLevelUp(PlayerState p, ReqItemLevelUp req)
        {
            int code = Ok;
            var item = FindGear(p, req.id);
            int price = 0;
            bool hasNext = false;
            switch (item)
            {
                case RodItemInfo r: price = T.GetRod(r.level)?.lvup_price ?? 0; hasNext = T.GetRod(r.level + 1) != null; break;
                case LineItemInfo l: price = T.GetLine(l.level)?.lvup_price ?? 0; hasNext = T.GetLine(l.level + 1) != null; break;
                case FloatItemInfo f: price = T.GetFloat(f.level)?.lvup_price ?? 0; hasNext = T.GetFloat(f.level + 1) != null; break;
                case null: code = NoSuchItem; break;
                default: code = CannotDo; break;
            }
            if (code == Ok && !hasNext) code = MaxLevel;
            if (code == Ok && p.Gold < price) code = NotEnoughGold;
            if (code == Ok)
            {
                p.Gold -= price;
                switch (item)
                {
                    case RodItemInfo r: r.level++; r.durability = T.GetRod(r.level).endurance; break;
                    case LineItemInfo l: l.level++; break;
                    case FloatItemInfo f: f.level++; break;
                }
                SendGold(p);
                SendGearChange(p, item);
            }
            Send(p, Id.AckItemLevelUp, new AckItemLevelUp { code = code });
        }

        /// <summary>
        /// Put a skin on a rod, line or float: skin_id is the skin's item id, one listed in the gear
        /// item's arg3, and the player must hold a prop of it; 0 takes the skin off.
        /// </summary>
        void ChangeSkin(PlayerState p, ReqItemChangeSkin req)
        {
            int code = Ok;
            var item = FindGear(p, req.id);
            int configId = item switch { RodItemInfo r => r.config_id, LineItemInfo l => l.config_id, FloatItemInfo f => f.config_id, _ => 0 };
            int skinIndex = 0;
            if (item == null) code = NoSuchItem;
            else if (configId == 0) code = CannotDo;
            else if (req.skin_id != 0)
            {
                var allowed = T.GetItem(configId)?.arg3 ?? new int[0];
                var prop = p.Props.FirstOrDefault(pr => pr.config_id == req.skin_id && pr.count > 0);
                if (!allowed.Contains(req.skin_id)) code = CannotDo;
                else if (prop == null) code = NotOwned;
                else skinIndex = prop.id;
            }
            if (code == Ok)
            {
                switch (item)
                {
                    case RodItemInfo r: r.skin_index = skinIndex; break;
                    case LineItemInfo l: l.skin_index = skinIndex; break;
                    case FloatItemInfo f: f.skin_index = skinIndex; break;
                }
                SendGearChange(p, item);
            }
            Send(p, Id.AckItemChangeSkin, new AckItemChangeSkin { code = code });
        }

        /// <summary>Sell a prop whose item row can be sold: gold += sell_price * count, the prop leaves the bag.</summary>
        void SellItem(PlayerState p, ReqSellItem req)
        {
            int code = Ok;
            var item = FindGear(p, req.id);
            var prop = item as PropItemInfo;
            var row = prop != null ? T.GetItem(prop.config_id) : null;
            bool skinInUse = prop != null && (p.Rods.Any(r => r.skin_index == prop.id) || p.Lines.Any(r => r.skin_index == prop.id) || p.Floats.Any(r => r.skin_index == prop.id));
            if (item == null) code = NoSuchItem;
            else if (prop == null || row == null || row.can_sell == 0 || skinInUse) code = CannotDo;
            if (code == Ok)
            {
                p.Gold += row.sell_price * prop.count;
                p.Props.Remove(prop);
                var del = new AckDelBagItem();
                del.itemIds.Add(prop.id);
                Send(p, Id.AckDelBagItem, del);
                SendGold(p);
            }
            Send(p, Id.AckSellItem, new AckSellItem { code = code });
        }

        /// <summary>
        /// Repair a rod. Without type: back to its endurance for repair_price * endurance gold. Type 1
        /// (after an ad): ad_repair_rod_num durability for free, then the ad cooldown runs.
        /// </summary>
        void RodRepair(PlayerState p, ReqRodRepair req)
        {
            int code = Ok;
            var rod = p.Rods.FirstOrDefault(r => r.id == req.id);
            var row = rod != null ? T.GetRod(rod.level) : null;
            bool byAd = req.type == 1;
            if (rod == null || row == null) code = NoSuchItem;
            else if (byAd && (p.Info.ad_repair_rod_cd ?? 0) > 0) code = InCooldown;
            else if (!byAd && p.Gold < row.repair_price * row.endurance) code = NotEnoughGold;
            if (code == Ok)
            {
                if (byAd)
                {
                    rod.durability = Math.Min(row.endurance, rod.durability + T.constant.ad_repair_rod_num);
                    p.AdRepairRodUntil = Now.AddSeconds(T.constant.ad_repair_rod_cd);
                    p.UpdateCooldowns(Now);
                    SendProfile(p, i => i.ad_repair_rod_cd = p.Info.ad_repair_rod_cd);
                }
                else
                {
                    p.Gold -= row.repair_price * row.endurance;
                    rod.durability = row.endurance;
                    SendGold(p);
                }
                SendGearChange(p, rod);
            }
            Send(p, Id.AckRodRepair, new AckRodRepair { code = code });
        }

        // ---------------------------------------------------------------- fishing scene

        bool HasBuff(PlayerState p, int eventType, out int param)
        {
            param = 0;
            ExpireBuffs(p);
            foreach (var b in p.Buffs)
            {
                var w = T.GetWheel(b.WheelId);
                if (w != null && w.event_type == eventType && int.TryParse(b.Param, out var v))
                {
                    param += v;
                }
            }
            return param != 0;
        }

        /// <summary>Sizes of new scene fish: any size of the fish table; the big-fish boost (wheel event 3) makes the biggest likelier by its percent.</summary>
        List<int> RollFish(PlayerState p, int count)
        {
            var sizes = T.FishSizes();
            if (sizes.Length == 0)
                sizes = new[] { 0 };
            HasBuff(p, 3, out int bigBonus);
            var list = new List<int>();
            for (int i = 0; i < count; i++)
            {
                if (bigBonus > 0 && _random.Next(100) < bigBonus)
                    list.Add(sizes[sizes.Length - 1]);
                else
                    list.Add(sizes[_random.Next(sizes.Length)]);
            }
            return list;
        }

        void EnterDungeon(PlayerState p)
        {
            p.SceneFish = RollFish(p, O.SceneFishCount);
            var ack = new AckEnterDungeon { code = Ok };
            ack.fish_size_list.AddRange(p.SceneFish);
            Send(p, Id.AckEnterDungeon, ack);
        }

        /// <summary>Type 0 spends one of refresh_scene_count; type 1 (after an ad) needs the ad cooldown over and starts it.</summary>
        void RefreshScene(PlayerState p, ReqRefreshScene req)
        {
            int code = Ok;
            if (req.type == 1)
            {
                if ((p.Info.ad_refresh_scene_cd ?? 0) > 0) code = InCooldown;
                else
                {
                    p.AdRefreshSceneUntil = Now.AddSeconds(T.constant.refresh_scene_ad_cd);
                    p.UpdateCooldowns(Now);
                    SendProfile(p, i => i.ad_refresh_scene_cd = p.Info.ad_refresh_scene_cd);
                }
            }
            else
            {
                if ((p.Info.refresh_scene_count ?? 0) <= 0) code = NoCount;
                else
                {
                    p.Info.refresh_scene_count--;
                    SendProfile(p, i => i.refresh_scene_count = p.Info.refresh_scene_count);
                }
            }
            var ack = new AckRefreshScene { code = code };
            if (code == Ok)
            {
                p.SceneFish = RollFish(p, O.SceneFishCount);
                ack.fish_size_list.AddRange(p.SceneFish);
            }
            Send(p, Id.AckRefreshScene, ack);
        }

        /// <summary>The line in use breaks with its table chance for the fish's size (small/mid/big_linebreak percent), less failRateDown.</summary>
        void FightBreak(PlayerState p, ReqFightBreak req)
        {
            var line = p.UsedLine != null ? T.GetLine(p.UsedLine.level) : null;
            float chance = line == null ? 0 : req.fish_size switch
            {
                0 => line.small_linebreak, 1 => line.mid_linebreak, 2 => line.big_linebreak, _ => 0,
            };
            chance -= p.Info.failRateDown ?? 0;
            int result = _random.NextDouble() * 100 < chance ? 1 : 0;
            Send(p, Id.AckFightBreak, new AckFightBreak { code = Ok, result = result });
        }

        /// <summary>
        /// End of a fight. Type 0 (caught): a fish of that size from the fish table, its twinkle kind
        /// by chance; it goes into the collection and waits to be sold. Types 0 and 2 (line broken)
        /// wear the rod by the size's cost. Types 1 and 3 (escaped, empty) only echo.
        /// </summary>
        void FightResult(PlayerState p, ReqFightResult req)
        {
            int type = req.type ?? 0;
            var rod = p.UsedRod;
            var rodRow = rod != null ? T.GetRod(rod.level) : null;
            var ack = new AckFightResult { code = Ok, type = type };
            if (type == 0)
            {
                var candidates = T.fish.Where(f => f.size == req.fish_size && f.twinkle == 0 && T.FishItem(f.id) != null).ToList();
                if (candidates.Count == 0)
                {
                    Send(p, Id.AckFightResult, new AckFightResult { code = NoFish, type = type });
                    return;
                }
                var fish = candidates[_random.Next(candidates.Count)];
                var baseItem = T.FishItem(fish.id);
                var caught = baseItem;
                HasBuff(p, 5, out int twinkleBonus);
                var twinkleItem = fish.fish_twinkle != 0 ? T.GetItem(fish.fish_twinkle) : null;
                bool twinkle = twinkleItem != null && _random.Next(100) < O.TwinkleChance + twinkleBonus;
                if (twinkle)
                    caught = twinkleItem;

                bool isNew = AddFishTag(p, baseItem.id, twinkle);
                p.PendingCatch = caught.id;
                ack.fish_id = caught.id;
                ack.new_fish = isNew ? 1 : 0;
                int at = p.SceneFish.IndexOf(req.fish_size);
                if (at >= 0)
                    p.SceneFish.RemoveAt(at);
            }
            if ((type == 0 || type == 2) && rod != null && rodRow != null)
            {
                int cost = req.fish_size switch { 0 => rodRow.small_cost, 1 => rodRow.mid_cost, _ => rodRow.big_cost };
                rod.durability = Math.Max(0, rod.durability - cost);
                SendGearChange(p, rod);
            }
            Send(p, Id.AckFightResult, ack);
            if (type == 0)
            {
                // The caught fish is replaced, so the scene keeps its number of fish.
                var add = new AckAddFish();
                add.fish_size.AddRange(RollFish(p, 1));
                p.SceneFish.AddRange(add.fish_size);
                Send(p, Id.AckAddFish, add);
                Send(p, Id.AckFishTagList, FishTagsAck(p));
            }
        }

        /// <summary>Collection entry of the plain fish: state 1 caught, 2 its twinkle kind caught too. True when this catch is new to it.</summary>
        bool AddFishTag(PlayerState p, int baseItemId, bool twinkle)
        {
            bool isNew = false;
            if (!p.FishTags.TryGetValue(baseItemId, out var tag))
            {
                tag = new FishTagInfo { config_id = baseItemId, state = 0, count = 0 };
                p.FishTags[baseItemId] = tag;
            }
            int state = twinkle ? 2 : 1;
            if (tag.state < state)
            {
                isNew = true;
                tag.state = state;
                tag.red_dot = 1;
            }
            tag.count++;
            tag.time = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
            return isNew;
        }

        /// <summary>
        /// Sell the caught fish: its sell_price, at the fisherman's rate when a task wants it, doubled
        /// (ad_sell_reward_rate) for type 2 after an ad, times the sell boost; one step of wheel progress.
        /// </summary>
        void FightDoResult(PlayerState p, ReqFightDoResult req)
        {
            var item = p.PendingCatch != 0 ? T.GetItem(p.PendingCatch) : null;
            if (item == null)
            {
                Send(p, Id.AckFightDoResult, new AckFightDoResult { code = NoFish });
                return;
            }
            if (req.type == 2 && (p.Info.ad_sell_count ?? 0) <= 0)
            {
                Send(p, Id.AckFightDoResult, new AckFightDoResult { code = NoCount });
                return;
            }
            p.PendingCatch = 0;
            ExpireTasks(p);
            int gold = item.sell_price;
            var task = p.TaskState == 0 ? p.Tasks.FirstOrDefault(t => t.fish_id == item.id && (t.sold_num ?? 0) < (t.fish_num ?? 0)) : null;
            if (task != null)
            {
                gold = task.price ?? item.sell_price * T.constant.fish_man_sell_reward_rate;
                task.sold_num = (task.sold_num ?? 0) + 1;
                if (p.Tasks.All(t => (t.sold_num ?? 0) >= (t.fish_num ?? 0)))
                    p.TaskState = 1;
            }
            else if (req.type == 2)
            {
                gold *= T.constant.ad_sell_reward_rate;
                p.Info.ad_sell_count--;
            }
            if (HasBuff(p, 2, out int rate) && rate > 0)
                gold *= rate;
            p.Gold += gold;

            int limit = T.constant.wheel_uplimit;
            if (p.WheelProgress < limit)
            {
                p.WheelProgress++;
                if (p.WheelProgress >= limit)
                {
                    // A full bar readies a spin with a fresh wheel.
                    p.WheelOpState = 1;
                    p.WheelOneMore = false;
                    RollWheel(p, false);
                    Send(p, Id.AckWheelItems, WheelItemsAck(p, Ok));
                }
            }
            SendProfile(p, i => { i.gold = p.Info.gold; i.ad_sell_count = p.Info.ad_sell_count; });
            Send(p, Id.AckWheelInfo, WheelInfo(p));
            if (task != null)
                Send(p, Id.AckUpdateTask, TaskAck(p));
            var ack = new AckFightDoResult { code = Ok };
            ack.reward.Add(new RewardInfo { config_id = T.GoldItemId, count = gold });
            Send(p, Id.AckFightDoResult, ack);
        }

        // ---------------------------------------------------------------- lucky wheel

        static AckWheelInfo WheelInfo(PlayerState p) => new AckWheelInfo { op_state = p.WheelOpState, progress = p.WheelProgress };

        /// <summary>A new wheel: every wheel row in a shuffled order, and the prize drawn by weight_extract (weight_return for the spin after an ad).</summary>
        void RollWheel(PlayerState p, bool oneMore)
        {
            var rows = T.wheels.OrderBy(_ => _random.Next()).ToList();
            p.WheelItems = rows.Select(w =>
            {
                var item = new PBWheelItem { id = w.id };
                item.@params.AddRange(w.event_para);
                return item;
            }).ToList();
            int total = rows.Sum(w => Math.Max(0, oneMore ? w.weight_return : w.weight_extract));
            p.WheelResult = rows.Count > 0 ? rows[0].id : 0;
            if (total > 0)
            {
                int roll = _random.Next(total);
                foreach (var w in rows)
                {
                    roll -= Math.Max(0, oneMore ? w.weight_return : w.weight_extract);
                    if (roll < 0) { p.WheelResult = w.id; break; }
                }
            }
        }

        static AckWheelItems WheelItemsAck(PlayerState p, int code)
        {
            var ack = new AckWheelItems { code = code, result = p.WheelResult };
            ack.items.AddRange(p.WheelItems);
            return ack;
        }

        /// <summary>Type 1: the one more spin offered after a spin (op_state 2). Type 2: a new wheel after an ad, when the ad cooldown is over. Others: the wheel as it is.</summary>
        void WheelItems(PlayerState p, ReqWheelItems req)
        {
            int code = Ok;
            if (req.type == 1)
            {
                if (p.WheelOpState != 2) code = CannotDo;
                else
                {
                    p.WheelOneMore = true;
                    RollWheel(p, true);
                }
            }
            else if (req.type == 2)
            {
                if ((p.Info.ad_refresh_wheel_cd ?? 0) > 0) code = InCooldown;
                else
                {
                    RollWheel(p, p.WheelOneMore);
                    p.AdRefreshWheelUntil = Now.AddSeconds(T.constant.ad_refresh_wheel_cd);
                    p.UpdateCooldowns(Now);
                    SendProfile(p, i => i.ad_refresh_wheel_cd = p.Info.ad_refresh_wheel_cd);
                }
            }
            Send(p, Id.AckWheelItems, WheelItemsAck(p, code));
        }

        /// <summary>
        /// The spin: with a full bar (op_state 1) it uses the bar and offers one more (op_state 2);
        /// the one more spin ends the offer. The prize: gold (event 1), a boost (events 2, 3, 5, for
        /// buff_time seconds, added up when cumulative), rod durability (event 4).
        /// </summary>
        void WheelResult(PlayerState p)
        {
            if (p.WheelOpState != 1 && !p.WheelOneMore)
            {
                Send(p, Id.AckWheelResult, new AckWheelResult { code = CannotDo });
                return;
            }
            var w = T.GetWheel(p.WheelResult);
            var ack = new AckWheelResult { code = Ok, result = p.WheelResult };
            if (w != null)
            {
                int.TryParse(w.event_para.FirstOrDefault(), out int value);
                ack.@params.AddRange(w.event_para);
                switch (w.event_type)
                {
                    case 1:
                        p.Gold += value;
                        SendGold(p);
                        break;
                    case 4:
                        var rod = p.UsedRod;
                        var row = rod != null ? T.GetRod(rod.level) : null;
                        if (rod != null)
                        {
                            rod.durability = Math.Min(row?.endurance ?? int.MaxValue, rod.durability + value);
                            SendGearChange(p, rod);
                        }
                        break;
                    default:
                        var buff = AddBuff(p, w);
                        ack.@params.Add(p.RemainSeconds(buff.Until, Now).ToString());
                        Send(p, Id.AckBuffers, BuffersAck(p));
                        break;
                }
            }
            if (p.WheelOneMore)
            {
                p.WheelOneMore = false;
                p.WheelOpState = p.WheelProgress >= T.constant.wheel_uplimit ? 1 : 0;
            }
            else
            {
                p.WheelProgress = Math.Max(0, p.WheelProgress - T.constant.wheel_uplimit);
                p.WheelOpState = 2;
            }
            Send(p, Id.AckWheelInfo, WheelInfo(p));
            Send(p, Id.AckWheelResult, ack);
        }

        // ---------------------------------------------------------------- boosts

        PlayerState.Buff AddBuff(PlayerState p, GameTables.Wheel w)
        {
            ExpireBuffs(p);
            var buff = p.Buffs.FirstOrDefault(b => b.WheelId == w.id);
            if (buff != null && w.is_cumulative != 0)
                buff.Until = buff.Until.AddSeconds(w.buff_time);
            else
            {
                p.Buffs.RemoveAll(b => b.WheelId == w.id);
                buff = new PlayerState.Buff { WheelId = w.id, Until = Now.AddSeconds(w.buff_time), Param = w.event_para.FirstOrDefault() ?? "" };
                p.Buffs.Add(buff);
            }
            return buff;
        }

        void ExpireBuffs(PlayerState p) => p.Buffs.RemoveAll(b => b.Until <= Now);

        AckBuffers BuffersAck(PlayerState p)
        {
            ExpireBuffs(p);
            var ack = new AckBuffers();
            foreach (var b in p.Buffs)
            {
                int remain = p.RemainSeconds(b.Until, Now);
                var info = new PBBufferInfo { id = b.WheelId, remain_second = remain };
                info.@params.Add(b.Param);
                info.@params.Add(remain.ToString());
                ack.buffers.Add(info);
            }
            return ack;
        }

        void SendBuffers(PlayerState p) => Send(p, Id.AckBuffers, BuffersAck(p));

        /// <summary>The client saw a boost run out: the list as the server has it (an early report changes nothing).</summary>
        void BufferTimeout(PlayerState p, ReqBufferTimeout req) => SendBuffers(p);

        // ---------------------------------------------------------------- fisherman's task

        /// <summary>New tasks: distinct plain fish (no twinkle kind), 1 to 3 of each, at sell_price * fish_man_sell_reward_rate.</summary>
        List<PBTask> NewTasks()
        {
            var fishItems = T.fish.Where(f => f.twinkle == 0).Select(f => T.FishItem(f.id)).Where(i => i != null)
                .OrderBy(_ => _random.Next()).Take(O.TaskCount).ToList();
            int n = 1;
            return fishItems.Select(i => new PBTask
            {
                id = n++, fish_id = i.id, fish_num = 1 + _random.Next(3), sold_num = 0,
                price = i.sell_price * T.constant.fish_man_sell_reward_rate,
            }).ToList();
        }

        void NewTaskSet(PlayerState p)
        {
            p.Tasks = NewTasks();
            p.TaskState = 0;
            p.TaskEndsAt = Now.AddSeconds(O.TaskStaySeconds);
        }

        /// <summary>Open tasks whose time is up are replaced by new ones.</summary>
        void ExpireTasks(PlayerState p)
        {
            if (p.TaskState == 0 && p.TaskEndsAt <= Now)
                NewTaskSet(p);
        }

        /// <summary>return_time: while open, the seconds the tasks stay; while the fisherman is away, the seconds until he is back.</summary>
        AckUpdateTask TaskAck(PlayerState p, int code = Ok)
        {
            ExpireTasks(p);
            var ack = new AckUpdateTask { code = code, state = p.TaskState,
                return_time = p.RemainSeconds(p.TaskState == 2 ? p.FishManReturnsAt : p.TaskEndsAt, Now) };
            ack.task_list.AddRange(p.Tasks);
            return ack;
        }

        void SendTask(PlayerState p) => Send(p, Id.AckUpdateTask, TaskAck(p));

        /// <summary>Type 1 (after an ad): new tasks while open, one of ad_refresh_task_count, then the ad cooldown. Others: the task as it is.</summary>
        void UpdateTask(PlayerState p, ReqUpdateTask req)
        {
            int code = Ok;
            ExpireTasks(p);
            if (req.type == 1)
            {
                if (p.TaskState != 0) code = CannotDo;
                else if ((p.Info.ad_refresh_task_count ?? 0) <= 0) code = NoCount;
                else if ((p.Info.ad_refresh_task_cd ?? 0) > 0) code = InCooldown;
                else
                {
                    NewTaskSet(p);
                    p.Info.ad_refresh_task_count--;
                    p.AdRefreshTaskUntil = Now.AddSeconds(T.constant.ad_fish_man_cd);
                    p.UpdateCooldowns(Now);
                    SendProfile(p, i => { i.ad_refresh_task_count = p.Info.ad_refresh_task_count; i.ad_refresh_task_cd = p.Info.ad_refresh_task_cd; });
                }
            }
            Send(p, Id.AckUpdateTask, TaskAck(p, code));
        }

        /// <summary>Finished tasks pay the fish's plain sell value once more in gold; the fisherman then leaves for FishManAwaySeconds.</summary>
        void TaskReward(PlayerState p)
        {
            if (p.TaskState != 1)
            {
                Send(p, Id.AckGetTaskReward, new AckGetTaskReward { code = CannotDo });
                return;
            }
            int gold = p.Tasks.Sum(t => (T.GetItem(t.fish_id ?? 0)?.sell_price ?? 0) * (t.fish_num ?? 0));
            p.Gold += gold;
            p.TaskState = 2;
            p.FishManReturnsAt = Now.AddSeconds(O.FishManAwaySeconds);
            SendGold(p);
            Send(p, Id.AckUpdateTask, TaskAck(p));
            var ack = new AckGetTaskReward { code = Ok };
            ack.rewards.Add(new RewardInfo { config_id = T.GoldItemId, count = gold });
            Send(p, Id.AckGetTaskReward, ack);
        }

        /// <summary>The fisherman is back once his time is up: new tasks; before that the "not back yet" tip code.</summary>
        void FishManReturn(PlayerState p)
        {
            int code = Ok;
            if (p.TaskState != 2) code = CannotDo;
            else if (p.FishManReturnsAt > Now) code = FishManNotBack;
            else
            {
                NewTaskSet(p);
                Send(p, Id.AckUpdateTask, TaskAck(p));
            }
            Send(p, Id.AckFishManReturn, new AckFishManReturn { code = code });
        }

        // ---------------------------------------------------------------- collection, chat

        static AckFishTagList FishTagsAck(PlayerState p)
        {
            var ack = new AckFishTagList();
            ack.tags.AddRange(p.FishTags.Values.OrderBy(t => t.config_id));
            return ack;
        }

        void SendFishTags(PlayerState p) => Send(p, Id.AckFishTagList, FishTagsAck(p));

        /// <summary>The player looked at a fish: its red dot goes. There is no reply id of its own, so the list is the reply.</summary>
        void DetailFishTag(PlayerState p, ReqDetailFishTag req)
        {
            if (p.FishTags.TryGetValue(req.config_id, out var tag))
                tag.red_dot = 0;
            SendFishTags(p);
        }

        void Chat(PlayerState p, ReqChat req)
        {
            var ack = new AckChat { channel = req.channel ?? 0 };
            ack.chats.Add(new ChatInfo { chater = p.Info.nick_name ?? p.UserName, content = req.content ?? "", sendTime = DateTime.Now.ToString("HH:mm:ss") });
            Send(p, Id.AckChat, ack);
        }
    }
}
