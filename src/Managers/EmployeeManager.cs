// The Resources Manager's own employee links: the employees a supervisor keeps in his list
// (Manager = owner, CurrentManager = who holds the employee now, Employee = the employee).
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Resources;

namespace Welririx.ResourcesManager
{
    public interface IEmployeeManager : IComponent
    {
        int EmployeeManagerKey { get; }
        IEmployee Manager { get; }
        IEmployee CurrentManager { get; }
        IEmployee Employee { get; }
        Result Load(DBOperativeCollection operatives);
    }

    public interface IEmployeeManagerCollection : IComponentCollection
    {
        string Manager { get; set; }
    }

    public class EmployeeManager : LoanableManagerLinkBase, IEmployeeManager
    {
        protected override string KeyProperty { get { return "EmployeeManagerKey"; } }

        public int EmployeeManagerKey { get; set; }
        public IEmployee Employee { get; set; }
    }

    /// <summary>Links of the owning Manager (an employee id), or those a query selects.</summary>
    public class EmployeeManagerCollection : ComponentCollection<EmployeeManager>, IEmployeeManagerCollection
    {
        public string Manager { get; set; }
    }
}
