/*
 * Serializable row types filled from the config sheets and stored in DataObject. Data keys most of
 * them by id and keys tips by value. The fields carry no logic, so their meaning comes from how
 * Data and Fish read them.
 */
using UnityEngine;

[System.Serializable]
public class table_constant : ISerializationCallbackReceiver
{
	/// <summary>
	/// Indexed by table_fish.size to get how far short of the hook a fish stops.
	/// </summary>
	public float[] fish_size_hook_dist;
	/// <summary>
	/// Indexed by table_item.quality and added to a fish's time_suffer in Fish.hold_press_time.
	/// </summary>
	public float[] fish_quality_suffer_time;
	public float light_fish_suffer_time;
	public int wheel_uplimit;
	public int ad_sell_count;
	public int[] ad_sell_fish_quality;
	public int ad_sell_reward_rate;
	public int ad_auto_refresh_scene;
	public int refresh_scene_count;
	public float refresh_scene_ad_cd;
	public float ad_refresh_wheel_cd;
	public float ad_fish_man_cd;
	public int ad_fish_man_count;
	public float ad_repair_rod_cd;
	public int ad_repair_rod_num;
	public int fish_man_sell_reward_rate;

	/// <summary>
	/// Both serialization callbacks are empty, so Unity serializes the fields as they are.
	/// </summary>
	public void OnAfterDeserialize()
	{
	}

	public void OnBeforeSerialize()
	{
	}
}

[System.Serializable]
public class table_drop
{
	public int group_id;
	public int fish_id;
	public int weight;
	public int num;
}

[System.Serializable]
public class table_fish
{
	public int id;
	public int size;
	public int twinkle;
	public int fish_twinkle;
	public string shadow;
	public string image;
	public string model;
	public int mass;
	public float chance_linebreak;
	public int time_suffer;
	public float[] resultui_pos;
	public float[] resultui_scale;
	public float[] resultui_rot;
	public float search_radius;
	public float search_radius_inc_speed;
	/// <summary>
	/// A new instance starts with these initializer values until the loader assigns the sheet's
	/// columns.
	/// </summary>
	public float max_idle_speed = 2f;
	public float max_move_target_speed = 4f;
	public float max_escape_speed = 5f;
	public float max_scare_speed = 6f;
	public float acc_speed = 3f;
	public float dec_speed = 5f;
	public float max_anim_speed = 5f;
}

[System.Serializable]
public class table_float
{
	public int id;
	public string name;
	public float big_refresh;
	public float mid_refresh;
	public float small_refresh;
	public int lvup_price;
}

[System.Serializable]
public class table_item
{
	/// <summary>
	/// Names the values stored in the int type field, which GetItemByQualityAndType compares
	/// against.
	/// </summary>
	public enum EItemType
	{
		Money = 0,
		Fish = 1,
		FishRod = 2,
		FishLine = 3,
		FishFloat = 4,
		Skin = 5,
	}

	public int id;
	public string name;
	public int quality;
	public int limit;
	public string desc;
	public string icon;
	public string bigIcon;
	public int type;
	/// <summary>
	/// For a fish item, this is the id of its table_fish row, as Fish.data reads it.
	/// </summary>
	public int sub_id;
	public int arg1;
	public int arg2;
	/// <summary>
	/// For items 2000001, 3000001 and 4000001, this holds the skin item ids read by Data's skin
	/// getters.
	/// </summary>
	public int[] arg3;
	public string[] arg4;
	public int can_sell;
	public int sell_price;
}

[System.Serializable]
public class table_line
{
	public int id;
	public string name;
	public float big_linebreak;
	public float mid_linebreak;
	public float small_linebreak;
	public int lvup_price;
}

[System.Serializable]
public class table_pool
{
	public int id;
	public string name;
	public int group_id;
}

[System.Serializable]
public class table_rod
{
	public int id;
	public string name;
	public string model;
	public int endurance;
	public int big_cost;
	public int mid_cost;
	public int small_cost;
	public int repair_price;
	public int lvup_price;
}

[System.Serializable]
public class table_tips
{
	/// <summary>
	/// Key of Data.tips; the constants below are codes to pass to Data.GetTipString.
	/// </summary>
	public int value;
	public string desc;

	public const int INVALID_LOGIN_DATA = 2000;
	public const int CAN_NOT_CONNECT_TOSERVER = 2001;
	public const int RECONNECT_FAILED = 2002;
	public const int CAN_NOT_CONNECT_TOSERVER2 = 2003;
	public const int FIX_SUCCESS = 2004;
	public const int FISH_MAN_NOT_RETURN = 2005;
}

[System.Serializable]
public class table_wheel
{
	public int id;
	public string name;
	public string name_result;
	public string image;
	public string desc;
	public int event_type;
	public string[] event_para;
	public string buff_image;
	public int is_cumulative;
	public int buff_time;
	public int weight_extract;
	public int weight_return;
}
