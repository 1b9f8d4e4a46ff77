/*
 * Routes a selected browser tree node to the information panel for work orders, inspections,
 * equipment, stock areas or employees. Each method splits the node id on '.' and picks a branch
 * from the number of segments. A branch loads the matching business components into CompList under
 * fixed keys, swaps the "uccInformation" control to an .ascx page and, when m_bInquireOnly is set,
 * turns off add, edit and delete on that page's grids. Step results are mostly combined with +=,
 * but several branches assign with = and so drop what came before. Components a page reads are
 * generally placed in CompList ahead of the SwapView call.
 */
namespace Welririx.ResourcesManager
{
    using System;
    using Welririx.AssetManagement;
    using Welririx.Core;
    using Welririx.Core.Data;
    using Welririx.Resources;
    using Welririx.UI.Web.Controls;
    using System.Data;

    /// <summary>A ResourcesMangerBrowserApplet UI class.</summary>
    public partial class ResourcesManagerBrowserApplet : ResourcesManagerBase
    {
        /// <summary>
        /// To swap view for Work Orders.
        /// </summary>
        /// <param name="sNodeId">To identify Node Id.</param>
        /// <param name="sCurrentUser">Tp identify current user.</param>
        private Result WorkOrdersSwapView(string sNodeId, string sCurrentUser)
        {
            // Starts as success; the one-segment branch adds each step's result with +=, so a
            // failure in either the list load or the view swap shows in the returned value.
            Result rReturn = Result.Success;

            // The segment count decides the view: "A" has one segment and shows the work-order
            // list, and "A.B.C.D" has four and goes to assignment and cost. Two, three, or five or
            // more segments fall to the no-info page.
            string[] sNodes = sNodeId.Split('.');
            ////  qualify up the information panel, see if the node id is a component 
            switch (sNodes.Length)
            {
                case 1:
                    // Loads the work-order component list for the user held in m_sCurrentUser,
                    // with the stored view range and the flag for hiding GP work orders.
                    rReturn += this.SetWOCompList(this.m_sCurrentUser,
                                                  this.m_iViewRange_WO,
                                                  this.m_bHide_GP_WOs);
                    rReturn += this.SwapView("uccInformation", this.PagePath + "/WorkOrder/WorkOrderInfo.ascx");
                    // The grid is looked up after SwapView has swapped in the WorkOrderInfo page;
                    // a null result just skips the locking.
                    var gdWorkOrder = this.FindControl("gdWorkOrder") as Grid;

                    if (gdWorkOrder != null && this.m_bInquireOnly)
                    {
                        gdWorkOrder.CanAdd = false;
                        gdWorkOrder.CanEdit = false;
                        gdWorkOrder.CanDelete = false;
                        // In inquire-only mode the first column's zoom target is cleared as well,
                        // so that column loses its zoom link along with the grid's edit rights.
                        gdWorkOrder.Columns[0].Zoom = string.Empty;
                    }

                    break;
                case 4:
                    // Plain assignment, so the result comes from AssignNCostSwapView alone.
                    rReturn = this.AssignNCostSwapView(sNodeId);
                    break;
                default:
                    rReturn = this.SwapView("uccInformation", this.PagePath + "/ResourcesManagerNoInfo.ascx");
                    break;
            }

            return rReturn;
        }

        /// <summary>
        /// To Swap view for Inspections
        /// </summary>
        /// <param name="sNodeId">To identify Node Id.</param>
        /// <param name="sCurrentUser">Tp identify current user.</param>
        private Result InspectionSwapView(string sNodeId, string sCurrentUser)
        {
            Result rReturn = Result.Success;

            string[] sNodes = sNodeId.Split('.');

            switch (sNodes.Length)
            {
                case 1:
                    // The inspection list is loaded for the sCurrentUser argument with 0 as the
                    // second value; its result replaces the initial success, and the view swap
                    // result is added to it.
                    rReturn = SetInspCompList(sCurrentUser, 0);
                    rReturn += this.SwapView("uccInformation", this.PagePath + "/Inspections/InspectionInfo.ascx");
               
                    break;
                case 4:
                    // Four segments go to the same assignment and cost view used by the work-order
                    // path.
                    rReturn += this.AssignNCostSwapView(sNodeId);
                    break;
                default:
                    rReturn = this.SwapView("uccInformation", this.PagePath + "/ResourcesManagerNoInfo.ascx");
                    
                    break;
            }

            return rReturn;
        }

        /// <summary>
        /// To Swap view for Equipment Details
        /// </summary>
        /// <param name="sNodeId">To identify Node Id.</param>
        /// <param name="equipType">To identify Equipment Type.</param>
        private Result EquipmentSwapView(string sNodeId, string equipType)
        {
            Result rReturn = Result.Success;
            // Takes the parent of the applet path: the text before IDS_APPLET_FOLDER minus one
            // more character. With the folder name at index 10, the first 9 characters are kept
            // and the separator is dropped. If the folder name is absent or sits at index 0, the
            // length is negative and Substring throws ArgumentOutOfRangeException.
            string sPagePath = this.PagePath.Substring(0, this.PagePath.IndexOf(IDS_APPLET_FOLDER) - 1);

            string[] sNodes = sNodeId.Split('.');
            // Two segments show one asset's details, and three segments show an assigned or
            // time-breakdown view for a resource. Any other count shows the no-info page.
            switch (sNodes.Length)
            {
                case 2:
                    // An asset left from an earlier selection is removed from CompList first, so
                    // the rm_ASSET key refers only to the asset loaded below.
                    var assetCompFromList = (IAsset)this.GetByID(ResourcesManagerBase.rm_ASSET);

                    if (assetCompFromList != null)
                    {
                        this.CompList.Remove(assetCompFromList, ResourcesManagerBase.rm_ASSET);
                    }

                    var asset = (IAsset)this.NewComponent("Welririx.AssetManagement.Asset");
                    // The second segment is the asset key, so "X.25" loads asset 25.
                    asset.AssetKey = Converter.CastToInt(sNodes[1]);
                    asset.LoadByKey();

                    this.CompList.Add(asset, ResourcesManagerBase.rm_ASSET);
                    rReturn = this.SwapView("uccInformation", this.PagePath + "/Equipment/EquipmentDetails.ascx");
                    // The group box title is chosen from equipType. An unmatched type leaves the
                    // title empty, since sTitle starts as string.Empty and the default case does
                    // nothing.
                    GroupBox gbAssetInfo = this.FindControl("gbAssetInfo") as GroupBox;
                    if (gbAssetInfo != null)
                    {
                        string sTitle = string.Empty;

                        switch (equipType)
                        {
                            case IDS_NODE_FLEETEQUIP:
                                this.LoadLocalString(ref sTitle, "FleetEquipment");
                                break;

                            case IDS_NODE_PLANTEQUIP:
                                this.LoadLocalString(ref sTitle, "PlantEquipment");
                                break;

                            case IDS_NODE_VEHICLE:
                                this.LoadLocalString(ref sTitle, IDS_NODE_VEHICLE);
                                break;
                            default:
                                break;
                        }

                        gbAssetInfo.GroupBoxTitle = sTitle;
                    }
                    
                    
                    break;
                case 3:
                    // A three-segment id is laid out as resource type, navigation context,
                    // resource id; "T.C.7" gives type T, context C and id 7.
                    string navigationContext = sNodes[1]; 
                    string resourceType = sNodes[0];
                    string resourceId = sNodes[sNodes.Length - 1];
                    // Convert.ToInt32 throws FormatException when the last segment is not a whole
                    // number, so a non-numeric id stops here before any view changes.
                    int intResourceId = Convert.ToInt32(resourceId);
                    DataSet dsEquipData = null;
                    DateTime dtViewDate = (DateTime)this.GetStateValue("ViewDate");
                    // Only the assigned and time-breakdown contexts act. Any other context leaves
                    // the view as it is and returns success.
                    switch (navigationContext)
                    {
                        case IDS_NODE_ASSIGNED:
                            {
                                string sAssignedGridPage = this.PagePath + "/AssignedGrid.ascx";
                                // The assigned page path is stored under CurrentPage before the
                                // swap. The two grids are loaded only after SwapView has placed
                                // that page.
                                this.SaveStateValue("CurrentPage",sAssignedGridPage);
                                rReturn = this.SwapView("uccInformation", sAssignedGridPage);
                                rReturn += this.LoadEquipAssignedGrid(resourceId, resourceType);
                                rReturn += this.LoadSchedulesGrid(resourceType, resourceId);
                                // Resource type and id are kept in fields whether or not the loads
                                // succeeded; the employee assigned branch sets them only on
                                // success.
                                this.m_ResourceType = resourceType;
                                this.m_ResourceID = resourceId;
                                // The schedules grid is locked for inquire-only users only when
                                // every earlier step succeeded.
                                if (rReturn.IsSuccess)
                                {
                                    var grid = (Grid)this.FindControl("gdSchedules");
                                    if (this.m_bInquireOnly && grid != null)
                                    {
                                        grid.CanAdd = false;
                                        grid.CanDelete = false;
                                        grid.CanEdit = false;
                                    }
                                }
                            }

                            break;
                        case IDS_NODE_TIMEBREAKDOWN:
                            switch (equipType)
                            {
                                case IDS_NODE_FLEETEQUIP:
                                    // Fleet equipment assigns the swap result, while plant
                                    // equipment and vehicles add to it. An unmatched equipType
                                    // swaps no page but still loads the grids below.
                                    rReturn = this.SwapView("uccInformation", this.PagePath + "/Equipment/FEQTimeBreakdown.ascx");
                                    break;

                                case IDS_NODE_PLANTEQUIP:
                                    rReturn += this.SwapView("uccInformation", this.PagePath + "/Equipment/PEQTimeBreakdown.ascx");
                                    break;

                                case IDS_NODE_VEHICLE:
                                    rReturn += this.SwapView("uccInformation", this.PagePath + "/Equipment/VEHTimeBreakdown.ascx");
                                    break;
                                default:
                                    break;
                            }

                            // Time-breakdown grids are loaded for the resource id and equipType,
                            // and the loader hands back a data set through the out parameter.
                            rReturn += this.LoadTimeBKGrids(resourceId, equipType, out dsEquipData);
                            // Only on success are the WO, GP and SR time-breakdown grids each
                            // looked up and, if present, locked for inquire-only users.
                            if (rReturn.IsSuccess)
                            {
                                var grid = (Grid)this.FindControl("gd_WOTimeBreakdown");
                                if (grid != null && this.m_bInquireOnly)
                                {
                                    grid.CanAdd = false;
                                    grid.CanDelete = false;
                                    grid.CanEdit = false;
                                }

                                grid = (Grid)this.FindControl("gd_GPTimeBreakdown");
                                if (grid != null && this.m_bInquireOnly)
                                {
                                    grid.CanEdit = false;
                                    grid.CanDelete = false;
                                    grid.CanAdd = false;
                                }

                                grid = (Grid)this.FindControl("gd_SRTimeBreakdown");
                                if (grid != null && this.m_bInquireOnly)
                                {
                                    grid.CanAdd = false;
                                    grid.CanDelete = false;
                                    grid.CanEdit = false;
                                }
                            }
                            break;
                    }

                    break;
                default:
                    rReturn = this.SwapView("uccInformation", this.PagePath + "/ResourcesManagerNoInfo.ascx");
                    break;
            }

            return rReturn;
        }

        /// <summary>
        /// To Swap view for Stock Area.
        /// </summary>
        /// <param name="sNodeId">To identify Node Id.</param>
        /// <param name="sCurrentUser">Tp identify current user.</param>
        private Result StockAreaSwapView(string sNodeId, string sCurrentUser)
        {
            // The segment count chooses the view; for four or five segments, the id text is also
            // searched for the part or classification marker.
            string[] sNodes = sNodeId.Split('.');
            string sNodeType = sNodes[0];
            string pagePath;
            Result rReturn = Result.Success;

            switch (sNodes.Length)
            {
                case 1:
                    // An earlier manager collection is removed from CompList by id. The new one
                    // built below is not stored under that id; only the stock areas made from it
                    // are listed.
                    IStockAreaManagerCollection collection = (IStockAreaManagerCollection)
                        this.CompList.GetByID(rm_StockAreaManagerBind);
                    if (collection != null)
                    {
                        this.CompList.RemoveByID(rm_StockAreaManagerBind);
                    }

                    collection = (IStockAreaManagerCollection)this.NewComponent("Welririx.ResourcesManager.StockAreaManagerCollection");
                    collection.Manager = sCurrentUser;
                    collection.LoadByID();

                    var stockAreas = (Welririx.Inventory.IStockAreaCollection)this.NewComponent("Welririx.Inventory.StockAreaCollection");

                    // Each manager record yields a fresh StockArea loaded by its key, so the list
                    // holds loaded stock-area records rather than the references inside the
                    // manager records; no records leave the collection empty.
                    foreach (IStockAreaManager manager in collection)
                    {
                        var stockArea = (Welririx.Inventory.IStockArea)this.NewComponent("Welririx.Inventory.StockArea");
                        stockArea.StockAreaKey = manager.StockArea.StockAreaKey;
                        stockArea.LoadByKey();

                        stockAreas.Add(stockArea);
                    }
                    // The built collection is stored under "StockArea" before SwapView loads the
                    // info page.
                    this.CompList.Add(stockAreas, "StockArea");

                    pagePath = (this.PagePath + "/StockArea/StockAreaInfo.ascx");
                    rReturn = this.SwapView("uccInformation", pagePath);
                    // The info grid is looked up after the swap and locked for inquire-only users.
                    var grd=(Grid)FindControl("gdStockAreaInfo");
                    if (m_bInquireOnly)
                    {
                        grd.CanAdd = false;
                        grd.CanEdit = false;
                        grd.CanDelete = false;
                    }
                    break;

                case 4:
                    // IndexOf > 0 requires the part marker to appear after the first character. A
                    // match at position 0, or no match, leaves the view unchanged and returns
                    // success.
                    if (sNodeId.IndexOf(IDS_NODE_PART) > 0)
                    {
                        rReturn = this.SetStockPartGrid(sNodeId);
                    }

                    break;
                case 5:
                    // With five segments, a part marker goes to the part detail grid; otherwise a
                    // classification marker goes to the part grid. Part is checked first, so an id
                    // holding both takes the detail branch.
                    if (sNodeId.IndexOf(IDS_NODE_PART) > 0)
                    {
                        rReturn = this.SetStockPartDetailGrid(sNodeId);
                    }
                    else if (sNodeId.IndexOf(IDS_NODE_CLASSIFICATION) > 0)
                    {
                        rReturn = this.SetStockPartGrid(sNodeId);
                    }

                    break;
                case 6:
                    // Six segments show the part detail grid with no marker check.
                    rReturn = this.SetStockPartDetailGrid(sNodeId);
                    break;

                default:
                    rReturn = this.SwapView("uccInformation", this.PagePath + "/ResourcesManagerNoInfo.ascx");
                    break;
            }

            return rReturn;
        }

        /// <summary>
        /// To Swapview for Employee.
        /// </summary>
        /// <param name="sNodeId">To identify Node Id.</param>
        /// <param name="sCurrentUser">Tp identify current user.</param>
        private Result EmployeeSwapView(string sNodeId, string sCurrentUser)
        {
            Result rReturn = Result.Success;
            // CurrentPage is cleared on entry, so it stays set only after the branches that save
            // it again: assigned, job classifications, qualifications and schedule.
            this.ClearStateValue("CurrentPage");

            IEmployee employee = null;
            // The parent path is computed as in EquipmentSwapView. It is used by the
            // job-classification, qualification and availability pages; the other pages use
            // PagePath.
            string sPagePath = this.PagePath.Substring(0, this.PagePath.IndexOf(IDS_APPLET_FOLDER) - 1);

            string[] sNodes = sNodeId.Split('.');
            string nodeDesc = sNodes[0];
            // One segment lists the user's employees, two show one employee or the time bank, and
            // three show a per-employee tab. Any other count returns success with the view
            // unchanged.
            switch (sNodes.Length)
            {
                case 1:
                    IEmployeeManagerCollection emCompFromList = (IEmployeeManagerCollection)this.GetByID(ResourcesManagerBase.rm_EMCollectionBind);
                    if (emCompFromList != null)
                    {
                        this.CompList.Remove(emCompFromList, ResourcesManagerBase.rm_EMCollectionBind);
                    }

                    var emComp = (IEmployeeManagerCollection)this.NewComponent(rm_EmployeesMangersMoniker);

                    // The two id conditions, the user as manager and the user as current manager,
                    // go into an inner collection. That collection is wrapped as one nested
                    // operative with Or and And concatenators before the load.
                    DBOperativeCollection dbOperativeCollectionAll = new DBOperativeCollection();
                    DBOperativeCollection dbOperativeCollection = new DBOperativeCollection();
                    dbOperativeCollection.Add(new IDOperativeByCommonID("ResourcesManager","EmployeeManager.Manager.EmployeeID",ComparisonOperator.Equal,sCurrentUser));
                    dbOperativeCollection.Add(new IDOperativeByCommonID("ResourcesManager","EmployeeManager.CurrentManager.EmployeeID",ComparisonOperator.Equal,sCurrentUser));
                    dbOperativeCollectionAll.Add(new IDOpNestCollection(dbOperativeCollection,Concatinator.Or, Concatinator.And));
                    rReturn += emComp.Load(dbOperativeCollectionAll);
                    
                    this.CompList.Add(emComp, ResourcesManagerBase.rm_EMCollectionBind);
                    rReturn += this.SwapView("uccInformation", this.PagePath + "/Employee/EmployeeInfo.ascx");
                    if (this.m_bInquireOnly)
                    {
                        // Inquire-only mode clears the first column's zoom and zoom column and
                        // locks the grid; a missing grid is skipped.
                        var employeegrid = this.FindControl("EmployeeGrid1") as Grid;
                        if (employeegrid != null)
                        {
                            employeegrid.Columns[0].Zoom = string.Empty;
                            employeegrid.Columns[0].ZoomColumn = string.Empty;
                            employeegrid.CanAdd = false;
                            employeegrid.CanDelete = false;
                            employeegrid.CanEdit = false;
                        }
                    }
                    
                    break;
                case 2:
                    // The literal "EMPTIMEBANKNODE" in the second segment selects the time bank
                    // view. That call's outcome is not part of the returned result, so this path
                    // returns success.
                    if (sNodes[1] == "EMPTIMEBANKNODE")
                    {
                        this.TimeBankSwapView();
                    }
                    else
                    {
                        // Otherwise the second segment is the employee id, and any earlier
                        // "Employee" component is replaced by one freshly loaded for it.
                        employee = (IEmployee)this.GetByID("Employee");
                        if (employee != null)
                        {
                            this.CompList.Remove(employee, "Employee");
                        }

                        employee = (IEmployee)this.NewComponent(rm_EmployeeMoniker);
                        employee.EmployeeID = sNodes[1];
                        employee.LoadByKey();

                        this.CompList.Add(employee, "Employee");
                        rReturn = this.SwapView("uccInformation", this.PagePath + "/Employee/EmployeeDetails.ascx");
                    }

                    break;

                case 3:
                    string navigationContext = sNodes[1];
                    string resourceID = sNodes[sNodes.Length - 1];
                    // The last segment is the employee id, and it is saved as "_EmpId" state
                    // before anything is loaded.
                    this.SaveStateValue("_EmpId", resourceID);

                    IEmployee employeeFromList = (IEmployee)this.CompList.GetByID(ResourcesManagerBrowserApplet.rm_EmployeeSupervisorBind);

                    // The supervisor-bind employee is reused without a reload when it already has
                    // this id, and a different id replaces it. In the replace path the new object
                    // is added to CompList before its id is set and loaded, so the listed entry is
                    // the one that gets loaded.
                    if (employeeFromList != null)
                    {
                        if (employeeFromList.EmployeeID != resourceID)
                        {
                            // The Remove result sits in rReturn, but each matched context below
                            // overwrites it with =. It is returned only when no context matches.
                            rReturn = this.CompList.Remove(employeeFromList, ResourcesManagerBrowserApplet.rm_EmployeeSupervisorBind);

                            employeeFromList = (IEmployee)this.NewComponent(rm_EmployeeMoniker);

                            this.CompList.Add(employeeFromList, ResourcesManagerBrowserApplet.rm_EmployeeSupervisorBind);

                            employeeFromList.EmployeeID = resourceID;
                            employeeFromList.LoadByKey();
                        }

                        employee = employeeFromList;
                    }
                    else
                    {
                        employee = (IEmployee)this.NewComponent(rm_EmployeeMoniker);
                        employee.EmployeeID = resourceID;
                        employee.LoadByKey();

                        this.CompList.Add(employee, ResourcesManagerBrowserApplet.rm_EmployeeSupervisorBind);
                    }

                    // The same employee object is also listed under "Employee", the name the grids
                    // below bind through, for example "Employee.JobClassifications".
                    this.CompList.Add(employee, "Employee");

                    switch (navigationContext)
                    {
                        case IDS_NODE_ASSIGNED:
                            DataSet dsEmpAssignData = null;
                            string sAssignmentPage = this.PagePath + "/Employee/EmployeeAssignment.ascx";
                            this.SaveStateValue("CurrentPage",sAssignmentPage);
                            rReturn = this.SwapView("uccInformation", sAssignmentPage);
                            rReturn += this.LoadEmpAssignedGrid(resourceID);
                            rReturn += this.LoadSchedulesGrid("Employee", resourceID);
                            // The resource fields and grid locking are applied only when the swap
                            // and both grid loads succeeded.
                            if (rReturn.IsSuccess)
                            {
                                this.m_ResourceType = "Employee";
                                this.m_ResourceID = resourceID;
                                var grid = (Grid)this.FindControl("gdSchedules");
                                if (this.m_bInquireOnly && grid != null)
                                {
                                    grid.CanAdd = false;
                                    grid.CanDelete = false;
                                    grid.CanEdit = false;
                                }
                            }
                            break;

                        case IDS_NODE_EMPJOBCLASS:

                            // This page path is built from the parent path sPagePath rather than
                            // PagePath, and it is remembered as CurrentPage.
                            string sJobClassPage = sPagePath + "/Employee/EmployeeJobClassifications.ascx";
                            this.SaveStateValue("CurrentPage", sJobClassPage);
                            rReturn = this.SwapView("uccInformation", sJobClassPage);
                            var jobClassification = (Grid)this.FindControl("EmployeeJobClassifications_Grid1");
                            // Points the grid at the JobClassifications of the component listed
                            // under "Employee" above, set once SwapView has put the page in place.
                            jobClassification.Bind = "Employee.JobClassifications";

                            //set these 3 to empty as it doesnt need page commit as required by method submitchanges
                            jobClassification.OnRowAddRuleId = "";
                            jobClassification.OnRowChangeRuleId = "";
                            jobClassification.OnRowDeleteRuleId = "";
                            if (this.m_bInquireOnly)
                            {
                                jobClassification.CanAdd = false;
                                jobClassification.CanEdit = false;
                                jobClassification.CanDelete = false;
                            }
                            break;

                        case IDS_NODE_EMPQUAL:
                            // CurrentPage here is set to the parent path itself, not to the
                            // qualifications page path.
                            this.SaveStateValue("CurrentPage", sPagePath);
                            rReturn = this.SwapView("uccInformation", sPagePath + "/Employee/EmployeeQualifications.ascx");

                            var employeeQualification = (Grid)this.FindControl("EmployeeQualification_Grid1");
                            // Binds to the Qualifications of the "Employee" component added above.
                            employeeQualification.Bind = "Employee.Qualifications";

                            // set these 3 to empty as it doesnt need page commit as required by method submitchanges
                            employeeQualification.OnRowAddRuleId = "";
                            employeeQualification.OnRowChangeRuleId = "";
                            employeeQualification.OnRowDeleteRuleId = "";
                            if (this.m_bInquireOnly)
                            {
                                employeeQualification.CanEdit = false;
                                employeeQualification.CanAdd = false;
                                employeeQualification.CanDelete = false;
                            }
                            break;

                        case IDS_NODE_EMPSCHEDULE:
                            this.SaveStateValue("CurrentPage", sPagePath);
                            rReturn = this.SwapView("uccInformation", 
                                                    sPagePath + "/Employee/EmployeeAvailability.ascx");
                            var empAvailGrid = (Grid)this.FindControl("EmployeeAvailability_Grid1");
                            // sTitle starts as the resource key and is overwritten through ref by
                            // LoadLocalString; that call's result is added to the swap result.
                            string sTitle = "EmployeeAvailability";
                            rReturn+=this.LoadLocalString(ref sTitle, sTitle);
                            empAvailGrid.Title = sTitle;
                            if (this.m_bInquireOnly)
                            {
                                empAvailGrid.CanAdd = false;
                                empAvailGrid.CanDelete = false;
                                empAvailGrid.CanEdit = false;
                            }
                            break;

                        case IDS_NODE_EMPTIMEBK:
                            rReturn = this.SwapView("uccInformation", string.Concat(this.PagePath, "/Employee/EmployeeTimeBreakdown.ascx"));
                            DataSet dsEmpData = null;
                            // Time-breakdown grids load with the fixed type "Employees". Unlike
                            // the equipment path, the three grids are locked in inquire-only mode
                            // even when a load failed.
                            rReturn += this.LoadTimeBKGrids(resourceID, "Employees", out dsEmpData);
                            if (this.m_bInquireOnly)
                            {
                                var grid = (Grid)this.FindControl("gd_WOEmployeeTimeBreakdown");
                                if (grid != null)
                                {
                                    grid.CanAdd = false;
                                    grid.CanEdit = false;
                                    grid.CanDelete = false;
                                }
                                grid = (Grid)this.FindControl("gd_GPEmployeeTimeBreakdown");
                                if (grid != null)
                                {
                                    grid.CanAdd = false;
                                    grid.CanEdit = false;
                                    grid.CanDelete = false;
                                }
                                grid = (Grid)this.FindControl("gd_SREmployeeTimeBreakdown");
                                if (grid != null)
                                {
                                    grid.CanAdd = false;
                                    grid.CanEdit = false;
                                    grid.CanDelete = false;
                                }
                            }
                            break;
                    }

                    break;
            }

            return rReturn;
        }
    }
}
