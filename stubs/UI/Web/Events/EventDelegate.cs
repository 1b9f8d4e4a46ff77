// Stand-in for the maker's web framework events (Welririx.UI.Web.Events): the callback an applet
// hands to a child applet or window; it is called with the values the child returns.
using Welririx.Core;

namespace Welririx.UI.Web.Events
{
    public delegate Result EventDelegate(params object[] args);
}
