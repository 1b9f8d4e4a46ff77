// Stand-in for the maker's applet base (Welririx.UI.Web.Applet): what every applet has whether or
// not it shows pages: its state values, its component list, components by moniker or type, the
// local strings and the signed-in user.
using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.UI.Web
{
    public abstract class Applet
    {
        readonly Dictionary<string, object> state = new Dictionary<string, object>(StringComparer.Ordinal);
        readonly ComponentList compList = new ComponentList();

        protected Applet()
        {
            Shell = Shell.Current;
        }

        /// <summary>The shell (host) the applet runs in.</summary>
        internal Shell Shell { get; set; }

        public ComponentList CompList { get { return compList; } }

        #region state per applet
        /// <summary>The value saved under key, or null.</summary>
        public object GetStateValue(string key)
        {
            object v;
            return key != null && state.TryGetValue(key, out v) ? v : null;
        }

        /// <summary>The value saved under key, or default(T) when there is none (or it is not a T).</summary>
        public T GetStateValue<T>(string key)
        {
            object v = GetStateValue(key);
            return v is T ? (T)v : default(T);
        }

        public Result SaveStateValue(string key, object value)
        {
            if (key != null) state[key] = value;
            return Result.Success;
        }

        public Result ClearStateValue(string key)
        {
            if (key != null) state.Remove(key);
            return Result.Success;
        }
        #endregion

        #region components
        /// <summary>A new component of the class named by moniker, or null.</summary>
        public IComponent NewComponent(string moniker)
        {
            return ComponentFactory.Create(moniker) as IComponent;
        }

        /// <summary>A new component of class T, or of the class an interface T names (IName -> Name).</summary>
        public T NewComponent<T>()
        {
            object o = ComponentFactory.Create(typeof(T));
            return o is T ? (T)o : default(T);
        }

        public IComponent GetByID(string id)
        {
            return compList.GetByID(id);
        }
        #endregion

        /// <summary>The signed-in user.</summary>
        public SignedInUser CurrentUser
        {
            get { return Shell == null ? null : Shell.User; }
        }

        #region local strings
        /// <summary>Replaces text with the module's string for key (formatted with args); text is
        /// kept (formatted with args) when the strings file has no such key.</summary>
        public Result LoadLocalString(ref string text, string key, params object[] args)
        {
            string found;
            text = LocalStrings.Format(LocalStrings.TryGet(key, out found) ? found : text, args);
            return Result.Success;
        }

        /// <summary>The module's string for key; the key itself when there is none.</summary>
        public string LoadLocalString(string key)
        {
            string found;
            return LocalStrings.TryGet(key, out found) ? found : key;
        }

        public string LoadLocalString(string key, Type type)
        {
            return LoadLocalString(key);
        }
        #endregion
    }
}
