using System.Collections.Generic;
using ThinkingAnalytics;
using UnityEngine;

/// <summary>
/// 埋点数据帮助类
/// </summary>
public class ThinkingDataHelper
{
    /// <summary>
    /// 进入钓鱼场景
    /// </summary>
    public static void fight_enter()
    {
        var dict = new Dictionary<string, object>() {
           
        };
        
        ThinkingAnalyticsAPI.Track("fight_enter", dict);
    }

    
    /// <summary>
    /// 钓鱼结果
    /// fishingrod_disconnection
    /// fish_id
    /// fish_quality 鱼的品质
    /// fish_size 鱼的尺寸
    /// is_bite_happend 咬钩是否成功
    /// is_catch_fish 钓起鱼成功
    /// is_no_bite 是否脱钩
    /// is_run_away 逃跑
    /// is_sparkle_fish 光亮鱼
    /// </summary>
    public static void fight_result(
        string fishingrod_disconnection,
        string fish_id,
        string fish_quality,
        string fish_size,
        string is_bite_happend,
        string is_catch_fish,
        string is_no_bite,
        string is_run_away,
        string is_sparkle_fish
        )
    {
        // Every value is sent as a string, with "yes"/"no" flags, not booleans.
        var dict = new Dictionary<string, object>() {
           {"fishingrod_disconnection" , fishingrod_disconnection},// yes no
           {"fish_id" , fish_id},// from data
           {"fish_quality" , fish_quality},// 根据，笨，傻，笨+，神
           {"fish_size" , fish_size},// common extra record
           {"is_bite_happend" , is_bite_happend},// yes no
           {"is_catch_fish" , is_catch_fish},// yes no
           {"is_no_bite" , is_no_bite},// yes no
           {"is_run_away" , is_run_away},// yes no
           {"is_sparkle_fish" , is_sparkle_fish},// yes no
        };
        
        ThinkingAnalyticsAPI.Track("fight_result", dict);
    }

    /// <summary>
    /// 获得物品列表 用|分割 格式：物品id|物品数量 拾取
    /// </summary>
    /// <param name="ids"></param>
    public static void package_item_list(List<string> ids)
    {
        List<object> list = new List<object>();
        
        // The SDK takes list properties as object lists, so the strings are copied into one.
        list.AddRange(ids);
        var dict = new Dictionary<string, object>() {
           {"package_item_list" ,list}
            
        };
        
        ThinkingAnalyticsAPI.Track("package_item_list", dict);
    }

    /// <summary>
    /// 全屏广告
    /// </summary>
    /// <param name="is_succeed">广告加载是否成功 yes/no</param>
    /// <param name="use_scenarios">广告id</param>
    public static void full_screen_ads(
        string is_succeed,
        string use_scenarios
        )
    {
        var dict = new Dictionary<string, object>() {
           {"is_succeed" , is_succeed}, // yes no 广告加载是否成功
           {"use_scenarios" , use_scenarios}, //  广告id
            
        };
        
        ThinkingAnalyticsAPI.Track("full_screen_ads", dict);
    }


    
    /// <summary>
    /// 获得金币
    /// </summary>
    /// <param name="get_channel"></param>
    /// <param name="get_coin_count">获得金币数量</param>
    /// <param name="remain_count"></param>
    public static void get_coin(
        string get_channel,
        int get_coin_count,
        int remain_count
        )
    {
        var dict = new Dictionary<string, object>() {
           {"get_channel" , get_channel}, // shopping-购买  获得来源     
           {"get_coin_count" , get_coin_count}, // 整数 此次获得金币量
           {"remain_count" , remain_count}, // 剩余量
            
        };
        
        ThinkingAnalyticsAPI.Track("get_coin", dict);
    }

    /// <summary>
    /// 换肤
    /// </summary>
    /// <param name="skin_id">皮肤id</param>
    /// <param name="skin_type">fishing_rod/lure/fishingfloat</param>
    public static void get_skin(
        string skin_id,
        string skin_type
        )
    {
        var dict = new Dictionary<string, object>() {
           {"skin_id" , skin_id},
           {"skin_type" , skin_type},
            
        };
        
        ThinkingAnalyticsAPI.Track("get_skin", dict);
    }


    
    
    /// <summary>
    /// 装备升级
    /// </summary>
    /// <param name="item_id"></param>
    /// <param name="item_level_after">升级后</param>
    /// <param name="item_level_before">升级前</param>
    /// <param name="item_type">fishing_rod/lure/fishingfloat</param>
    public static void levelup_item(
        string item_id,
        int item_level_after,
        int item_level_before,
        string item_type
        )
    {
        var dict = new Dictionary<string, object>() {
           {"item_id" , item_id}, 
           {"item_level_after" , item_level_after},
           {"item_level_before" , item_level_before},
           {"item_type" , item_type},
            
        };
        
        ThinkingAnalyticsAPI.Track("levelup_item", dict);
    }

    /// <summary>
    /// 登录
    /// </summary>
    public static void login()
    {
        var dict = new Dictionary<string, object>() {
            
        };
        
        ThinkingAnalyticsAPI.Track("login", dict);
    }
    
    
    /// <summary>
    /// 在线时长
    /// </summary>
    /// <param name="online_duration_sec"></param>
    public static void online_duration(
        int online_duration_sec
        
        )
    {
        var dict = new Dictionary<string, object>() {
           {"online_duration_sec" , online_duration_sec}, // 秒
            
        };
        
        ThinkingAnalyticsAPI.Track("online_duration", dict);
    }


    
    /// <summary>
    /// 进入界面
    /// </summary>
    /// <param name="interface_id">界面id</param>
    public static void open_interface(
        string interface_id
        
        )
    {
        var dict = new Dictionary<string, object>() {
           {"interface_id" , interface_id}, // 界面id 取值参考
            
        };
        
        ThinkingAnalyticsAPI.Track("open_interface", dict);
    }
    
    /// <summary>
    /// 刷新鱼塘
    /// </summary>
    /// <param name="is_succeed"></param>
    /// <param name="refresh_type"></param>
    public static void refresh_fishpond(
        string is_succeed,
        string refresh_type
        )
    {
        var dict = new Dictionary<string, object>() {
           {"is_succeed" , is_succeed}, // yes /no
           {"refresh_type" , refresh_type}, // gold /ad
           {"role_id" , "1"}, // 公共属性
            
        };
        
        ThinkingAnalyticsAPI.Track("refresh_fishpond", dict);
    }

    /// <summary>
    /// 修复鱼竿
    /// </summary>
    /// <param name="is_succeed">修复是否成功 yes/no</param>
    /// <param name="repair_type">gold金币 ad广告</param>
    public static void repair_fishing_rod(
        string is_succeed,
        string repair_type
        )
    {
        var dict = new Dictionary<string, object>() {
           {"is_succeed" , is_succeed}, // yse/no
           {"repair_type" , repair_type}, // gold /ad
            
        };
        
        ThinkingAnalyticsAPI.Track("repair_fishing_rod", dict);
    }

    /// <summary>
    /// 用户注册
    /// </summary>
    public static void register()
    {
        var dict = new Dictionary<string, object>() {
            
        };
        
        ThinkingAnalyticsAPI.Track("register", dict);
    }

    /// <summary>
    /// 使用广告成功
    /// </summary>
    /// <param name="use_scenarios"></param>
    /// <param name="is_succeed"></param>
    public static void use_advertisement(
        string use_scenarios,
        string is_succeed
        )
    {
        var dict = new Dictionary<string, object>() {
           {"is_succeed" , is_succeed}, // yes/no
           {"use_scenarios" , use_scenarios}, // 广告id
            
        };
        
        ThinkingAnalyticsAPI.Track("use_advertisement", dict);
    }
    
    
    /// <summary>
    /// 使用金币
    /// </summary>
    /// <param name="remain_count"></param>
    /// <param name="use_channel"></param>
    /// <param name="use_coin_count"></param>
    public static void use_coin(
        int remain_count,
        string use_channel,
        int use_coin_count
        
        )
    {
        var dict = new Dictionary<string, object>() {
           {"remain_count" , remain_count}, 
           {"use_channel" , use_channel}, // 花费方式
           {"use_coin_count" , use_coin_count},
            
        };
        
        ThinkingAnalyticsAPI.Track("use_coin", dict);
    }

    /// <summary>
    /// 使用转盘
    /// </summary>
    /// <param name="id"></param>
    /// <param name="value">道具|数量</param>
    public static void use_wheels(
        int id,
        List<string> value
        )
    {
        List<object> list = new List<object>();
        // The wheel id goes first in the same list, ahead of the item entries.
        list.Add(id);
        list.AddRange(value);
        
        var dict = new Dictionary<string, object>() {
           {"obtain_items_list" , list}, 
            
        };
        
        ThinkingAnalyticsAPI.Track("use_wheels", dict);
    }

    
    /// <summary>
    /// 图鉴收集
    /// </summary>
    /// <param name="illustrations_quality">common extra record</param>
    /// <param name="is_sparkle_fish">yes no</param>
    public static void illustrations_collect(
        string illustrations_quality,
        string is_sparkle_fish
        )
    {
        var dict = new Dictionary<string, object>() {
            {"illustrations_quality" , illustrations_quality}, // common extra record
            {"is_sparkle_fish" , is_sparkle_fish},// yes no
        };
        
        ThinkingAnalyticsAPI.Track("illustrations_collect", dict);
    }
    
    
    
    
}
