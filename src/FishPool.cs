/*
 * Serializable data record holding an id, a name and a drop_id.
 */
using System;
using ExcelDataReader;
using UnityEngine;

[Serializable]
public class FishPool
{
    public int id;
    public string name;
    public int drop_id;

}
