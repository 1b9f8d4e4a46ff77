/*
 * Drives a popup that lists open work for one manager and returns the one the user picks. InitView
 * stores the manager and work type and opens ScheduleWorkPopup.aspx. The two values are saved to
 * and restored from state between requests through the state overrides. On first load, InitialLoad
 * shows the work type and, depending on its value, fills the gdResults grid with work orders,
 * service requests or group projects. Each Init...Grid method adds localized columns and then a
 * DataTable of rows. OnSelect sends the number in the first cell of the first selected row back
 * through CloseView.
 */
namespace Welririx.ResourcesManager
{
    using Welririx.Core;
    using Welririx.Core.Business;
    using Welririx.Core.Data;
    using Welririx.CRM;
    using Welririx.UI.Web;
    using Welririx.UI.Web.Controls;
    using Welririx.WorkManagement;
    using System;
    using System.Data;

    public class ScheduleWorkPopupApplet : ChildVisualApplet
    {
        /// <summary>
        /// Employee ID of the manager whose work is listed; it is compared with the EmployeeID
        /// fields in the queries and set as Manager on the manager collections.
        /// </summary>
        private string m_sCurrentManager;
        /// <summary>
        /// Selects which grid InitialLoad builds; only "WorkOrder", "ServiceRequest" and
        /// "GroupProject" fill the grid.
        /// </summary>
        private string m_sWorkType;

        /// <summary>
        /// Both fields are written to state under their own names, the same keys
        /// RetrieveStateSettings reads and CleanUpStateSettings clears, so renaming a key means
        /// changing all three methods.
        /// </summary>
        protected override void SaveStateSettings() {
            base.SaveStateSettings();
            SaveStateValue("m_sCurrentManager", m_sCurrentManager);
            SaveStateValue("m_sWorkType", m_sWorkType);
        }

        /// <summary>
        /// Restores the two fields saved by SaveStateSettings, then returns the base class's
        /// result.
        /// </summary>
        protected override Result RetrieveStateSettings() {
            m_sWorkType = (string)GetStateValue("m_sWorkType");
            m_sCurrentManager = (string)GetStateValue("m_sCurrentManager");
            return base.RetrieveStateSettings();
        }



        protected override void CleanUpStateSettings() {
            base.CleanUpStateSettings();
            ClearStateValue("m_sWorkType");
            ClearStateValue("m_sCurrentManager");
        }

        /// <summary>
        /// Must be called before the popup loads, because InitialLoad reads both fields; the window
        /// is 640 by 336, and its result is folded into the returned Result.
        /// </summary>
        public Result InitView(string sCurrentManager, string sWorkType) {
            Result result = Result.Success;
            m_sCurrentManager = sCurrentManager;
            m_sWorkType = sWorkType;
            result += OpenWindow(PagePath + "/ScheduleWorkPopup.aspx", 640, 336);
            return result;
        }
        /// <summary>
        /// If ebWorkType or gdResults is not found, that step is skipped; a work type outside the
        /// three cases leaves the grid with no columns and no data.
        /// </summary>
        protected override Result InitialLoad() {
            Result result = Result.Success;
            result += base.InitialLoad();

            EditBox workTypeBox = (EditBox)FindControl("ebWorkType");
            if (workTypeBox != null)
            {
                string workTypeText = m_sWorkType;
                // The work type string is the key passed to LoadLocalString, and the box shows the
                // text it leaves in workTypeText.
                result += LoadLocalString(ref workTypeText, workTypeText, new string[0]);
                workTypeBox.Text = workTypeText;
            }

            Grid resultsGrid = (Grid)FindControl("gdResults");
            if (resultsGrid != null)
            {
                switch (m_sWorkType)
                {
                    case "WorkOrder":
                        result += InitWOGrid(resultsGrid);
                        break;
                    case "ServiceRequest":
                        result += InitSRGrid(resultsGrid);
                        break;
                    case "GroupProject":
                        result += InitGPGrid(resultsGrid);
                        break;
                }
            }
            return result;
        }


        /// <summary>
        /// Lists the group projects linked to the current manager in two columns, number and
        /// description, with one row per entry the manager collection loads; if the component
        /// cannot be created, the grid gets the columns and an empty table.
        /// </summary>
        public Result InitGPGrid(Grid g) {
            Result result = Result.Success;
            string caption = "GroupProjectNumber";
            result += LoadLocalString(ref caption, caption, new string[0]);
            g.Columns.Add(new GridColumn("gcGPNumber", caption));
            // caption is reused: the key is "Description", and the value is overwritten with the
            // text loaded for it.
            result += LoadLocalString(ref caption, "Description", new string[0]);
            g.Columns.Add(new GridColumn("gcGPDescription", caption));

            DataTable table = new DataTable();
            // Column names repeat the grid column names added above, and the number is stored as
            // int.
            table.Columns.Add("gcGPNumber", typeof(int));
            table.Columns.Add("gcGPDescription", typeof(string));

            IGroupProjectManagerCollection projectManagers = (IGroupProjectManagerCollection)NewComponent("Welririx.ResourcesManager.GroupProjectManagerCollection");
            if (projectManagers != null)
            {
                projectManagers.Manager = m_sCurrentManager;
                result += projectManagers.Load();
                foreach (IGroupProjectManager projectManager in projectManagers)
                {
                    table.Rows.Add(new object[] { projectManager.GroupProject.GroupProjectKey, projectManager.GroupProject.ProjectDescription });
                }
            }
            result += g.AddData(table);
            return result;
        }

        /// <summary>
        /// Builds service request rows from two sources. The first is a query for requests whose
        /// inspector is the manager and whose InspectedDateTime is null. The second is requests
        /// linked to the manager through the manager collection that are not already listed and
        /// whose InspectedDateTime equals NullDefault.DateTimeDefault.
        /// </summary>
        public Result InitSRGrid(Grid g) {
            Result result = Result.Success;
            string caption = "ServiceRequestNumber";
            result += LoadLocalString(ref caption, caption, new string[0]);
            g.Columns.Add(new GridColumn("gcSRNumber", caption));
            caption = "RequestType";
            result += LoadLocalString(ref caption, caption, new string[0]);
            g.Columns.Add(new GridColumn("gcRequestType", caption));
            caption = "RequestDate";
            result += LoadLocalString(ref caption, caption, new string[0]);
            g.Columns.Add(new GridColumn("gcRequestDate", caption));
            caption = "Priority";
            result += LoadLocalString(ref caption, caption, new string[0]);
            g.Columns.Add(new GridColumn("gcPriority", caption));

            DataTable table = new DataTable();
            table.Columns.Add("gcSRNumber", typeof(int));
            table.Columns.Add("gcRequestType", typeof(string));
            table.Columns.Add("gcRequestDate", typeof(DateTime));
            table.Columns.Add("gcPriority", typeof(string));

            string module = "CRM";
            string commonId;
            DBOperativeCollection operatives = new DBOperativeCollection();
            commonId = "ServiceRequest.Inspector.EmployeeID";
            // Both operatives name fields by their CRM common IDs: the first matches the manager's
            // employee ID, and the second asks for an empty inspection time.
            operatives.Add(new IDOperativeByCommonID(module, commonId, ComparisonOperator.Equal, m_sCurrentManager));
            commonId = "ServiceRequest.InspectedDateTime";
            operatives.Add(new IDOperativeByCommonID(module, commonId, ComparisonOperator.IsNull, null));

            IServiceRequestCollection requests = (IServiceRequestCollection)NewComponent("Welririx.CRM.ServiceRequestCollection");
            if (requests != null)
            {
                result += requests.Load(operatives);
                // The check is on the accumulated result, which also holds the caption loads
                // above, not only this Load.
                if (result.IsSuccess)
                {
                    foreach (IServiceRequest request in requests)
                    {
                        table.Rows.Add(new object[] { request.ServiceRequestNumber, request.RequestType.RequestType, request.InitiatedDateTime, request.Priority.Code });
                    }
                }
            }

            IServiceRequestManagerCollection requestManagers = (IServiceRequestManagerCollection)NewComponent("Welririx.ResourcesManager.ServiceRequestManagerCollection");
            if (requestManagers != null)
            {
                requestManagers.Manager = m_sCurrentManager;
                result += requestManagers.Load();
                if (result.IsSuccess)
                {
                    foreach (IServiceRequestManager requestManager in requestManagers)
                    {
                        bool alreadyListed = false;
                        foreach (IServiceRequest request in requests)
                        {
                            if (request.ServiceRequestNumber == requestManager.ServiceRequest.ServiceRequestNumber)
                            {
                                alreadyListed = true;
                            }
                        }
                        // Example: the query gives rows 501 and 502, and the manager entries are
                        // 502 and 610, with 610 uninspected; 502 is skipped as already listed and
                        // 610 is added.
                        if (!alreadyListed && requestManager.ServiceRequest.InspectedDateTime == NullDefault.DateTimeDefault)
                        {
                            table.Rows.Add(new object[] { requestManager.ServiceRequest.ServiceRequestNumber, requestManager.ServiceRequest.RequestType.RequestType, requestManager.ServiceRequest.InitiatedDateTime, requestManager.ServiceRequest.Priority.Code });
                        }
                    }
                }
            }
            result += g.AddData(table);
            return result;
        }

        /// <summary>
        /// Builds work order rows from three sources in order: orders assigned to the manager with
        /// no completion time, orders linked to the manager through the manager collection, and
        /// uncompleted orders of the manager's group projects. Each later source skips numbers
        /// already taken by an earlier one.
        /// </summary>
        public Result InitWOGrid(Grid g) {
            Result result = Result.Success;
            string caption = "WorkOrderNumber";
            result += LoadLocalString(ref caption, caption, new string[0]);
            g.Columns.Add(new GridColumn("gcWONumber", caption));
            caption = "Activity";
            result += LoadLocalString(ref caption, caption, new string[0]);
            g.Columns.Add(new GridColumn("gcActivity", caption));
            caption = "AssetType";
            result += LoadLocalString(ref caption, caption, new string[0]);
            g.Columns.Add(new GridColumn("gcAssetType", caption));
            caption = "InitiatedDate";
            result += LoadLocalString(ref caption, caption, new string[0]);
            g.Columns.Add(new GridColumn("gcInitDate", caption));

            DataTable table = new DataTable();
            table.Columns.Add("gcWONumber", typeof(int));
            table.Columns.Add("gcActivity", typeof(string));
            table.Columns.Add("gcAssetType", typeof(string));
            table.Columns.Add("gcInitDate", typeof(DateTime));

            string module = "WorkManagement";
            ServerApplication.GetDateNow();
            string commonId;
            DBOperativeCollection operatives = new DBOperativeCollection();
            commonId = "WorkOrder.AssignedTo.EmployeeID";
            operatives.Add(new IDOperativeByCommonID(module, commonId, ComparisonOperator.Equal, m_sCurrentManager));
            commonId = "WorkOrder.CompletedDateTime";
            operatives.Add(new IDOperativeByCommonID(module, commonId, ComparisonOperator.IsNull, null));

            IWorkOrderCollection workOrders = (IWorkOrderCollection)NewComponent("Welririx.WorkManagement.WorkOrderCollection");
            if (workOrders != null)
            {
                result += workOrders.Load(operatives);
                if (result.IsSuccess)
                {
                    foreach (IWorkOrder workOrder in workOrders)
                    {
                        table.Rows.Add(new object[] { workOrder.WorkOrderNumber, workOrder.Activity.ActivityCode, workOrder.AssetType.Description, workOrder.InitiatedDateTime });
                    }
                }
            }

            bool alreadyListed = true;
            IWorkOrderManagerCollection workOrderManagers = (IWorkOrderManagerCollection)NewComponent("Welririx.ResourcesManager.WorkOrderManagerCollection");
            if (workOrderManagers != null)
            {
                workOrderManagers.Manager = m_sCurrentManager;
                result += workOrderManagers.Load();
                if (result.IsSuccess)
                {
                    foreach (IWorkOrderManager workOrderManager in workOrderManagers)
                    {
                        // alreadyListed is reset for each manager entry, so a match on one entry
                        // does not carry over to the next.
                        alreadyListed = false;
                        foreach (IWorkOrder workOrder in workOrders)
                        {
                            if (workOrder.WorkOrderNumber == workOrderManager.WorkOrder.WorkOrderNumber)
                            {
                                alreadyListed = true;
                            }
                        }
                        // Example: the query returned 101 and 102, and the manager entries are 102
                        // and 205, with 205 uncompleted; 102 is skipped and 205 is added.
                        if (!alreadyListed && workOrderManager.WorkOrder.CompletedDateTime == NullDefault.DateTimeDefault)
                        {
                            table.Rows.Add(new object[] { workOrderManager.WorkOrder.WorkOrderNumber, workOrderManager.WorkOrder.Activity.ActivityCode, workOrderManager.WorkOrder.AssetType.Description, workOrderManager.WorkOrder.InitiatedDateTime });
                        }
                    }
                }
            }
            operatives.Clear();

            IGroupProjectManagerCollection projectManagers = (IGroupProjectManagerCollection)NewComponent("Welririx.ResourcesManager.GroupProjectManagerCollection");
            projectManagers.Manager = m_sCurrentManager;
            result += projectManagers.Load();
            foreach (IGroupProjectManager projectManager in projectManagers)
            {
                // Only the project's uncompleted orders are considered, and each one is checked
                // against both earlier lists.
                foreach (IWorkOrder projectWorkOrder in projectManager.GroupProject.WorkOrders)
                {
                    if (projectWorkOrder.CompletedDateTime == NullDefault.DateTimeDefault)
                    {
                        alreadyListed = false;
                        foreach (IWorkOrder workOrder in workOrders)
                        {
                            if (workOrder.WorkOrderNumber == projectWorkOrder.WorkOrderNumber)
                            {
                                alreadyListed = true;
                            }
                        }
                        foreach (IWorkOrderManager workOrderManager in workOrderManagers)
                        {
                            if (projectWorkOrder.WorkOrderNumber == workOrderManager.WorkOrder.WorkOrderNumber)
                            {
                                alreadyListed = true;
                            }
                        }
                        // Example: with 101 and 102 from the query and 205 from the manager
                        // entries, project orders 102, 205 and 310 add only 310, and only if it is
                        // uncompleted.
                        if (!alreadyListed)
                        {
                            table.Rows.Add(new object[] { projectWorkOrder.WorkOrderNumber, projectWorkOrder.Activity.ActivityCode, projectWorkOrder.AssetType.Description, projectWorkOrder.InitiatedDateTime });
                        }
                    }
                }
            }
            result += g.AddData(table);
            return result;
        }

        /// <summary>
        /// The first cell holds the number, because each Init...Grid method adds its number column
        /// first. That number goes back to the opener as the single element of the CloseView array,
        /// and nothing is sent when no row is selected.
        /// </summary>
        public Result OnSelect() {
            Result result = Result.Success;
            GridState gridState = (GridState)GetControlValueContaining("gdResults");
            if (gridState != null && gridState.SelectedRows.Count > 0)
            {
                int selectedNumber = Converter.CastToInt(gridState.SelectedRows[0].Cells[0].Value);
                result += CloseView(new object[] { selectedNumber });
            }
            return result;
        }
    }
}
