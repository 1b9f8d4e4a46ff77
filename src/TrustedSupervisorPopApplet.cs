// The Resources Manager's own supervisor picker for trusts: lists the supervisors (those the opener
// hands over, or else every employee marked as a supervisor) and stores a trust link from the
// signed-in supervisor to each one the user chose, read-only when "Inquire only" is ticked.
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.ResourcesManager
{
    public class TrustedSupervisorPopApplet : ChildVisualApplet
    {
        const string rm_SupervisorsBind = "Supervisors";
        const string rm_SupervisorsGrid = "gdSupervisors";
        const string rm_TrustedSupervisorMoniker = "Welririx.ResourcesManager.TrustedSupervisorManager";

        protected override string PageUrl
        {
            get { return PagePath + "/TrustedSupervisorPopup.aspx"; }
        }

        /// <summary>Opened without a list: the supervisors are loaded here.</summary>
        public override Result InitView()
        {
            IEmployeeCollection supervisors = NewComponent<IEmployeeCollection>();
            DBOperativeCollection ops = new DBOperativeCollection();
            ops.Add(new IDOperativeByCommonID("Resources", "Employee.IsSupervisor", ComparisonOperator.Equals, "Y"));
            Result result = supervisors.Load(null, ops);
            if (!result.IsSuccess) return result;
            return InitView(supervisors);
        }

        public Result InitView(IEmployeeCollection supervisors)
        {
            string user = CurrentUser.Employee.EmployeeID;
            IEmployeeCollection shown = NewComponent<IEmployeeCollection>();
            foreach (IEmployee supervisor in supervisors)
            {
                if (supervisor.EmployeeID != user) shown.Add(supervisor);
            }
            CompList.Add(shown, rm_SupervisorsBind);
            string title = "Trust Supervisors";
            LoadLocalString(ref title, "SelectTrustedSupervisors");
            return OpenModalWindow(PageUrl, 600, 480, title);
        }

        /// <summary>
        /// Trusts each chosen supervisor; one already trusted is reported and left as he is. Without
        /// a choice the picker stays open.
        /// </summary>
        public Result OnTrustSupervisors()
        {
            GridState state = GetControlValue(rm_SupervisorsGrid) as GridState;
            if (state == null || state.SelectedRows.Count == 0)
                return SetValidationMessage(rm_SupervisorsGrid, LoadLocalString("SelectItemFromGrid"));

            object inquireOnly = GetControlValue("cbInquireOnly");
            string user = CurrentUser.Employee.EmployeeID;
            Result result = Result.Success;
            foreach (GridState.GridRow row in state.SelectedRows)
            {
                GridState.GridCell cell = row.Cells["gcEmployeeID"];
                string supervisorId = cell == null || cell.Value == null ? "" : cell.Value.ToString();
                if (supervisorId.Length == 0) continue;

                ITrustedSupervisorManager trust = (ITrustedSupervisorManager)NewComponent(rm_TrustedSupervisorMoniker);
                trust.Manager.EmployeeID = user;
                trust.TrustedSupervisor.EmployeeID = supervisorId;
                Result found = trust.Load();
                if (found.IsSuccess && !found.IsNoDataFound)
                {
                    string message = "{0} is already a trusted supervisor.";
                    LoadLocalString(ref message, "AlreadyTrusted", supervisorId);
                    OpenMessageBox(message);
                    continue;
                }
                trust.IsInquireOnly = inquireOnly is bool && !(bool)inquireOnly ? "N" : "Y";
                result += ResourcesManagerBaseMethods.AddTransaction(trust);
                if (!result.IsSuccess) return result;
            }
            return CloseView();
        }

        public Result OnCancel()
        {
            return CloseView();
        }
    }
}
