// Stand-in for the maker's request context (Welririx.UI.Web.VisualContext): the page an applet
// shows, the user's session, the posted data and the control that raised the event.
using System.Collections.Generic;

namespace Welririx.UI.Web
{
    /// <summary>The signed-in user's session values, shared by every applet of the shell.</summary>
    public class SessionValues
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public object this[string key]
        {
            get { object v; return values.TryGetValue(key, out v) ? v : null; }
            set { values[key] = value; }
        }

        public void Remove(string key) { values.Remove(key); }
    }

    public class VisualContext
    {
        readonly VisualApplet applet;

        internal VisualContext(VisualApplet applet)
        {
            this.applet = applet;
            SourceID = "";
        }

        /// <summary>The page the applet shows (its parent's when it has none of its own).</summary>
        public Welririx.UI.Web.Controls.Page Page { get { return applet.Page; } }

        public SessionValues Session { get { return applet.Shell == null ? null : applet.Shell.Session; } }

        /// <summary>The posted client data of the current request: the stand-in's pages post none ("").</summary>
        public string Data { get { return ""; } }

        /// <summary>The applet instance's id.</summary>
        public object InstanceId { get; internal set; }

        /// <summary>The decorated name of the control that raised the current event ("" for none).</summary>
        public string SourceID { get; internal set; }
    }
}
