// The Resources Manager's own work links: the work orders, group projects and service requests a
// supervisor keeps in his list (Manager = the supervisor, plus the piece of work).
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.CRM;
using Welririx.Resources;
using Welririx.WorkManagement;

namespace Welririx.ResourcesManager
{
    /// <summary>
    /// Each work link exposes its supervisor, the piece of work, a query Load and Clear;
    /// ManagerLinkBase supplies Load and Clear.
    /// </summary>
    public interface IWorkOrderManager : IComponent
    {
        IEmployee Manager { get; }
        IWorkOrder WorkOrder { get; }
        Result Load(DBOperativeCollection operatives);
        void Clear();
    }

    public interface IGroupProjectManager : IComponent
    {
        IEmployee Manager { get; }
        IGroupProject GroupProject { get; }
        Result Load(DBOperativeCollection operatives);
        void Clear();
    }

    public interface IServiceRequestManager : IComponent
    {
        IEmployee Manager { get; }
        IServiceRequest ServiceRequest { get; }
        Result Load(DBOperativeCollection operatives);
        void Clear();
    }

    public interface IWorkOrderManagerCollection : IComponentCollection
    {
        string Manager { get; set; }
        /// <summary>
        /// WorkOrderManagerCollection declares neither Load overload, so its ComponentCollection
        /// base must provide both; the parameters named unused stand as they are.
        /// </summary>
        Result Load(DBOperativeCollection operatives, bool unused);
        Result Load(object unused, DBOperativeCollection operatives);
    }

    public interface IGroupProjectManagerCollection : IComponentCollection
    {
        string Manager { get; set; }
        Result Load(object unused, DBOperativeCollection operatives);
    }

    public interface IServiceRequestManagerCollection : IComponentCollection
    {
        string Manager { get; set; }
    }

    /// <summary>
    /// Work links derive from ManagerLinkBase, not LoanableManagerLinkBase, so they have no
    /// CurrentManager and Add sets no holder.
    /// </summary>
    public class WorkOrderManager : ManagerLinkBase, IWorkOrderManager
    {
        /// <summary>
        /// KeyProperty names WorkOrderManagerKey as the property that holds this link's key.
        /// </summary>
        protected override string KeyProperty { get { return "WorkOrderManagerKey"; } }

        public int WorkOrderManagerKey { get; set; }
        public IWorkOrder WorkOrder { get; set; }
    }

    public class GroupProjectManager : ManagerLinkBase, IGroupProjectManager
    {
        protected override string KeyProperty { get { return "GroupProjectManagerKey"; } }

        public int GroupProjectManagerKey { get; set; }
        public IGroupProject GroupProject { get; set; }
    }

    /// <summary>The service-request link as the service pop-up handles it.</summary>
    public abstract class ServiceRequestManagerBase : ManagerLinkBase, IServiceRequestManager
    {
        protected override string KeyProperty { get { return "ServiceRequestManagerKey"; } }

        public int ServiceRequestManagerKey { get; set; }
        public IServiceRequest ServiceRequest { get; set; }
    }

    /// <summary>
    /// The empty concrete class is what the collection holds. ManagerLinkBase.Load and Clear call
    /// Activator.CreateInstance(GetType()), which cannot create an instance of the abstract
    /// ServiceRequestManagerBase.
    /// </summary>
    public class ServiceRequestManager : ServiceRequestManagerBase
    {
    }

    /// <summary>
    /// Manager here is an employee id string, while each link's Manager is an IEmployee.
    /// </summary>
    public class WorkOrderManagerCollection : ComponentCollection<WorkOrderManager>, IWorkOrderManagerCollection
    {
        public string Manager { get; set; }
    }

    public class GroupProjectManagerCollection : ComponentCollection<GroupProjectManager>, IGroupProjectManagerCollection
    {
        public string Manager { get; set; }
    }

    public class ServiceRequestManagerCollection : ComponentCollection<ServiceRequestManager>, IServiceRequestManagerCollection
    {
        public string Manager { get; set; }
    }
}
