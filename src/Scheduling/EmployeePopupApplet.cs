// The Resources Manager's own employee picker: lists the employees other than the signed-in
// supervisor (those whose id or name holds the search text, when one is typed) and hands the rows
// the user chose back to its opener as the grid's GridState, whose EmployeeID column carries each
// chosen employee's id.
using System;
using Welririx.Core;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.ResourcesManager.Scheduling
{
    public class EmployeePopupApplet : ChildVisualApplet
    {
        const string rm_EmployeesBind = "Employees";
        const string rm_EmployeesGrid = "gdEmployees";

        protected override string PageUrl
        {
            get { return PagePath + "/Scheduling/EmployeePopup.aspx"; }
        }

        public override Result InitView()
        {
            Result result = LoadEmployees("");
            string title = "Select Employees";
            LoadLocalString(ref title, "SelectEmployees");
            result += OpenModalWindow(PageUrl, 600, 480, title);
            return result;
        }

        /// <summary>Lists the employees whose id or name holds the typed text (all when none).</summary>
        public Result OnSearch()
        {
            object text = GetControlValue("ebSearch");
            return LoadEmployees(text == null ? "" : text.ToString().Trim());
        }

        /// <summary>Hands the chosen rows to the opener; without a choice the picker stays open.</summary>
        public Result OnSelectEmployees()
        {
            GridState state = GetControlValue(rm_EmployeesGrid) as GridState;
            if (state == null || state.SelectedRows.Count == 0)
                return SetValidationMessage(rm_EmployeesGrid, LoadLocalString("SelectItemFromGrid"));
            return CloseView(state);
        }

        public Result OnCancel()
        {
            return CloseView();
        }

        Result LoadEmployees(string text)
        {
            IEmployeeCollection all = NewComponent<IEmployeeCollection>();
            IEmployeeCollection shown = NewComponent<IEmployeeCollection>();
            Result result = all.Load();
            if (!result.IsSuccess) return result;
            string user = CurrentUser == null ? "" : CurrentUser.Employee.EmployeeID;
            foreach (IEmployee employee in all)
            {
                if (employee.EmployeeID == user) continue;
                if (text.Length == 0
                    || employee.EmployeeID.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0
                    || employee.Name.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
                    shown.Add(employee);
            }
            CompList.Add(shown, rm_EmployeesBind);
            return Result.Success;
        }
    }
}
