using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using ExcelDataReader;

/// <summary>
/// Reads the design tables from an Excel workbook (.xlsx). In each sheet the first row names the
/// fields of the row class and every following row is one record; an empty cell keeps the field's
/// initial value. Arrays are written in one cell as "1,2,3".
/// </summary>
public class ExcelReader
{
	static ExcelReader()
	{
		// ExcelDataReader asks for code pages that .NET provides only through this provider.
		Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
	}

	// Sheet name -> rows -> cell text ("" for an empty cell).
	readonly Dictionary<string, List<string[]>> sheets = new Dictionary<string, List<string[]>>();

	public static ExcelReader LoadFromExcel(string path)
	{
		var excelReader = new ExcelReader();
		using (var stream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
		using (var reader = ExcelReaderFactory.CreateReader(stream))
		{
			do
			{
				var rows = new List<string[]>();
				while (reader.Read())
				{
					var row = new string[reader.FieldCount];
					for (int i = 0; i < row.Length; i++)
					{
						row[i] = CellText(reader.GetValue(i));
					}
					rows.Add(row);
				}
				excelReader.sheets[reader.Name] = rows;
			} while (reader.NextResult());
		}
		return excelReader;
	}

	/// <summary>
	/// One T per row after the header row; columns whose name is not a public field of T are
	/// ignored, and rows with no text at all are skipped. A sheet that is not in the workbook throws.
	/// </summary>
	public List<T> LoadDataList<T>(string sheetName) where T : new()
	{
		List<string[]> rows;
		if (!sheets.TryGetValue(sheetName, out rows))
		{
			throw new ArgumentException("sheet not found: " + sheetName);
		}

		var list = new List<T>();
		if (rows.Count == 0)
		{
			return list;
		}

		string[] header = rows[0];
		var fields = new FieldInfo[header.Length];
		for (int i = 0; i < header.Length; i++)
		{
			string name = header[i].Trim();
			if (name.Length > 0)
			{
				fields[i] = typeof(T).GetField(name, BindingFlags.Public | BindingFlags.Instance);
			}
		}

		for (int r = 1; r < rows.Count; r++)
		{
			string[] row = rows[r];
			if (Array.TrueForAll(row, string.IsNullOrWhiteSpace))
			{
				continue;
			}

			object item = new T();
			for (int i = 0; i < fields.Length && i < row.Length; i++)
			{
				if (fields[i] == null || string.IsNullOrWhiteSpace(row[i]))
				{
					continue;
				}
				try
				{
					fields[i].SetValue(item, GetValue(row[i], fields[i].FieldType));
				}
				catch (Exception e)
				{
					throw new FormatException(string.Format("sheet {0} row {1} column {2}: cannot read \"{3}\" as {4}",
						sheetName, r + 1, fields[i].Name, row[i], fields[i].FieldType.Name), e);
				}
			}
			list.Add((T)item);
		}
		return list;
	}

	/// <summary>
	/// Converts cell text to a field type: string, any number type (invariant culture), or an array
	/// of these. Text that does not fit the type throws.
	/// </summary>
	public static object GetValue(string text, Type fieldType)
	{
		if (fieldType == typeof(string))
		{
			return text;
		}

		text = text == null ? "" : text.Trim();

		if (fieldType.IsArray)
		{
			Type elementType = fieldType.GetElementType();
			string[] parts = SplitList(text, ',');
			Array array = Array.CreateInstance(elementType, parts.Length);
			for (int i = 0; i < parts.Length; i++)
			{
				array.SetValue(GetValue(parts[i], elementType), i);
			}
			return array;
		}

		return Convert.ChangeType(text, fieldType, CultureInfo.InvariantCulture);
	}

	static string[] SplitList(string text, char separator)
	{
		if (text.Length == 0)
		{
			return new string[0];
		}
		string[] parts = text.Split(separator);
		for (int i = 0; i < parts.Length; i++)
		{
			parts[i] = parts[i].Trim();
		}
		return parts;
	}

	static string CellText(object value)
	{
		if (value == null)
		{
			return "";
		}
		if (value is double)
		{
			return ((double)value).ToString("R", CultureInfo.InvariantCulture);
		}
		if (value is bool)
		{
			return (bool)value ? "true" : "false";
		}
		return Convert.ToString(value, CultureInfo.InvariantCulture);
	}
}
