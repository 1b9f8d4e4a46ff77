// Stand-in for the maker's applet component list (an applet's CompList): the business components
// the applet and its pages work on, each under a bind name.
using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.UI.Web
{
    public class ComponentList
    {
        readonly Dictionary<string, object> items = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Registers comp under id, replacing what was there.</summary>
        public Result Add(object comp, string id)
        {
            if (id == null) return new Result(-1, ResultSeverity.Error, "CompList.Add: no id");
            items[id] = comp;
            return Result.Success;
        }

        /// <summary>Creates the component named by moniker and registers it under id.</summary>
        public Result Add(string moniker, string id)
        {
            object comp = ComponentFactory.Create(moniker);
            if (comp == null) return new Result(-1, ResultSeverity.Error, "No component " + moniker);
            return Add(comp, id);
        }

        public IComponent GetByID(string id)
        {
            return GetObject(id) as IComponent;
        }

        /// <summary>The component a "CompListId.Property.Path" bind names (null when there is none) and
        /// the path under it.</summary>
        internal IComponent ByBind(string bind, out string path)
        {
            int dot = bind == null ? -1 : bind.IndexOf('.');
            path = dot <= 0 ? null : bind.Substring(dot + 1);
            return dot <= 0 ? null : GetByID(bind.Substring(0, dot));
        }

        public T GetById<T>(string id)
        {
            object o = GetObject(id);
            return o is T ? (T)o : default(T);
        }

        internal object GetObject(string id)
        {
            object o;
            return id != null && items.TryGetValue(id, out o) ? o : null;
        }

        public Result Remove(object comp, string id)
        {
            object o;
            if (id != null && items.TryGetValue(id, out o) && (comp == null || ReferenceEquals(o, comp)))
                items.Remove(id);
            return Result.Success;
        }

        public Result RemoveByID(string id)
        {
            if (id != null) items.Remove(id);
            return Result.Success;
        }

        public Result Clear()
        {
            items.Clear();
            return Result.Success;
        }
    }
}
