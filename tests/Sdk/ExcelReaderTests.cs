using System;
using System.IO;
using Xunit;

namespace Tests.Sdk
{
    // DataObject.LoadFromExcel (test10.cs) imports the design tables with ExcelReader into the
    // row classes of tables.cs.
    public class ExcelReaderTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "sdk-excel-" + Guid.NewGuid().ToString("N"));

        public ExcelReaderTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        string FishWorkbook(object badId = null)
        {
            string path = Path.Combine(dir, "table_fish.xlsx");
            XlsxFile.Write(path,
                ("notes", new[] { new object[] { "ignored" } }),
                ("tableFish", new[]
                {
                    new object[] { "id", "shadow", "chance_linebreak", "resultui_pos", "max_idle_speed", "comment" },
                    new object[] { badId ?? 1, "shadow_1", 0.25, "1, 2.5,-3", null, "first" },
                    new object[] { null, null, null, null, null, null },
                    new object[] { 2, "shadow_2", 0.5, 7, 3.5, null },
                }));
            return path;
        }

        [Fact]
        public void SheetRowsFillTheRowClassByHeaderName()
        {
            var fish = ExcelReader.LoadFromExcel(FishWorkbook()).LoadDataList<table_fish>("tableFish");

            Assert.Equal(2, fish.Count);
            Assert.Equal(1, fish[0].id);
            Assert.Equal("shadow_1", fish[0].shadow);
            Assert.Equal(0.25f, fish[0].chance_linebreak);
            Assert.Equal(new[] { 1f, 2.5f, -3f }, fish[0].resultui_pos);
            Assert.Equal(2f, fish[0].max_idle_speed);
            Assert.Equal(2, fish[1].id);
            Assert.Equal(new[] { 7f }, fish[1].resultui_pos);
            Assert.Equal(3.5f, fish[1].max_idle_speed);
        }

        [Fact]
        public void ConstantValuesConvertToTheFieldType()
        {
            Type intArray = typeof(table_constant).GetField("ad_sell_fish_quality").FieldType;
            Type single = typeof(table_constant).GetField("refresh_scene_ad_cd").FieldType;

            Assert.Equal(new[] { 3, 4 }, ExcelReader.GetValue("3, 4", intArray));
            Assert.Equal(30.5f, ExcelReader.GetValue("30.5", single));
            Assert.Equal(new[] { new[] { 1, 2 }, new[] { 3 } }, ExcelReader.GetValue("1,2;3", typeof(int[][])));
            Assert.ThrowsAny<FormatException>(() => ExcelReader.GetValue("3;4", intArray));
        }

        [Fact]
        public void UnreadableCellOrMissingSheetThrows()
        {
            var reader = ExcelReader.LoadFromExcel(FishWorkbook(badId: "one"));

            Assert.ThrowsAny<FormatException>(() => reader.LoadDataList<table_fish>("tableFish"));
            Assert.Throws<ArgumentException>(() => reader.LoadDataList<table_fish>("tableItem"));
        }
    }
}
