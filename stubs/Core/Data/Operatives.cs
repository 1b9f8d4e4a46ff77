// Stand-in for the maker's query classes (Welririx.Core.Data): a filter is a list of operatives,
// each a dotted field path rooted at the item's class name, an operator and a value.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Welririx.Core.Data
{
    public enum Concatinator { None, And, Or, Concat }

    public enum ComparisonOperator
    {
        NotUsed, Equal, EqualTo, Equals, EqualsTo, Like, NotEqual, IsNull, EqualorIsNull,
        Greater, GreaterThan, GreaterEqual, GreaterThanEqual, GreaterThanEqualTo,
        Lesser, LessThan, LessThanEqualTo, LessThanOrEqualTo, LessThanorEqualTo
    }

    public enum OrderByDirection { Ascending, Descending }

    public interface IDOperative
    {
        /// <summary>True when the operative holds for the item; path values come from getValue.</summary>
        bool Matches(Func<string, object> getValue);
    }

    public class IDOperativeByCommonID : IDOperative
    {
        public string Path { get; private set; }
        public ComparisonOperator Operator { get; private set; }
        public object Value { get; private set; }

        public IDOperativeByCommonID(string commonId, string path, ComparisonOperator op, object value)
        {
            Path = path;
            Operator = op;
            Value = value;
        }

        /// <summary>An operative without a value (IsNull and the like).</summary>
        public IDOperativeByCommonID(string commonId, string path, ComparisonOperator op)
            : this(commonId, path, op, null)
        {
        }

        /// <summary>An order-by item; it filters nothing.</summary>
        public IDOperativeByCommonID(string commonId, string path, OrderByDirection direction)
            : this(commonId, path, ComparisonOperator.NotUsed, null)
        {
        }

        public bool Matches(Func<string, object> getValue)
        {
            return Compare(getValue(Path), Operator, Value);
        }

        public static bool Compare(object actual, ComparisonOperator op, object value)
        {
            // A path that ends on a business object compared with a plain value compares that
            // object's key (numeric value) or ID (otherwise).
            Welririx.Core.Business.BusinessComponent sub = actual as Welririx.Core.Business.BusinessComponent;
            if (sub != null && value != null && !(value is Welririx.Core.Business.BusinessComponent))
                actual = sub.GetKeyOrID(value is int || value is long || value is short || value is double || value is decimal);
            // Without a value (IsNull), such an object is null when it names no record.
            else if (sub != null && value == null)
            {
                object id = sub.GetKeyOrID(false);
                actual = id is int && (int)id <= 0 ? null : id;
            }
            bool isNull = actual == null || actual is DBNull || (actual is DateTime && (DateTime)actual == DateTime.MinValue)
                || (actual is string && ((string)actual).Trim().Length == 0);
            switch (op)
            {
                case ComparisonOperator.NotUsed: return true;
                case ComparisonOperator.IsNull: return isNull;
                case ComparisonOperator.EqualorIsNull: return isNull || (value != null && Order(actual, value) == 0);
            }
            if (value == null) return op == ComparisonOperator.NotEqual ? !isNull : isNull;
            if (actual == null) return op == ComparisonOperator.NotEqual;
            int c = Order(actual, value);
            switch (op)
            {
                case ComparisonOperator.NotEqual: return c != 0;
                case ComparisonOperator.Greater:
                case ComparisonOperator.GreaterThan: return c > 0;
                case ComparisonOperator.GreaterEqual:
                case ComparisonOperator.GreaterThanEqual:
                case ComparisonOperator.GreaterThanEqualTo: return c >= 0;
                case ComparisonOperator.Lesser:
                case ComparisonOperator.LessThan: return c < 0;
                case ComparisonOperator.LessThanEqualTo:
                case ComparisonOperator.LessThanOrEqualTo:
                case ComparisonOperator.LessThanorEqualTo: return c <= 0;
                default: return c == 0;
            }
        }

        static int Order(object actual, object value)
        {
            if (actual is DateTime || value is DateTime)
                return Convert.ToDateTime(actual).CompareTo(Convert.ToDateTime(value));
            if (IsNumber(actual) && IsNumber(value))
                return Convert.ToDouble(actual).CompareTo(Convert.ToDouble(value));
            return string.Compare(actual.ToString().Trim(), value.ToString().Trim(), StringComparison.OrdinalIgnoreCase);
        }

        static bool IsNumber(object o)
        {
            double d;
            return o is int || o is long || o is double || o is decimal || o is float || o is short
                || (o is string && double.TryParse((string)o, out d));
        }
    }

    /// <summary>A restriction written as SQL text. The in-memory store runs no SQL, so it filters nothing.</summary>
    public class IDOpFreeForm : IDOperative
    {
        public IDOpFreeForm(string text)
        {
        }

        public bool Matches(Func<string, object> getValue)
        {
            return true;
        }
    }

    public class IDOpNestCollection : IDOperative
    {
        public DBOperativeCollection Operatives { get; private set; }
        public Concatinator Within { get; private set; }

        public IDOpNestCollection(DBOperativeCollection operatives, Concatinator within)
            : this(operatives, within, Concatinator.And)
        {
        }

        public IDOpNestCollection(DBOperativeCollection operatives, Concatinator within, Concatinator toNext)
        {
            Operatives = operatives;
            Within = within;
        }

        public bool Matches(Func<string, object> getValue)
        {
            if (Operatives == null || Operatives.Count == 0) return true;
            foreach (IDOperative op in Operatives)
            {
                bool m = op.Matches(getValue);
                if (Within == Concatinator.Or && m) return true;
                if (Within != Concatinator.Or && !m) return false;
            }
            return Within != Concatinator.Or;
        }
    }

    /// <summary>A filter; its top-level operatives are ANDed.</summary>
    public class DBOperativeCollection : IEnumerable
    {
        readonly List<IDOperative> items = new List<IDOperative>();

        public int Count { get { return items.Count; } }
        public void Add(IDOperative op) { items.Add(op); }
        public void Clear() { items.Clear(); }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }

        public bool Matches(Func<string, object> getValue)
        {
            foreach (IDOperative op in items)
                if (!op.Matches(getValue)) return false;
            return true;
        }
    }
}
