// Stand-in for the maker's component metadata attributes (Welririx.UI.Web): they describe an
// applet and its web methods to the framework's registry; the stand-in only keeps the values.
using System;

namespace Welririx.UI.Web
{
    public enum ComponentState { Current, Obsolete }

    public enum ComponentVisibility { Internal, Public }

    public enum Module { Package, Core }

    [Flags]
    public enum Scope { None = 0, Public = 1, Action = 2, WebMethod = 4 }

    [AttributeUsage(AttributeTargets.Class)]
    public class WelririxComponentAttribute : Attribute
    {
        public string Id { get; private set; }
        public string LocalName { get; private set; }

        public WelririxComponentAttribute(string id, string localName, ComponentState state, ComponentVisibility visibility,
            Module module, double version, string code, int flags, string product, string notes)
        {
            Id = id;
            LocalName = localName;
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class MethodAttribute : Attribute
    {
        public Scope Scope { get; private set; }
        public string Description { get; private set; }
        public bool IsMacroCallable { get; set; }
        public bool OnApplet { get; set; }

        public MethodAttribute(Scope scope, string description)
        {
            Scope = scope;
            Description = description;
        }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public class NoScriptAccessAttribute : Attribute
    {
    }
}
