// Stand-in for the web server's file mapping: where the module's views (src/Views/) and its
// strings file (src/Strings.txt) are. The folder is found by looking upwards from the program's
// folder and the current folder for "src/Views".
using System;
using System.Collections.Generic;
using System.IO;

namespace Welririx.UI.Web
{
    internal static class ModuleFiles
    {
        static string folder;

        /// <summary>The module folder (the one holding Views/ and Strings.txt), or null.</summary>
        static string Folder
        {
            get
            {
                if (folder == null) folder = Find();
                return folder;
            }
        }

        public static string ViewsFolder { get { return Folder == null ? null : Path.Combine(Folder, "Views"); } }

        public static string StringsFile { get { return Folder == null ? null : Path.Combine(Folder, "Strings.txt"); } }

        static string Find()
        {
            foreach (string start in new[] { AppDomain.CurrentDomain.BaseDirectory, Directory.GetCurrentDirectory() })
            {
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    if (Directory.Exists(Path.Combine(d.FullName, "src", "Views")))
                        return Path.Combine(d.FullName, "src");
                }
            }
            return null;
        }
    }

    /// <summary>
    /// The module's strings file: one "key=text" a line; blank lines and lines starting with '#'
    /// are skipped; the text runs from the first '=' to the end of the line.
    /// </summary>
    public static class LocalStrings
    {
        static Dictionary<string, string> table;

        public static bool TryGet(string key, out string text)
        {
            text = null;
            if (key == null) return false;
            if (table == null) table = Read(ModuleFiles.StringsFile);
            return table.TryGetValue(key, out text);
        }

        static Dictionary<string, string> Read(string file)
        {
            var t = new Dictionary<string, string>(StringComparer.Ordinal);
            if (file == null || !File.Exists(file)) return t;
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.TrimEnd('\r');
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                int eq = line.IndexOf('=');
                if (eq <= 0) continue;
                t[line.Substring(0, eq).Trim()] = line.Substring(eq + 1);
            }
            return t;
        }

        /// <summary>The text with {0}, {1}... replaced by args (left as it is when it does not format).</summary>
        public static string Format(string text, object[] args)
        {
            if (text == null || args == null || args.Length == 0 || text.IndexOf('{') < 0) return text;
            try { return string.Format(text, args); }
            catch (FormatException) { return text; }
        }
    }
}
