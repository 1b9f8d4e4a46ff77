// Stand-in for the maker's database load and for the plumbing the stand-in modules share: the data
// file loader (DataFile), the base of the other modules' records (StoredComponent), of their
// collections (StoredCollection) and of their small code objects (CodeComponent).
using System;
using System.Collections.Generic;
using System.IO;
using Welririx.Core.Business;

namespace Welririx.Core.Data
{
    /// <summary>
    /// Reads the plain data file: blocks of "[Full.Class.Name]" followed by "Dotted.Property.Path=value"
    /// lines, each block written to the store with Add() (an explicit key is kept). A sub-component is
    /// given by its key ("Asset.AssetKey=101") or its ID ("Manager.EmployeeID=S100"). Blank lines and
    /// lines starting with '#' are skipped.
    /// </summary>
    public static class DataFile
    {
        /// <summary>Clears the store and loads every record of the file.</summary>
        public static Result Load(string path)
        {
            if (!File.Exists(path))
                return new Result(-1, ResultSeverity.Error, "No data file " + path);
            Store.Clear();
            Result result = Result.Success;
            string className = null;
            var values = new List<KeyValuePair<string, string>>();
            int blockLine = 0;
            int lineNumber = 0;
            foreach (string raw in File.ReadAllLines(path))
            {
                lineNumber++;
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    if (className != null) result += Write(path, blockLine, className, values);
                    className = line.Substring(1, line.Length - 2).Trim();
                    values.Clear();
                    blockLine = lineNumber;
                    continue;
                }
                int eq = line.IndexOf('=');
                if (className == null || eq <= 0)
                {
                    result += Warn(path, lineNumber, "line ignored: " + line);
                    continue;
                }
                values.Add(new KeyValuePair<string, string>(line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim()));
            }
            if (className != null) result += Write(path, blockLine, className, values);
            return result;
        }

        static Result Write(string path, int line, string className, List<KeyValuePair<string, string>> values)
        {
            Type type = ComponentFactory.FindType(className);
            if (type == null || type.IsAbstract || !typeof(BusinessComponent).IsAssignableFrom(type))
                return Warn(path, line, "no class " + className + " yet, block skipped");
            var component = (BusinessComponent)Activator.CreateInstance(type);
            Result result = Result.Success;
            foreach (var kv in values)
            {
                Result set;
                try
                {
                    set = component.SetProperty(kv.Key, kv.Value);
                }
                catch (Exception e)
                {
                    set = new Result(-1, ResultSeverity.Error, e.Message);
                }
                if (!set.IsSuccess)
                    result += Warn(path, line, className + "." + kv.Key + ": " + set.Description);
            }
            Result added = component.Add();
            return added.IsSuccess ? result : result + Warn(path, line, className + " not added: " + added.Description);
        }

        static Result Warn(string path, int line, string text)
        {
            string message = Path.GetFileName(path) + ":" + line + ": warning: " + text;
            Console.Error.WriteLine(message);
            return new Result(1, ResultSeverity.Warning, message);
        }
    }

    /// <summary>
    /// Base of the other modules' records. A sub-component shows (ToString) as its ID, or its key when
    /// it has no ID: in a grid cell, and where a query compares it with another component.
    /// </summary>
    public abstract class StoredComponent : BusinessComponent
    {
        public override string ToString()
        {
            string id = ID;
            return id.Length > 0 ? id : Key.ToString();
        }

        /// <summary>Begin, write, then commit, or roll back when the write failed.</summary>
        internal Result InTransaction(Func<Result> write)
        {
            Result result = BeginTransaction();
            Result written = write();
            result += written;
            result += written.IsSuccess ? CommitTransaction() : RollBackTransaction();
            return result;
        }

        /// <summary>The collection loaded with its stored items whose path equals key; left empty for no key (0).</summary>
        internal static T LoadWhere<T>(T collection, string path, int key) where T : IComponentCollection
        {
            if (key > 0)
            {
                var operatives = new DBOperativeCollection();
                operatives.Add(new IDOperativeByCommonID("", path, ComparisonOperator.Equal, key));
                collection.Load(operatives);
            }
            return collection;
        }
    }

    /// <summary>Base of the other modules' collections: Clear and RemoveAt report a Result.</summary>
    public class StoredCollection<T> : ComponentCollection<T>, IComponentCollection where T : BusinessComponent, new()
    {
        public new Result Clear()
        {
            Items.Clear();
            return Result.Success;
        }

        void IComponentCollection.Clear()
        {
            Items.Clear();
        }

        public Result RemoveAt(int index)
        {
            if (index < 0 || index >= Items.Count)
                return new Result(-1, ResultSeverity.Error, "No item " + index);
            Items.RemoveAt(index);
            return Result.Success;
        }

        /// <summary>
        /// The load with extra select items, restrictions and an order: the restrictions filter, the
        /// select items and the order do not change which records come back.
        /// </summary>
        public virtual Result Load(DBOperativeCollection items, DBOperativeCollection restrictions, DBOperativeCollection order)
        {
            return Load(restrictions);
        }

        public virtual Result Load(DBOperativeCollection items, DBOperativeCollection restrictions, DBOperativeCollection order,
            bool distinct, bool brief, object scope)
        {
            return Load(restrictions);
        }
    }

    /// <summary>Base of a code object: a code and its description, found by the code.</summary>
    public abstract class CodeComponent : StoredComponent
    {
        public string Code { get; set; }
        public string Description { get; set; }

        protected override string IDProperty { get { return "Code"; } }
    }
}
