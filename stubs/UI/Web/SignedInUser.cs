// Stand-in for the maker's signed-in user (what an applet's CurrentUser returns): the employee
// behind the session, a stored employee. Licence checks always fail in the stand-in.
using Welririx.Core.Data;
using Welririx.Resources;

namespace Welririx.UI.Web
{
    public class SignedInUser
    {
        public class EmployeeInfo
        {
            public string EmployeeID { get; set; }
        }

        public EmployeeInfo Employee { get; private set; }

        SignedInUser(string employeeId)
        {
            Employee = new EmployeeInfo { EmployeeID = employeeId };
        }

        /// <summary>Signs in the stored employee with this EmployeeID (in any case) under the stored
        /// ID; null when no such employee is stored.</summary>
        public static SignedInUser SignIn(string employeeId)
        {
            var employees = new EmployeeCollection();
            var query = new DBOperativeCollection();
            query.Add(new IDOperativeByCommonID("Resources", "Employee.EmployeeID", ComparisonOperator.Equal, employeeId ?? ""));
            employees.Load(query);
            return employees.Count == 0 ? null : new SignedInUser(((IEmployee)employees[0]).EmployeeID);
        }

        /// <summary>A licence check: the stand-in holds no licence, so it is always false.</summary>
        public bool HasLicense(string licence)
        {
            return false;
        }
    }
}
