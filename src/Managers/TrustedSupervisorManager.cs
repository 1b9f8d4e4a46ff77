// The Resources Manager's own trust links: a supervisor (Manager) lets another supervisor
// (TrustedSupervisor) see his list, read-only when IsInquireOnly is "Y".
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;

namespace Welririx.ResourcesManager
{
    public interface ITrustedSupervisorManager : IComponent
    {
        IEmployee Manager { get; }
        IEmployee TrustedSupervisor { get; }
        string IsInquireOnly { get; set; }
    }

    public interface ITrustedSupervisorManagerCollection : IComponentCollection
    {
        string Manager { get; set; }
        string TrustedSupervisor { get; set; }
    }

    public class TrustedSupervisorManager : ManagerLinkBase, ITrustedSupervisorManager
    {
        protected override string KeyProperty { get { return "TrustedSupervisorManagerKey"; } }

        public int TrustedSupervisorManagerKey { get; set; }
        public IEmployee TrustedSupervisor { get; set; }
        public string IsInquireOnly { get; set; }

        /// <summary>A trust is read-only unless said otherwise.</summary>
        public override Result Add()
        {
            if (IsInquireOnly.Trim().Length == 0) IsInquireOnly = "Y";
            return base.Add();
        }
    }

    /// <summary>The trusts given by Manager and/or to TrustedSupervisor (employee ids).</summary>
    public class TrustedSupervisorManagerCollection : ComponentCollection<TrustedSupervisorManager>, ITrustedSupervisorManagerCollection
    {
        public string Manager { get; set; }
        public string TrustedSupervisor { get; set; }
    }
}
