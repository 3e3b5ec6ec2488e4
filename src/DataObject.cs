/*
 * Builds the config asset in the editor. LoadFromExcel reads each workbook sheet from a folder
 * beside the project's Assets directory into public lists, which Data later indexes. A sheet that
 * fails is logged and its list stays null.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System;
using System.Reflection;

public class DataObject : ScriptableObject
{
	/// <summary>
	/// Set by the public LoadFromExcel before any sheet is read; the generic overload joins it with
	/// each file name.
	/// </summary>
	static string table_dir_path = null;

	public List<table_fish> fish;
	public table_constant constant;
	public List<table_tips> tips;
	public List<table_item> items;
	public List<table_float> floats;
	public List<table_rod> rods;
	public List<table_line> lines;
	public List<table_wheel> wheels;

	List<T> LoadFromExcel<T>(string fileName, string sheetName) where T : new()
	{
		try
		{
			ExcelReader excelReader = ExcelReader.LoadFromExcel(Path.Combine(table_dir_path, fileName));
			return excelReader.LoadDataList<T>(sheetName);
		}
		catch (Exception e)
		{
			Debug.LogErrorFormat("读取配置表错误 {0} {1}", fileName, sheetName);
			Debug.LogException(e);
		}

		return null;
	}

	public void LoadFromExcel()
	{
		table_dir_path = Path.Combine(Application.dataPath, "..", "文档", "配置表");
		fish = LoadFromExcel<table_fish>("table_fish.xlsx", "tableFish");
		tips = LoadFromExcel<table_tips>("tips.xlsx", "tip");

		List<table_constant_excel> constant_excel = LoadFromExcel<table_constant_excel>("constant.xlsx", "constant");
		constant = new table_constant();
		// If the constant sheet failed, the loop runs over an empty list and every constant keeps
		// its default.
		foreach (table_constant_excel i in constant_excel ?? new List<table_constant_excel>())
		{
			// Each row names a public field of table_constant. Rows with unknown names are
			// skipped, and a value that fails to convert is logged while the field keeps its prior
			// value.
			FieldInfo f = constant.GetType().GetField(i.name);
			if (f != null)
			{
				try
				{
					f.SetValue(constant, ExcelReader.GetValue(i.value, f.FieldType));
				}
				catch (Exception e)
				{
					Debug.LogError(e.Message);
					Debug.LogErrorFormat("constant table {0} parse error: {1}", i.name, e.StackTrace);
				}
			}
		}

		items = LoadFromExcel<table_item>("table_item.xlsx", "tableItem");
		rods = LoadFromExcel<table_rod>("table_rod.xlsx", "tableRod");
		lines = LoadFromExcel<table_line>("table_line.xlsx", "tableLine");
		floats = LoadFromExcel<table_float>("table_float.xlsx", "tableFloat");
		wheels = LoadFromExcel<table_wheel>("table_wheel.xlsx", "tableWheel");
	}
}

/// <summary>
/// One row of the constant sheet; only name and value are read when filling table_constant.
/// </summary>
public class table_constant_excel
{
	public string name;
	public string desc;
	public string type;
	public string value;
}
