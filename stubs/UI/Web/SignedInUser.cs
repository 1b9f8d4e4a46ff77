// Stand-in for the maker's signed-in user (what an applet's CurrentUser returns): the employee
// behind the session. Licence checks always fail in the stand-in.
namespace Welririx.UI.Web
{
    public class SignedInUser
    {
        public class EmployeeInfo
        {
            public string EmployeeID { get; set; }
        }

        public EmployeeInfo Employee { get; private set; }

        public SignedInUser(string employeeId)
        {
            Employee = new EmployeeInfo { EmployeeID = employeeId ?? "" };
        }

        /// <summary>A licence check: the stand-in holds no licence, so it is always false.</summary>
        public bool HasLicense(string licence)
        {
            return false;
        }
    }
}
