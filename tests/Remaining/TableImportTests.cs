/*
 * Writes small workbooks to a temporary folder, points Application.dataPath into it, and checks
 * what DataObject.LoadFromExcel reads from them. The constructor builds a folder per test whose
 * Assets directory becomes the data path, so the tables folder lies where the loader looks;
 * Dispose undoes each change and deletes the folder. AllTables writes one sheet per table, header
 * row first, including a bad and an unknown constant row. The tests then compare the loaded lists
 * and the logged errors.
 */
using System;
using System.IO;
using Tests.Sdk;
using UnityEngine;
using Xunit;

namespace Tests.Remaining
{
    // DataObject.LoadFromExcel (DataObject.cs) reads the design tables' workbooks from the folder
    // "../文档/配置表" beside Application.dataPath into the DataObject the data bundle holds.
    public class TableImportTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name gives each test its own folder, so tests never see each other's
        /// workbooks.
        /// </summary>
        readonly string root = Path.Combine(Path.GetTempPath(), "tables-" + Guid.NewGuid().ToString("N"));
        readonly string tables;
        /// <summary>
        /// Read before the constructor changes it, so Dispose can restore it.
        /// </summary>
        readonly string oldDataPath = Application.dataPath;
        readonly LogRecorder log = new LogRecorder();
        AssetBundle bundle;

        public TableImportTests()
        {
            tables = Path.Combine(root, "文档", "配置表");
            Directory.CreateDirectory(tables);
            Directory.CreateDirectory(Path.Combine(root, "Assets"));
            Host.SetDataPath(Path.Combine(root, "Assets"));
        }

        public void Dispose()
        {
            log.Dispose();
            // Null when the test never loaded the bundle; false leaves assets already loaded from
            // it in place.
            bundle?.Unload(false);
            Host.SetDataPath(oldDataPath);
            Host.Reset();
            // Deleted last, once the data path no longer points into it.
            Directory.Delete(root, true);
        }

        DataObject ShippedData()
        {
            // Kept in a field so Dispose can unload it.
            bundle = AssetBundle.LoadFromFile(Path.Combine(TestWorld.RepoStreamingAssets, "data"));
            return (DataObject)bundle.LoadAsset<ScriptableObject>("tempdata");
        }

        void Sheet(string file, string sheet, params object[][] rows)
        {
            // The first row names the fields, and each later row is one record.
            XlsxFile.Write(Path.Combine(tables, file), (sheet, rows));
        }

        void AllTables(bool withRods = true)
        {
            Sheet("table_fish.xlsx", "tableFish",
                new object[] { "id", "shadow", "mass", "resultui_pos" },
                new object[] { 901, "shadow_a", 12, "1,2,3" },
                new object[] { 902, "shadow_b", 30, null });
            Sheet("tips.xlsx", "tip",
                new object[] { "value", "desc" },
                new object[] { 2001, "连不上" });
            Sheet("constant.xlsx", "constant",
                new object[] { "name", "desc", "type", "value" },
                new object[] { "wheel_uplimit", "转盘上限", "int", 7 },
                new object[] { "ad_sell_fish_quality", "品质", "int[]", "3,4" },
                new object[] { "refresh_scene_ad_cd", "冷却", "float", "abc" },
                new object[] { "no_such_field", "", "int", 1 });
            Sheet("table_item.xlsx", "tableItem",
                new object[] { "id", "name", "type", "arg3", "arg4" },
                new object[] { 3000001, "鱼竿", 2, "3000101,3000102", "a,b" });
            // Leaving out the rod workbook lets a test check that one missing file doesn't stop
            // the rest.
            if (withRods)
            {
                Sheet("table_rod.xlsx", "tableRod",
                    new object[] { "id", "name", "endurance" },
                    new object[] { 1, "竹竿", 100 });
            }
            Sheet("table_line.xlsx", "tableLine",
                new object[] { "id", "big_linebreak" },
                new object[] { 1, 0.5 });
            Sheet("table_float.xlsx", "tableFloat",
                new object[] { "id", "lvup_price" },
                new object[] { 1, 200 });
            Sheet("table_wheel.xlsx", "tableWheel",
                new object[] { "id", "event_type", "event_para" },
                new object[] { 5, 2, "10,20" });
        }

        [Fact]
        public void TheWorkbooksReplaceTheBundledTables()
        {
            AllTables();
            DataObject data = ShippedData();
            // The shipped data has no fish 901, so finding it afterwards proves the workbooks
            // replaced the bundled list.
            Assert.DoesNotContain(data.fish, f => f.id == 901);

            data.LoadFromExcel();

            Assert.Equal(new[] { 901, 902 }, data.fish.ConvertAll(f => f.id));
            // The text 1,2,3 is split on commas into floats.
            Assert.Equal(new[] { 1f, 2f, 3f }, data.fish[0].resultui_pos);
            Assert.Equal(30, data.fish[1].mass);
            Assert.Equal("连不上", Assert.Single(data.tips).desc);
            Assert.Equal(new[] { 3000101, 3000102 }, Assert.Single(data.items).arg3);
            Assert.Equal(100, Assert.Single(data.rods).endurance);
            Assert.Equal(0.5f, Assert.Single(data.lines).big_linebreak);
            Assert.Equal(200, Assert.Single(data.floats).lvup_price);
            Assert.Equal(new[] { "10", "20" }, Assert.Single(data.wheels).event_para);
            // No table error is logged even though the constant sheet holds a bad value and an
            // unknown name.
            Assert.Equal(0, log.Count("读取配置表错误"));
        }

        [Fact]
        public void ConstantRowsSetTheirFieldAndABadValueKeepsTheDefault()
        {
            AllTables();
            // A fresh DataObject, so any field the constant table doesn't set keeps its default.
            DataObject data = (DataObject)ScriptableObject.CreateInstance(typeof(DataObject));

            data.LoadFromExcel();

            Assert.Equal(7, data.constant.wheel_uplimit);
            Assert.Equal(new[] { 3, 4 }, data.constant.ad_sell_fish_quality);
            // The abc value fails to parse: the field stays 0, and one parse error naming it is
            // logged.
            Assert.Equal(0f, data.constant.refresh_scene_ad_cd);
            Assert.Equal(1, log.Count("constant table refresh_scene_ad_cd parse error"));
        }

        [Fact]
        public void AMissingWorkbookIsLoggedAndTheOthersAreStillRead()
        {
            AllTables(withRods: false);
            DataObject data = (DataObject)ScriptableObject.CreateInstance(typeof(DataObject));

            data.LoadFromExcel();

            // With no rod workbook, rods stays null, one error naming file and sheet is logged,
            // and the tables after it still load.
            Assert.Null(data.rods);
            Assert.Equal(1, log.Count("读取配置表错误 table_rod.xlsx tableRod"));
            Assert.Single(data.lines);
            Assert.Single(data.wheels);
        }
    }
}
