/*
 * Exposes static Load, Save and Clear methods, which do nothing when called, and a private key.
 */
using UnityEngine;


/// <summary>
/// 硬盘保存
/// </summary>
public class LocalDataHelper
{
    public static void Load()
    {
    }


    public static void Save()
    {
    }

    static string key = "LocalData";

    public static void Clear()
    {
    }
}
