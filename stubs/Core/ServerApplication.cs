// Stand-in for the maker's Welririx.Core.ServerApplication and component factory: the clock, the
// string table, and components created by moniker (full class name) or by interface.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Welririx.Core
{
    public static class ServerApplication
    {
        public static DateTime GetDateNow() { return DateTime.Now; }
        public static DateTime GetDateToday() { return DateTime.Today; }

        public static object NewComponent(string moniker, object user) { return ComponentFactory.Create(moniker); }
        public static T NewComponent<T>() { return (T)ComponentFactory.Create(typeof(T)); }

        public static readonly StringTable Strings = new StringTable();
        public static readonly SystemConfiguration SysConfig = new SystemConfiguration();
    }

    /// <summary>The module's string table (src/Strings.txt); a missing key leaves the text as it is.</summary>
    public class StringTable
    {
        public void LoadLocalString(ref string text, string key)
        {
            string found;
            if (Welririx.UI.Web.LocalStrings.TryGet(key, out found)) text = found;
        }
    }

    public class SystemConfiguration
    {
        /// <summary>The most rows a lookup shows without paging.</summary>
        public int MaximumUnPagedLookups { get { return 500; } }
    }

    public static class ComponentFactory
    {
        static readonly Dictionary<string, Type> byName = new Dictionary<string, Type>();

        public static Type FindType(string fullName)
        {
            Type t;
            lock (byName)
            {
                if (!byName.TryGetValue(fullName, out t))
                {
                    t = AppDomain.CurrentDomain.GetAssemblies()
                        .Select(a => a.GetType(fullName, false)).FirstOrDefault(x => x != null);
                    if (t != null) byName[fullName] = t;
                }
            }
            return t;
        }

        /// <summary>A new instance of the class named by moniker, or null when there is none.</summary>
        public static object Create(string moniker)
        {
            Type t = FindType(moniker);
            return t == null || t.IsAbstract || t.IsInterface ? null : Create(t);
        }

        /// <summary>A class is created as it is; an interface IName by its class Name.</summary>
        public static object Create(Type type)
        {
            if (type.IsInterface)
            {
                Type t = FindType(type.Namespace + "." + type.Name.Substring(1));
                if (t == null || !type.IsAssignableFrom(t))
                    t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => SafeTypes(a))
                        .FirstOrDefault(x => !x.IsAbstract && !x.IsInterface && type.IsAssignableFrom(x) && x.Name == type.Name.Substring(1));
                type = t;
            }
            return type == null || type.IsAbstract ? null : Activator.CreateInstance(type);
        }

        static IEnumerable<Type> SafeTypes(System.Reflection.Assembly a)
        {
            try { return a.GetTypes(); }
            catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }
    }
}
