/*
 * Packs sheets into a zip as an xlsx package. Each sheet's rows become a worksheet part inside the
 * loop, while three StringBuilders collect that sheet's content-type override, workbook entry and
 * relationship. After the loop those builders complete the content-types, workbook and
 * workbook-relationship parts, which are written with the fixed root relationships part.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Security;

namespace Tests.Sdk
{
    // Writes a minimal .xlsx (a zip of the workbook's XML parts) for ExcelReader to read: numbers
    // as numeric cells, anything else as inline strings, null as an empty cell.
    static class XlsxFile
    {
        public static void Write(string path, params (string name, object[][] rows)[] sheets)
        {
            // Create mode opens the file as new, so a path that already exists makes this throw;
            // disposing the archive finishes the zip.
            using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                var types = new StringBuilder();
                var book = new StringBuilder();
                var rels = new StringBuilder();
                // s counts from 1 so that sheetId, rId{s} and sheet{s}.xml match for each sheet.
                // rId1 here does not clash with rId1 in _rels/.rels because each relationships
                // part has its own ids.
                for (int s = 1; s <= sheets.Length; s++)
                {
                    types.Append($"<Override PartName=\"/xl/worksheets/sheet{s}.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/>");
                    // The name sits inside an attribute, so quotes, ampersands and angle brackets
                    // are escaped.
                    book.Append($"<sheet name=\"{SecurityElement.Escape(sheets[s - 1].name)}\" sheetId=\"{s}\" r:id=\"rId{s}\"/>");
                    rels.Append($"<Relationship Id=\"rId{s}\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet{s}.xml\"/>");
                    Add(zip, $"xl/worksheets/sheet{s}.xml", SheetXml(sheets[s - 1].rows));
                }
                Add(zip, "[Content_Types].xml",
                    "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">" +
                    "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/>" +
                    "<Default Extension=\"xml\" ContentType=\"application/xml\"/>" +
                    "<Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/>" +
                    types + "</Types>");
                Add(zip, "_rels/.rels",
                    "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">" +
                    "<Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
                Add(zip, "xl/workbook.xml",
                    "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\">" +
                    "<sheets>" + book + "</sheets></workbook>");
                Add(zip, "xl/_rels/workbook.xml.rels",
                    "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">" + rels + "</Relationships>");
            }
        }

        static string SheetXml(object[][] rows)
        {
            var xml = new StringBuilder("<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>");
            for (int r = 0; r < rows.Length; r++)
            {
                xml.Append($"<row r=\"{r + 1}\">");
                for (int c = 0; c < rows[r].Length; c++)
                {
                    object value = rows[r][c];
                    // The column letter is one character from 'A' plus c: for example, c = 2 in
                    // row index 4 gives C5.
                    string cell = (char)('A' + c) + (r + 1).ToString(CultureInfo.InvariantCulture);
                    // A null writes no element, but c still advances, so the cells after it keep
                    // their own letters.
                    if (value == null)
                        continue;
                    // Only int and double become numeric cells; every other type, long and decimal
                    // included, becomes text. Invariant culture writes 1.5 as "1.5" in every
                    // locale.
                    if (value is int || value is double)
                        xml.Append($"<c r=\"{cell}\"><v>{Convert.ToString(value, CultureInfo.InvariantCulture)}</v></c>");
                    else
                        xml.Append($"<c r=\"{cell}\" t=\"inlineStr\"><is><t>{SecurityElement.Escape(value.ToString())}</t></is></c>");
                }
                xml.Append("</row>");
            }
            return xml.Append("</sheetData></worksheet>").ToString();
        }

        static void Add(ZipArchive zip, string name, string content)
        {
            // UTF8Encoding(false) writes no byte-order mark. Disposing the writer closes the
            // entry, which must happen before the archive creates its next entry.
            using (var writer = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false)))
                writer.Write(content);
        }
    }
}
