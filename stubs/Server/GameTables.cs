// Stand-in server: the rows of the game's own data bundle (StreamingAssets/data, asset "tempdata")
// that the server's rules read. The bundle is the stand-in's JSON format (DESIGN.md).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace StandIn
{
    public class GameTables
    {
        public class Fish { public int id, size, twinkle, fish_twinkle; public float chance_linebreak; }
        public class Item { public int id, quality, type, sub_id, can_sell, sell_price; public int[] arg3 = new int[0]; }
        public class Rod { public int id, endurance, big_cost, mid_cost, small_cost, repair_price, lvup_price; }
        public class Line { public int id, lvup_price; public float big_linebreak, mid_linebreak, small_linebreak; }
        public class Float { public int id, lvup_price; }
        public class Wheel { public int id, event_type, is_cumulative, buff_time, weight_extract, weight_return; public string[] event_para = new string[0]; }
        public class Constant
        {
            public int wheel_uplimit = 5, ad_sell_count, ad_sell_reward_rate = 2, refresh_scene_count, ad_fish_man_count,
                ad_repair_rod_num, fish_man_sell_reward_rate = 1;
            public float refresh_scene_ad_cd, ad_refresh_wheel_cd, ad_fish_man_cd, ad_repair_rod_cd;
        }

        /// <summary>Item table type of fish, rods, lines, floats and skins (table_item.EItemType order).</summary>
        public const int ItemFish = 1, ItemRod = 2, ItemLine = 3, ItemFloat = 4, ItemSkin = 5;
        /// <summary>Item id of gold (the item of type 0).</summary>
        public int GoldItemId = 1;

        public List<Fish> fish = new List<Fish>();
        public List<Item> items = new List<Item>();
        public List<Rod> rods = new List<Rod>();
        public List<Line> lines = new List<Line>();
        public List<Float> floats = new List<Float>();
        public List<Wheel> wheels = new List<Wheel>();
        public HashSet<int> tips = new HashSet<int>();
        public Constant constant = new Constant();

        /// <summary>Reads the "tempdata" asset of the data bundle under the served folder.</summary>
        public static GameTables Load(string bundlePath)
        {
            var t = new GameTables();
            if (!File.Exists(bundlePath))
                return t;
            using var doc = JsonDocument.Parse(File.ReadAllText(bundlePath));
            if (!doc.RootElement.TryGetProperty("tempdata", out var data))
                return t;
            var opts = new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = false,
                NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowReadingFromString };
            List<T> Rows<T>(string name) => data.TryGetProperty(name, out var e) && e.ValueKind == JsonValueKind.Array
                ? e.Deserialize<List<T>>(opts) : new List<T>();
            t.fish = Rows<Fish>("fish");
            t.items = Rows<Item>("items");
            t.rods = Rows<Rod>("rods");
            t.lines = Rows<Line>("lines");
            t.floats = Rows<Float>("floats");
            t.wheels = Rows<Wheel>("wheels");
            if (data.TryGetProperty("tips", out var tips) && tips.ValueKind == JsonValueKind.Array)
                foreach (var row in tips.EnumerateArray())
                    if (row.TryGetProperty("value", out var v) && v.ValueKind == JsonValueKind.Number)
                        t.tips.Add(v.GetInt32());
            if (data.TryGetProperty("constant", out var c) && c.ValueKind == JsonValueKind.Object)
                t.constant = c.Deserialize<Constant>(opts);
            var gold = t.items.FirstOrDefault(i => i.type == 0);
            if (gold != null)
                t.GoldItemId = gold.id;
            return t;
        }

        public Item GetItem(int id) => items.FirstOrDefault(i => i.id == id);
        public Fish GetFish(int id) => fish.FirstOrDefault(f => f.id == id);
        public Rod GetRod(int level) => rods.FirstOrDefault(r => r.id == level);
        public Line GetLine(int level) => lines.FirstOrDefault(r => r.id == level);
        public Float GetFloat(int level) => floats.FirstOrDefault(r => r.id == level);
        public Wheel GetWheel(int id) => wheels.FirstOrDefault(w => w.id == id);

        /// <summary>The item row of a fish (the item whose sub_id is the fish id).</summary>
        public Item FishItem(int fishId) => items.FirstOrDefault(i => i.type == ItemFish && i.sub_id == fishId);

        /// <summary>The fish sizes the table holds, ascending (indices into the scene's fish templates).</summary>
        public int[] FishSizes() => fish.Select(f => f.size).Distinct().OrderBy(s => s).ToArray();
    }
}
