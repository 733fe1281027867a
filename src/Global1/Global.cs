using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Global1
{
    /// <summary>Shared folders, INI settings, error log and CSV files of the station.</summary>
    public static class Global
    {
        /// <summary>The INI file that ContentReader reads; callers set it, and strOne (its section), before each read or write.</summary>
        public static string str;
        public static string strOne;
        /// <summary>A second INI file and section, for writes that leave str and strOne alone.</summary>
        public static string str2;
        public static string strOne2;

        private static readonly object fileLock = new object();
        private static readonly Encoding utf8 = new UTF8Encoding(false);

        /// <summary>The application folder (the one holding this library), ending with a separator.</summary>
        public static string gGetDirPath1ress()
        {
            string dir = Path.GetDirectoryName(typeof(Global).Assembly.Location);
            return dir.EndsWith(Path.DirectorySeparatorChar.ToString()) ? dir : dir + Path.DirectorySeparatorChar;
        }

        public static string gGetDataIniDirPath() { return Folder("DataIni"); }
        public static string gGetDataFileDirPath() { return Folder("DataFile"); }
        public static string gGetDataCopyFileDirPath() { return Folder("DataCopyFile"); }
        public static string gGetSrveimageDirPath() { return Folder("Srveimage"); }
        public static string gGetTestDatalogDirPath() { return Folder("TestDatalog"); }

        /// <summary>The program file of the given name: a ".prc" file in the DataFile folder.</summary>
        public static string gGetPrcDirPath(string name) { return gGetDataFileDirPath() + name + ".prc"; }

        /// <summary>Reads key in section of the INI file that <see cref="str"/> names; a missing file or key gives def.</summary>
        public static string ContentReader(string section, string key, string def)
        {
            lock (fileLock)
            {
                if (string.IsNullOrEmpty(str) || !File.Exists(str)) return def;
                string[] lines = File.ReadAllLines(str, utf8);
                int end;
                int i = FindKey(lines, section, key, out end);
                return i < 0 ? def : lines[i].Substring(lines[i].IndexOf('=') + 1).Trim();
            }
        }

        /// <summary>Sets key=value in section of the INI file at path, creating the file, its folder and the section as needed.</summary>
        public static void WriteIni(string section, string key, string value, string path)
        {
            lock (fileLock)
            {
                var lines = File.Exists(path) ? new List<string>(File.ReadAllLines(path, utf8)) : new List<string>();
                string entry = key + "=" + value;
                int end;
                int i = FindKey(lines, section, key, out end);
                if (i >= 0) lines[i] = entry;
                else if (end >= 0) lines.Insert(end, entry);
                else
                {
                    if (lines.Count > 0 && lines[lines.Count - 1].Trim().Length > 0) lines.Add("");
                    lines.Add("[" + section + "]");
                    lines.Add(entry);
                }
                CreateParent(path);
                File.WriteAllLines(path, lines, utf8);
            }
        }

        /// <summary>Creates the folder path (and its parents).</summary>
        public static void CreateFile(string path) { Directory.CreateDirectory(path); }

        /// <summary>Creates an empty file at path (and its folder); an existing file is left as it is.</summary>
        public static void CreateFileM(string path)
        {
            CreateParent(path);
            new FileStream(path, FileMode.OpenOrCreate, FileAccess.Write).Dispose();
        }

        public static bool If_File_Exists(string path) { return File.Exists(path); }

        public static void DelFile(string path)
        {
            if (File.Exists(path)) File.Delete(path);
        }

        /// <summary>Appends a dated line to Error.txt in the application folder; never throws.</summary>
        public static void WriteErrorTxt(string message)
        {
            try
            {
                lock (fileLock)
                    File.AppendAllText(gGetDirPath1ress() + "Error.txt",
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine, utf8);
            }
            catch (Exception) { }
        }

        /// <summary>Writes rows as comma-separated lines (fields with commas, quotes or line breaks quoted), appending or replacing.</summary>
        public static void WriteCSV(string path, bool append, List<string[]> rows)
        {
            lock (fileLock)
            {
                CreateParent(path);
                using (var writer = new StreamWriter(path, append, utf8))
                    foreach (string[] row in rows)
                        writer.WriteLine(string.Join(",", Array.ConvertAll(row ?? new string[0], CsvField)));
            }
        }

        /// <summary>Reads the rows WriteCSV writes; blank lines are skipped, a missing file gives no rows.</summary>
        public static List<string[]> ReadCSV(string path)
        {
            var rows = new List<string[]>();
            string text;
            lock (fileLock)
            {
                if (!File.Exists(path)) return rows;
                text = File.ReadAllText(path, utf8);
            }
            var fields = new List<string>();
            var field = new StringBuilder();
            bool quoted = false, hadQuote = false;
            void EndRow()
            {
                if (fields.Count > 0 || field.Length > 0 || hadQuote)
                {
                    fields.Add(field.ToString());
                    rows.Add(fields.ToArray());
                }
                fields.Clear();
                field.Clear();
                hadQuote = false;
            }
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c != '"') field.Append(c);
                    else if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
                    else quoted = false;
                }
                else if (c == '"') quoted = hadQuote = true;
                else if (c == ',') { fields.Add(field.ToString()); field.Clear(); }
                else if (c == '\r' || c == '\n')
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                    EndRow();
                }
                else field.Append(c);
            }
            EndRow();
            return rows;
        }

        private static string Folder(string name)
        {
            string dir = gGetDirPath1ress() + name + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            return dir;
        }

        private static void CreateParent(string path)
        {
            int cut = path.LastIndexOfAny(new[] { '\\', '/' });
            if (cut > 0) Directory.CreateDirectory(path.Substring(0, cut));
        }

        private static string CsvField(string field)
        {
            if (field == null) return "";
            return field.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? field : "\"" + field.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>Index of key's line in the first [section] of lines, or -1; end is the line after the section's last entry, or -1 if there is no such section.</summary>
        private static int FindKey(IList<string> lines, string section, string key, out int end)
        {
            end = -1;
            bool inSection = false;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    if (inSection) break;
                    inSection = string.Equals(line.Substring(1, line.Length - 2).Trim(), section.Trim(), StringComparison.OrdinalIgnoreCase);
                    if (inSection) end = i + 1;
                    continue;
                }
                if (!inSection || line.Length == 0) continue;
                end = i + 1;
                int eq = line.IndexOf('=');
                if (eq > 0 && string.Equals(line.Substring(0, eq).Trim(), key.Trim(), StringComparison.OrdinalIgnoreCase)) return i;
            }
            return -1;
        }
    }
}
