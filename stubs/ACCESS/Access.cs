// Stand-in for the ACCESS database library (ACCESS.Access, ACCESS.AccseDdte) over Microsoft Access: each
// table's rows are kept in the file that Iint_Open names, as plain text, one tab-separated row a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace ACCESS
{
    public class AccseDdte
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Val2 { get; set; }
        public string Val3 { get; set; }
        public string Val4 { get; set; }
    }

    public class Access
    {
        static readonly object sync = new object();
        string file;

        public void Iint_Open(string path)
        {
            if (Path.DirectorySeparatorChar == '/') path = path.Replace('\\', '/');
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            lock (sync)
            {
                Directory.CreateDirectory(dir);
                if (!File.Exists(path)) File.WriteAllText(path, "");
            }
            file = path;
        }

        public List<AccseDdte> Get(string tableName)
        {
            lock (sync) return Load().Where(r => r.Key == tableName).Select(r => r.Value).ToList();
        }

        public void Add(string tableName, string name, string val2, string val3, string val4)
        {
            lock (sync)
            {
                var rows = Load();
                int id = rows.Where(r => r.Key == tableName).Select(r => r.Value.ID).DefaultIfEmpty(0).Max() + 1;
                rows.Add(Row(tableName, new AccseDdte { ID = id, Name = name, Val2 = val2, Val3 = val3, Val4 = val4 }));
                Save(rows);
            }
        }

        // Rows are matched by ID; a row whose ID is not in the table is ignored.
        public void Change(string tableName, List<AccseDdte> list)
        {
            lock (sync)
            {
                var rows = Load();
                foreach (var c in list)
                {
                    int i = rows.FindIndex(r => r.Key == tableName && r.Value.ID == c.ID);
                    if (i >= 0) rows[i] = Row(tableName, new AccseDdte { ID = c.ID, Name = c.Name, Val2 = c.Val2, Val3 = c.Val3, Val4 = c.Val4 });
                }
                Save(rows);
            }
        }

        // Deletes every row of the table whose Name matches.
        public void Del(string tableName, string name)
        {
            lock (sync)
            {
                var rows = Load();
                rows.RemoveAll(r => r.Key == tableName && r.Value.Name == name);
                Save(rows);
            }
        }

        static KeyValuePair<string, AccseDdte> Row(string table, AccseDdte d) => new KeyValuePair<string, AccseDdte>(table, d);

        List<KeyValuePair<string, AccseDdte>> Load()
        {
            if (file == null) throw new InvalidOperationException("Iint_Open has not been called.");
            var rows = new List<KeyValuePair<string, AccseDdte>>();
            foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
            {
                string[] f = line.Split('\t');
                if (f.Length != 6) continue;
                rows.Add(Row(Unescape(f[0]), new AccseDdte
                {
                    ID = int.Parse(f[1]), Name = Unescape(f[2]), Val2 = Unescape(f[3]), Val3 = Unescape(f[4]), Val4 = Unescape(f[5])
                }));
            }
            return rows;
        }

        void Save(List<KeyValuePair<string, AccseDdte>> rows)
        {
            File.WriteAllLines(file, rows.Select(r => string.Join("\t", Escape(r.Key), r.Value.ID.ToString(),
                Escape(r.Value.Name), Escape(r.Value.Val2), Escape(r.Value.Val3), Escape(r.Value.Val4))), Encoding.UTF8);
        }

        // Null is written as "\0"; backslash, tab and line breaks are escaped.
        static string Escape(string s) => s == null ? "\\0" :
            s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n");

        static string Unescape(string s)
        {
            if (s == "\\0") return null;
            var b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    b.Append(n == 't' ? '\t' : n == 'r' ? '\r' : n == 'n' ? '\n' : n);
                }
                else b.Append(c);
            }
            return b.ToString();
        }
    }
}
