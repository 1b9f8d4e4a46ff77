// Stand-in for the maker's component metadata attributes (Welririx.UI.Web): they describe an
// applet and its web methods to the framework's registry; the stand-in has no registry and
// keeps none of the values.
using System;

namespace Welririx.UI.Web
{
    public enum ComponentState { Current }

    public enum ComponentVisibility { Internal }

    public enum Module { Package }

    [Flags]
    public enum Scope { None = 0, Public = 1, Action = 2, WebMethod = 4 }

    [AttributeUsage(AttributeTargets.Class)]
    public class WelririxComponentAttribute : Attribute
    {
        public WelririxComponentAttribute(string id, string localName, ComponentState state, ComponentVisibility visibility,
            Module module, double version, string code, int flags, string product, string notes)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class MethodAttribute : Attribute
    {
        public bool IsMacroCallable { get; set; }
        public bool OnApplet { get; set; }

        public MethodAttribute(Scope scope, string description)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public class NoScriptAccessAttribute : Attribute
    {
    }
}
