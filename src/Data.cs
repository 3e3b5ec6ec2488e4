/*
 * Holds the game's static configuration once loaded. Load opens one asset bundle, turns the
 * DataObject lists into int-keyed dictionaries and keeps three behavior-tree assets: fish AI, fish
 * skills and level flow. Row getters return null for an unknown id. The tree getters hand out deep
 * clones, so each caller runs its own tree state. Load must run before any getter, since every
 * dictionary and asset field starts null.
 */
using System.Collections.Generic;
using UnityEngine;

public class Data
{
	public static table_constant constant;

	public static Dictionary<int, table_tips> tips;
	public static Dictionary<int, table_fish> fish;
	public static Dictionary<int, table_item> items;
	public static Dictionary<int, table_rod> rods;
	public static Dictionary<int, table_float> floats;
	public static Dictionary<int, table_line> lines;
	public static Dictionary<int, table_wheel> wheels;

	public static BT2.NodeAsset ai;	// 行为树(鱼)
	public static BT2.NodeAsset skill;	// 行为树(鱼技能)
	public static BT2.NodeAsset map;	// 行为树(关卡流程)

	/// <summary>
	/// Scans the root nodes of the level-flow asset for the id and deep-clones the first match, so
	/// callers can run it without sharing state; null comes back when no root matches.
	/// </summary>
	public static BT2.Node GetMapNodeAndClone(int id)
	{
		foreach (BT2.Node_Root i in map.nodes)
		{
			if (i.id == id)
			{
				return i.DeepClone();
			}
		}

		return null;
	}

	/// <summary>
	/// Same id search as GetMapNodeAndClone, over the skill asset.
	/// </summary>
	public static BT2.Node GetSkillNodeAndClone(int id)
	{
		foreach(BT2.Node_Root i in skill.nodes)
		{
			if (i.id == id)
			{
				return i.DeepClone();
			}
		}

		return null;
	}

	/// <summary>
	/// Same id search over the fish AI asset; Fish uses it both for its main tree and for skill
	/// actions.
	/// </summary>
	public static BT2.Node GetAINodeAndClone(int id)
	{
		foreach (BT2.Node_Root i in ai.nodes)
		{
			if (i.id == id)
			{
				return i.DeepClone();
			}
		}

		return null;
	}

	public static table_wheel GetWheel(int id)
	{
		table_wheel result;
		if (wheels.TryGetValue(id, out result) == false)
			return null;

		return result;
	}

	public static table_rod GetRod(int id)
	{
		table_rod result;
		if (rods.TryGetValue(id, out result) == false)
			return null;

		return result;
	}

	public static List<table_item> GetRodSkins()
	{
		List<table_item> result = new List<table_item>();
		// Item 2000001's arg3 array holds the item ids of rod skins; each is resolved through
		// GetItem, so an id missing from items adds a null entry.
		foreach (int i in GetItem(2000001).arg3)
		{
			result.Add(GetItem(i));
		}

		return result;
	}

	public static table_float GetFloat(int id)
	{
		table_float result;
		if (floats.TryGetValue(id, out result) == false)
			return null;

		return result;
	}

	public static List<table_item> GetFloatSkins()
	{
		List<table_item> result = new List<table_item>();
		// Same pattern as GetRodSkins, reading the skin list from item 4000001.
		foreach (int i in GetItem(4000001).arg3)
		{
			result.Add(GetItem(i));
		}

		return result;
	}

	public static table_line GetLine(int id)
	{
		table_line result;
		if (lines.TryGetValue(id, out result) == false)
			return null;

		return result;
	}

	public static List<table_item> GetLineSkins()
	{
		List<table_item> result = new List<table_item>();
		// Same pattern as GetRodSkins, reading the skin list from item 3000001.
		foreach (int i in GetItem(3000001).arg3)
		{
			result.Add(GetItem(i));
		}

		return result;
	}

	public static table_item GetItem(int id)
	{
		table_item result;
		if (items.TryGetValue(id, out result) == false)
			return null;

		return result;
	}

	public static string GetTipString(int code)
	{
		table_tips result = null;
		if (tips.TryGetValue(code, out result))
		{
			return result.desc;
		}
		// Falls back to the numeric code as text, so a code without a tips row still shows
		// something; for example, 2005 becomes "2005".
		return code.ToString();
	}

	public static table_fish GetFish(int id)
	{
		table_fish result;
		if (fish.TryGetValue(id, out result) == false)
			return null;

		return result;
	}

	public static List<table_item> GetItemByQualityAndType(int quality, int type)
	{
		List<table_item> result = new List<table_item>();
		// Linear scan of every item; result order follows dictionary enumeration, and the list is
		// empty when nothing matches.
		foreach (table_item t in items.Values)
		{
			if (t.quality == quality && t.type == type)
			{
				result.Add(t);
			}
		}

		return result;
	}

	// 将List转换成字典, 使用列表元素里指定字段的值作为键
	private static Dictionary<TKey, TValue> ListToDic<TKey, TValue>(List<TValue> values, string keyFieldName)
	{
		Dictionary<TKey, TValue> result = new Dictionary<TKey, TValue>();
		// The key is read through public-field reflection, so the field must be public and its
		// boxed value must unbox exactly to TKey; Dictionary.Add throws on a duplicate key.
		System.Reflection.FieldInfo field = typeof(TValue).GetField(keyFieldName);
		foreach (TValue v in values)
		{
			result.Add((TKey)field.GetValue(v), v);
		}

		return result;
	}

	private static Dictionary<int, TValue> ListToDic<TValue>(List<TValue> values, string keyFieldName)
	{
		// Int-keyed shortcut that Load uses for every table.
		return ListToDic<int, TValue>(values, keyFieldName);
	}

	private static void Load(DataObject dataObject)
	{
		fish = ListToDic(dataObject.fish, "id");
		items = ListToDic(dataObject.items, "id");
		rods = ListToDic(dataObject.rods, "id");
		floats = ListToDic(dataObject.floats, "id");
		lines = ListToDic(dataObject.lines, "id");
		wheels = ListToDic(dataObject.wheels, "id");
		// Tips are keyed by their value field rather than id, matching the code constants in
		// table_tips.
		tips = ListToDic(dataObject.tips, "value");
		constant = dataObject.constant;
	}

	public static void Load()
	{
		AssetBundle ab = ResourceMgr.LoadBundle(ResourceMgr.EResType.other, "data");
		// The ScriptableObject named tempdata is cast to DataObject and indexed before the
		// behavior trees are read.
		Load(ab.LoadAsset<ScriptableObject>("tempdata") as DataObject);
		ai = ab.LoadAsset<BT2.NodeAsset>("behavtree_ai");
		skill = ab.LoadAsset<BT2.NodeAsset>("behavtree_skill");
		map = ab.LoadAsset<BT2.NodeAsset>("behavtree_map");
	}
}
