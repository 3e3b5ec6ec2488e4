// Stand-in server: the resource side of the update server ResUpdater.cs talks to. It lists the
// files of the served folder and computes crc.txt from them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace StandIn
{
    public class ResourceFolder
    {
        public class Entry { public string name; public string crc; public int size; public string path; }

        public string Root { get; }

        public ResourceFolder(string root) { Root = Path.GetFullPath(root); }

        /// <summary>The version.txt of the folder, as text ("" when absent).</summary>
        public string VersionText() => File.Exists(Path.Combine(Root, "version.txt")) ? File.ReadAllText(Path.Combine(Root, "version.txt")) : "";

        /// <summary>The second line of version.txt: the resource version ResUpdater puts in the paths.</summary>
        public string ResVersion()
        {
            var lines = VersionText().Replace("\r", "").Split('\n');
            return lines.Length > 1 ? lines[1].Trim() : "";
        }

        /// <summary>Every served file (version.txt and crc.txt excepted), named relative to the folder with '/'.</summary>
        public List<Entry> Files()
        {
            var list = new List<Entry>();
            if (!Directory.Exists(Root))
                return list;
            foreach (var path in Directory.EnumerateFiles(Root, "*", SearchOption.AllDirectories))
            {
                var name = Path.GetRelativePath(Root, path).Replace('\\', '/');
                if (name == "version.txt" || name == "crc.txt")
                    continue;
                var bytes = File.ReadAllBytes(path);
                list.Add(new Entry { name = name, crc = Crc32.Compute(bytes).ToString("x8"), size = bytes.Length, path = path });
            }
            list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
            return list;
        }

        /// <summary>crc.txt as ResUpdater reads it (FileHashData): {"filehash":[{"name","crc","size"}]}.</summary>
        public string CrcText()
        {
            var rows = Files().Select(e => new Dictionary<string, object> { ["name"] = e.name, ["crc"] = e.crc, ["size"] = e.size });
            return JsonSerializer.Serialize(new Dictionary<string, object> { ["filehash"] = rows },
                new JsonSerializerOptions { WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
        }

        /// <summary>The file of that name when it is one of the served files, else null.</summary>
        public string FindFile(string name)
        {
            if (string.IsNullOrEmpty(name) || name == "version.txt" || name == "crc.txt")
                return null;
            var full = Path.GetFullPath(Path.Combine(Root, name));
            if (!full.StartsWith(Root + Path.DirectorySeparatorChar, StringComparison.Ordinal) || !File.Exists(full))
                return null;
            return full;
        }
    }

    /// <summary>CRC-32 (IEEE), the content hash written into crc.txt.</summary>
    public static class Crc32
    {
        static readonly uint[] Table = MakeTable();

        static uint[] MakeTable()
        {
            var t = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                uint c = i;
                for (int k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                t[i] = c;
            }
            return t;
        }

        public static uint Compute(byte[] data)
        {
            uint c = 0xFFFFFFFFu;
            foreach (var b in data)
                c = Table[(c ^ b) & 0xFF] ^ (c >> 8);
            return c ^ 0xFFFFFFFFu;
        }
    }
}
