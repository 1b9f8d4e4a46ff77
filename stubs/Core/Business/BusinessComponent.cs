// Stand-in for the maker's business component base (Welririx.Core.Business): plain C# properties
// kept in the in-memory store (Welririx.Core.Data.Store). A class names its key (int) and, where
// callers load by ID, its ID (string). A property whose type is another business object is a
// sub-component that exists from the start and is loaded with its parent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Welririx.Core.Data;

namespace Welririx.Core.Business
{
    public abstract class BusinessComponent : IComponent
    {
        [ThreadStatic] static int constructing;
        int storeKey;

        /// <summary>The name of the int key property, or null.</summary>
        protected virtual string KeyProperty { get { return null; } }

        /// <summary>The name of the string ID property, or null.</summary>
        protected virtual string IDProperty { get { return null; } }

        public bool IsLoaded { get; protected set; }

        protected BusinessComponent()
        {
            constructing++;
            try
            {
                foreach (PropertyInfo p in StoredProperties(GetType()))
                {
                    if (p.PropertyType == typeof(string) && p.GetValue(this, null) == null)
                        p.SetValue(this, "", null);
                    else if (IsComponentType(p.PropertyType) && constructing < 5 && p.GetValue(this, null) == null)
                        p.SetValue(this, ComponentFactory.Create(p.PropertyType), null);
                }
            }
            finally
            {
                constructing--;
            }
        }

        #region reflection helpers
        internal static bool IsComponentType(Type t)
        {
            return typeof(IComponent).IsAssignableFrom(t) && !typeof(IComponentCollection).IsAssignableFrom(t);
        }

        internal static IEnumerable<PropertyInfo> StoredProperties(Type t)
        {
            return t.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0);
        }

        internal static PropertyInfo FindProperty(Type t, string name)
        {
            return t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance)
                ?? t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
        }

        internal static object ConvertTo(object value, Type type)
        {
            if (value == null || value is DBNull)
                return type.IsValueType ? Activator.CreateInstance(type) : (type == typeof(string) ? "" : null);
            if (type.IsInstanceOfType(value)) return value;
            if (type == typeof(string)) return value.ToString();
            if (type == typeof(int)) return Converter.CastToInt(value);
            if (type == typeof(double)) return Converter.CastToDouble(value);
            if (type == typeof(decimal)) return (decimal)Converter.CastToDouble(value);
            if (type == typeof(DateTime))
                return value.ToString().Trim().Length == 0 ? NullDefault.DateTimeDefault : Convert.ToDateTime(value);
            if (type == typeof(bool))
            {
                string s = value.ToString().Trim().ToUpperInvariant();
                return s == "Y" || s == "TRUE" || s == "1";
            }
            if (type.IsEnum) return Enum.Parse(type, value.ToString(), true);
            return Convert.ChangeType(value, type);
        }
        #endregion

        #region properties by path
        public virtual object GetProperty(string path)
        {
            object current = this;
            foreach (string segment in path.Split('.'))
            {
                if (current == null) return null;
                PropertyInfo p = FindProperty(current.GetType(), segment);
                if (p == null) return null;
                current = p.GetValue(current, null);
            }
            return current;
        }

        public virtual Result SetProperty(string path, object value)
        {
            string[] segments = path.Split('.');
            object parent = segments.Length == 1 ? this : GetProperty(string.Join(".", segments, 0, segments.Length - 1));
            PropertyInfo p = parent == null ? null : FindProperty(parent.GetType(), segments[segments.Length - 1]);
            if (p == null || p.GetSetMethod() == null)
                return new Result(-1, ResultSeverity.Error, "No property " + path);
            p.SetValue(parent, ConvertTo(value, p.PropertyType), null);
            return Result.Success;
        }
        #endregion

        #region rows
        protected int Key
        {
            get { return KeyProperty == null ? storeKey : Converter.CastToInt(GetProperty(KeyProperty)); }
            set { storeKey = value; if (KeyProperty != null) SetProperty(KeyProperty, value); }
        }

        protected string ID
        {
            get { return IDProperty == null ? "" : Converter.CastToString(GetProperty(IDProperty)).Trim(); }
        }

        /// <summary>The key, or the ID for a class loaded by ID.</summary>
        internal object GetKeyOrID(bool preferKey)
        {
            return IDProperty != null && !preferKey ? (object)ID : Key;
        }

        /// <summary>This component's values as a row; sub-components found by ID take their key.</summary>
        public Row ToRow()
        {
            Row row = new Row { Type = GetType(), Key = Key };
            foreach (PropertyInfo p in StoredProperties(GetType()))
            {
                object v = p.GetValue(this, null);
                BusinessComponent sub = v as BusinessComponent;
                if (sub != null)
                {
                    sub.ResolveKeyByID();
                    row[p.Name] = sub.ToRow();
                }
                else if (!IsComponentType(p.PropertyType))
                    row[p.Name] = v;
            }
            return row;
        }

        /// <summary>Fills this component from a row; a sub-component with a stored key is read from its table.</summary>
        public void FromRow(Row row)
        {
            FromRow(row, 0);
        }

        void FromRow(Row row, int depth)
        {
            storeKey = row.Key;
            foreach (PropertyInfo p in StoredProperties(GetType()))
            {
                object v;
                if (!row.TryGetValue(p.Name, out v)) continue;
                Row nested = v as Row;
                if (nested != null)
                {
                    BusinessComponent sub = p.GetValue(this, null) as BusinessComponent;
                    if (sub == null)
                    {
                        sub = ComponentFactory.Create(p.PropertyType) as BusinessComponent;
                        if (sub == null) continue;
                        p.SetValue(this, sub, null);
                    }
                    Row stored = nested.Key > 0 && depth < 4 ? Store.Find(sub.GetType(), nested.Key) : null;
                    sub.FromRow(stored ?? nested, depth + 1);
                    sub.IsLoaded = stored != null;
                }
                else if (!IsComponentType(p.PropertyType))
                    p.SetValue(this, ConvertTo(v, p.PropertyType), null);
            }
            IsLoaded = true;
        }

        /// <summary>
        /// A sub-component found by ID takes that record's key; when a caller changed the ID of a
        /// loaded sub-component (e.g. a loan sets CurrentManager.EmployeeID), the key follows the
        /// new ID, or is dropped when the ID was cleared or names no record.
        /// </summary>
        void ResolveKeyByID()
        {
            if (IDProperty == null) return;
            string id = ID;
            Row stored = Key > 0 ? Store.Find(GetType(), Key) : null;
            if (stored == null)
            {
                if (id.Length > 0)
                {
                    Row found = FindByID();
                    if (found != null) Key = found.Key;
                }
                return;
            }
            string storedId = Converter.CastToString(stored.ContainsKey(IDProperty) ? stored[IDProperty] : null).Trim();
            if (string.Equals(storedId, id, StringComparison.OrdinalIgnoreCase)) return;
            if (id.Length == 0)
            {
                // Only the key was set (a fresh sub-component): keep it. A loaded one whose ID
                // was cleared no longer points at its record.
                if (IsLoaded && storedId.Length > 0) Key = 0;
                return;
            }
            Row byId = FindByID();
            Key = byId != null ? byId.Key : 0;
        }

        Row FindByID()
        {
            string id = ID;
            return Store.Rows(GetType()).FirstOrDefault(r =>
                string.Equals(Converter.CastToString(r.ContainsKey(IDProperty) ? r[IDProperty] : null).Trim(), id, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The dotted paths and values that differ from a new component: the filter the caller set.</summary>
        internal static void Differences(Row now, Row fresh, string prefix, List<KeyValuePair<string, object>> into)
        {
            foreach (var kv in now)
            {
                object old;
                fresh.TryGetValue(kv.Key, out old);
                Row nested = kv.Value as Row;
                if (nested != null)
                    Differences(nested, old as Row ?? new Row(), prefix + kv.Key + ".", into);
                else if (!Equals(kv.Value, old))
                    into.Add(new KeyValuePair<string, object>(prefix + kv.Key, kv.Value));
            }
        }

        protected Row FindRow()
        {
            // An ID the caller set after a load (e.g. a corrected part number) names the record.
            if (ID.Length > 0) ResolveKeyByID();
            if (Key > 0) return Store.Find(GetType(), Key);
            if (ID.Length > 0) return FindByID();
            var filter = new List<KeyValuePair<string, object>>();
            Differences(ToRow(), ((BusinessComponent)Activator.CreateInstance(GetType())).ToRow(), "", filter);
            if (filter.Count == 0) return null;
            foreach (Row r in Store.Rows(GetType()))
            {
                var candidate = (BusinessComponent)Activator.CreateInstance(GetType());
                candidate.FromRow(r);
                if (filter.All(f => IDOperativeByCommonID.Compare(candidate.GetProperty(f.Key), ComparisonOperator.Equal, f.Value)))
                    return r;
            }
            return null;
        }
        #endregion

        #region load and write
        public virtual Result Load()
        {
            Row row = FindRow();
            if (row == null) return Result.NoDataFound;
            FromRow(row);
            return Result.Success;
        }

        public virtual Result LoadByKey() { return Load(); }
        public virtual Result LoadByID() { return Load(); }
        public virtual Result Inquire() { return Load(); }

        public virtual Result Add()
        {
            if (Key <= 0) Key = Store.NewKey();
            Store.Write(ToRow());
            IsLoaded = true;
            return Result.Success;
        }

        public virtual Result Update()
        {
            Row row = FindRow();
            if (row == null) return new Result(-1, ResultSeverity.Error, GetType().Name + " not found");
            Key = row.Key;
            Store.Write(ToRow());
            return Result.Success;
        }

        public virtual Result Delete()
        {
            Row row = FindRow();
            if (row == null) return new Result(-1, ResultSeverity.Error, GetType().Name + " not found");
            Store.Remove(row.Type, row.Key);
            IsLoaded = false;
            return Result.Success;
        }
        #endregion

        #region transactions
        public Result BeginTransaction() { return Store.BeginTransaction(null); }
        public Result BeginTransaction(string name) { return Store.BeginTransaction(name); }
        public Result CommitTransaction() { return Store.CommitTransaction(null); }
        public Result CommitTransaction(string name) { return Store.CommitTransaction(name); }
        public Result RollBackTransaction() { return Store.RollBackTransaction(null); }
        public Result RollBackTransaction(string name) { return Store.RollBackTransaction(name); }
        #endregion
    }
}
