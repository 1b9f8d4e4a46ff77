// Stand-in for the maker's database: an in-memory table per business class. A record is a row of
// property values; a sub-component is kept as a nested row that carries its key. Writes inside a
// transaction are journalled so that a rollback undoes every write since the outermost begin.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Welririx.Core.Data
{
    public class Row : Dictionary<string, object>
    {
        public Type Type { get; set; }
        public int Key { get; set; }
    }

    public static class Store
    {
        static readonly Dictionary<Type, SortedDictionary<int, Row>> tables = new Dictionary<Type, SortedDictionary<int, Row>>();
        static readonly List<Action> journal = new List<Action>();
        static readonly Stack<string> transactions = new Stack<string>();
        static int lastKey = 2;

        /// <summary>Empties every table (a new data set is about to be loaded).</summary>
        public static void Clear()
        {
            tables.Clear();
            journal.Clear();
            transactions.Clear();
            lastKey = 2;
        }

        public static int NewKey() { return ++lastKey; }

        static SortedDictionary<int, Row> Table(Type type)
        {
            SortedDictionary<int, Row> t;
            if (!tables.TryGetValue(type, out t))
                tables[type] = t = new SortedDictionary<int, Row>();
            return t;
        }

        /// <summary>The records of type, or of any class derived from it.</summary>
        public static IEnumerable<Row> Rows(Type type)
        {
            return tables.Where(t => type.IsAssignableFrom(t.Key)).SelectMany(t => t.Value.Values).ToList();
        }

        public static Row Find(Type type, int key)
        {
            return Rows(type).FirstOrDefault(r => r.Key == key);
        }

        public static void Write(Row row)
        {
            if (row.Key > lastKey) lastKey = row.Key;
            SortedDictionary<int, Row> table = Table(row.Type);
            Row old;
            table.TryGetValue(row.Key, out old);
            table[row.Key] = row;
            Journal(table, row.Key, old);
        }

        public static bool Remove(Type type, int key)
        {
            foreach (var t in tables.Where(t => type.IsAssignableFrom(t.Key)).ToList())
            {
                Row old;
                if (t.Value.TryGetValue(key, out old))
                {
                    t.Value.Remove(key);
                    Journal(t.Value, key, old);
                    return true;
                }
            }
            return false;
        }

        static void Journal(SortedDictionary<int, Row> table, int key, Row old)
        {
            if (transactions.Count == 0) return;
            journal.Add(() => { if (old == null) table.Remove(key); else table[key] = old; });
        }

        public static Result BeginTransaction(string name)
        {
            transactions.Push(name ?? "");
            return Result.Success;
        }

        public static Result CommitTransaction(string name)
        {
            if (transactions.Count > 0) transactions.Pop();
            if (transactions.Count == 0) journal.Clear();
            return Result.Success;
        }

        public static Result RollBackTransaction(string name)
        {
            for (int i = journal.Count - 1; i >= 0; i--) journal[i]();
            journal.Clear();
            transactions.Clear();
            return Result.Success;
        }
    }
}
