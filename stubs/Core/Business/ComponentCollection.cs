// Stand-in for the maker's collection base (Welririx.Core.Business): a list of business components
// of one class, loaded from the in-memory store by a query or by the collection's own filter
// properties (a property of the collection matches the item property of the same name, or that
// sub-component's key or ID).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Welririx.Core.Data;

namespace Welririx.Core.Business
{
    public class ComponentCollection<T> : IComponentCollection where T : BusinessComponent, new()
    {
        protected readonly List<IComponent> Items = new List<IComponent>();

        /// <summary>The most records a load brings; 0 for no cap.</summary>
        public int MaxCollectionRecords { get; set; }

        public bool IsLoaded { get; protected set; }
        public int Count { get { return Items.Count; } }
        public IComponent this[int index] { get { return Items[index]; } }
        public IEnumerator GetEnumerator() { return Items.ToList().GetEnumerator(); }

        public Result Add(IComponent item) { Items.Add(item); return Result.Success; }
        public void Clear() { Items.Clear(); }
        public void Sort(Comparison<IComponent> comparison) { Items.Sort(comparison); }

        #region load
        public virtual Result Load() { return Load(null); }
        public virtual Result LoadByID() { return Load(null); }
        public virtual Result LoadByKey() { return Load(null); }
        public virtual Result Inquire() { return Load(null); }
        public virtual Result Load(DBOperativeCollection operatives, bool unused) { return Load(operatives); }
        public virtual Result Load(object unused, DBOperativeCollection operatives) { return Load(operatives); }

        public virtual Result Load(DBOperativeCollection operatives)
        {
            Items.Clear();
            var filters = OwnFilters();
            foreach (Row row in Store.Rows(typeof(T)))
            {
                T item = new T();
                item.FromRow(row);
                if (operatives != null && !operatives.Matches(path => item.GetProperty(path.Substring(path.IndexOf('.') + 1))))
                    continue;
                if (!filters.All(f => MatchesFilter(item, f.Key, f.Value)))
                    continue;
                Items.Add(item);
                if (MaxCollectionRecords > 0 && Items.Count >= MaxCollectionRecords) break;
            }
            IsLoaded = Items.Count > 0;
            return Items.Count > 0 ? Result.Success : Result.NoDataFound;
        }

        /// <summary>The collection's own properties that differ from a new collection's.</summary>
        List<KeyValuePair<string, object>> OwnFilters()
        {
            var filters = new List<KeyValuePair<string, object>>();
            object fresh = Activator.CreateInstance(GetType());
            foreach (PropertyInfo p in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                if (!p.CanRead || p.GetSetMethod() == null || p.GetIndexParameters().Length > 0) continue;
                object v = p.GetValue(this, null);
                if (!Equals(v, p.GetValue(fresh, null)))
                    filters.Add(new KeyValuePair<string, object>(p.Name, v));
            }
            return filters;
        }

        protected static bool MatchesFilter(BusinessComponent item, string name, object value)
        {
            object actual = item.GetProperty(name);
            BusinessComponent sub = actual as BusinessComponent;
            if (sub == null)
                return IDOperativeByCommonID.Compare(actual, ComparisonOperator.Equal, value);
            if (value is int)
                return sub.ToRow().Key == (int)value;
            return IDOperativeByCommonID.Compare(sub.GetKeyOrID(false), ComparisonOperator.Equal, value);
        }
        #endregion

        #region writes: every item
        public virtual Result Add() { return Each(i => i.Add()); }
        public virtual Result Update() { return Each(i => i.Update()); }
        public virtual Result Delete() { return Each(i => i.Delete()); }

        Result Each(Func<IComponent, Result> action)
        {
            Result result = Result.Success;
            foreach (IComponent item in Items.ToList())
                result += action(item);
            return result;
        }
        #endregion

        #region properties and transactions
        public virtual object GetProperty(string path)
        {
            PropertyInfo p = BusinessComponent.FindProperty(GetType(), path);
            return p == null ? null : p.GetValue(this, null);
        }

        public virtual Result SetProperty(string path, object value)
        {
            PropertyInfo p = BusinessComponent.FindProperty(GetType(), path);
            if (p == null || p.GetSetMethod() == null) return new Result(-1, ResultSeverity.Error, "No property " + path);
            p.SetValue(this, BusinessComponent.ConvertTo(value, p.PropertyType), null);
            return Result.Success;
        }

        public Result BeginTransaction() { return Store.BeginTransaction(null); }
        public Result BeginTransaction(string name) { return Store.BeginTransaction(name); }
        public Result CommitTransaction() { return Store.CommitTransaction(null); }
        public Result CommitTransaction(string name) { return Store.CommitTransaction(name); }
        public Result RollBackTransaction() { return Store.RollBackTransaction(null); }
        public Result RollBackTransaction(string name) { return Store.RollBackTransaction(name); }
        #endregion
    }
}
