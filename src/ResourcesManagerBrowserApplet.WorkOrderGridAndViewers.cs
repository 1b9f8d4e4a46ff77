/*
 * Builds the work order grid for the current user and opens viewer and popup applets for items
 * chosen in the resources tree or its grids. SetWorkOrderView fills the "gdWorkOrder" grid in two
 * passes, first from orders assigned to the user and then from orders the user manages, and
 * records each added order number in a one-column DataTable; SetWorkOrderGrid writes the cells of
 * each row. SetEquipData turns one schedule object into a row of a caller's DataSet, picking
 * fields by the schedule's concrete type and then by its source. The two viewer rules read the
 * tree's action node id, split it on '.', and route on the first segment to a viewer applet. The
 * trusted supervisor handlers keep component list entries under fixed ids and refresh the
 * supervisor grid afterwards.
 */
using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.CRM;
using Welririx.Inventory;
using Welririx.Resources;
using Welririx.ResourcesManager;
using Welririx.ResourcesManager.Scheduling;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.WorkManagement;
using AssetManagement = Welririx.AssetManagement;  
using System.Collections.Generic; 

 namespace Welririx.ResourcesManager
{
    public partial class ResourcesManagerBrowserApplet : ResourcesManagerBase
    {
        /// <summary>
        /// Returns in dt one WorkOrderKey row for each grid row added, in the same order, so dt
        /// mirrors the grid. The returned result is only that of the manager load further down; the
        /// assigned-to pass does not change it. Both passes add rows to the same grid, and each
        /// pass checks for repeats only within itself.
        /// </summary>
        protected Result SetWorkOrderView(out DataTable dt, string sCurrentUser)
        {
            Result res = Result.Success;
            // The collection is created by moniker through NewComponent and used through its
            // interface.
            Welririx.WorkManagement.IWorkOrderCollection wom = (Welririx.WorkManagement.IWorkOrderCollection)this.NewComponent("Welririx.WorkManagement.WorkOrderCollection");
            
            // AssignedTo takes the sCurrentUser argument, while the load below is keyed by
            // AppletUser.
            wom.AssignedTo = sCurrentUser;
            wom.LoadByAssignedTo(AppletUser);
            // The decorated name is used both to find the grid control and to read its posted grid
            // state.
            String sGridId = GetDecoratedName("gdWorkOrder");
            int iWorkOrderNum = 0;
            int iLastKey = 0;
			Welririx.UI.Web.Controls.Grid WOGrid = (Welririx.UI.Web.Controls.Grid)this.FindControl(sGridId);
			Welririx.UI.Web.Controls.GridState gsState = this.GetControlValue(sGridId) as Welririx.UI.Web.Controls.GridState;            
			dt = new DataTable();

            // Names the key column that SetWorkOrderGrid fills with the work order number.
            WOGrid.OrderIndexColumn = "gcWorkOrderKey";
            if (wom.Count > 0)
            {
                
                if (WOGrid != null || gsState != null)
                {
                    // The column is added only when assigned orders exist; the manager pass adds
                    // it if still missing, so dt has no columns when both passes find nothing.
                    dt.Columns.Add("WorkOrderKey", Type.GetType("System.Int32"));                    
                    foreach (IWorkOrder woCurrent in wom)
                    {
                        // The number is parsed from its string form, so iWorkOrderNum is an int
                        // whatever the property's type.
                        iWorkOrderNum = Int32.Parse(woCurrent.WorkOrderNumber.ToString());
                        
                        // Only adjacent repeats are skipped, and number 1 is always skipped in
                        // this pass. Example: numbers 5, 5, 7 give rows 5 and 7; numbers 5, 7, 5
                        // give three rows.
                        if (iWorkOrderNum != iLastKey && iWorkOrderNum != 1)
                        {
                            String RowId = WOGrid.AddRow();
                            DataRow r = dt.NewRow();
                            r["WorkOrderKey"] = iWorkOrderNum;
                            dt.Rows.Add(r);

                            this.SetWorkOrderGrid(WOGrid, RowId, woCurrent);
                        }

                        // iLastKey is updated for skipped orders too, so every member of a run of
                        // equal numbers is compared against the same value.
                        iLastKey = Int32.Parse(woCurrent.WorkOrderNumber.ToString());
                    }
                }
            }

            //get orders given manager
            IWorkOrderManagerCollection wom2 = (IWorkOrderManagerCollection)this.NewComponent("Welririx.ResourcesManager.WorkOrderManagerCollection");
            // Rows are selected by the operative below rather than by this property.
            wom2.Manager = sCurrentUser;
            DBOperativeCollection o = new DBOperativeCollection();
            // Filters on WorkOrderManager.Manager compared with Like against sCurrentUser.
            o.Add(new IDOperativeByCommonID("ResourcesManager", "WorkOrderManager.Manager", ComparisonOperator.Like, sCurrentUser));
            // This load result becomes the method's return value.
            res = wom2.Load((DBOperativeCollection)null,o);
            // Reset so the repeat check starts fresh; the first manager row is never compared with
            // the last assigned row.
            iWorkOrderNum = 0;
            iLastKey = 0;
            if (wom2.Count > 0)
            {
                if (!dt.Columns.Contains("WorkOrderKey"))
                    dt.Columns.Add("WorkOrderKey", Type.GetType("System.Int32"));
                foreach (IWorkOrderManager workOrderCurrent in wom2)
                {
                    // Read as an int directly; unlike the first pass, number 1 is not excluded
                    // here, so order 1 appears when it comes through a manager link.
                    iWorkOrderNum = workOrderCurrent.WorkOrder.WorkOrderNumber;
                    
                    if (iWorkOrderNum != iLastKey)
                    {
                        string RowId = WOGrid.AddRow();
                        DataRow r = dt.NewRow();
                        r["WorkOrderKey"] = iWorkOrderNum;
                        dt.Rows.Add(r);
                        // The linked work order, not the manager link, is passed for the cells.
                        this.SetWorkOrderGrid(WOGrid, RowId, workOrderCurrent.WorkOrder);

                    }

                    iLastKey = workOrderCurrent.WorkOrder.WorkOrderNumber;
                }
            }
            
                return res;
            


        }

        /// <summary>
        /// Writes one work order's fields into named cells of row RowId; objectKey must be an
        /// IWorkOrder. Any exception, such as a failed cast or a null related object like Activity
        /// or Address, shows the error box and returns NoDataFound, and cells written before the
        /// throw stay set.
        /// </summary>
        protected Result SetWorkOrderGrid(Welririx.UI.Web.Controls.Grid WOGrid, String RowId, Object objectKey)
        {
            Result result = Result.Success;

            try
            {
                IWorkOrder workOrderCurrent = (IWorkOrder)objectKey;

                WOGrid.SetCellData(RowId, "gcWorkOrderKey", workOrderCurrent.WorkOrderNumber);
                WOGrid.SetCellData(RowId, "gcWorkOrderPhase", workOrderCurrent.Milestone.ToString());
                WOGrid.SetCellData(RowId, "gcActivityCode", workOrderCurrent.Activity.ActivityCode.ToString());
                WOGrid.SetCellData(RowId, "gcAsset",workOrderCurrent.AssetType.Description.ToString());
                WOGrid.SetCellData(RowId, "gcAssignedTo", workOrderCurrent.AssignedTo.EmployeeID.ToString());
                // Date cells take the raw values, while code cells take the Code string of each
                // lookup.
                WOGrid.SetCellData(RowId, "gcInitiatedOn", workOrderCurrent.InitiatedDateTime);
                WOGrid.SetCellData(RowId, "gcScheduledOn", workOrderCurrent.ScheduledDateTime);
                WOGrid.SetCellData(RowId, "gcStartedOn", workOrderCurrent.StartDateTime);
                WOGrid.SetCellData(RowId, "gcDueOn", workOrderCurrent.DueDateTime);
                WOGrid.SetCellData(RowId, "gcCompletedOn", workOrderCurrent.CompletedDateTime);
                WOGrid.SetCellData(RowId, "gcMaintType", workOrderCurrent.MaintenanceType.Code);
                WOGrid.SetCellData(RowId, "gcPriority", workOrderCurrent.Priority.Code);
                WOGrid.SetCellData(RowId, "gcProblem", workOrderCurrent.Problem.Code);
                WOGrid.SetCellData(RowId, "gcArea", workOrderCurrent.Address.Area.Code);
                WOGrid.SetCellData(RowId, "gcSubArea", workOrderCurrent.Address.SubDivisionCode.Code);
                // gcMagic receives the whole Address object rather than one of its fields.
                WOGrid.SetCellData(RowId, "gcMagic", workOrderCurrent.Address);

            }
            catch (Exception e)
            {
                // The error is shown on the page of VContext rather than rethrown.
                VisualApplet.OpenErrorBox(e, VContext.Page);
                result = Result.NoDataFound;
            }
            return result;
        }


        /// <summary>
        /// Adds one row to the first table of ds for a schedule entry. oWO, oGP and oSR are cast up
        /// front, but only the one matching the schedule's source is read. The row is added only
        /// when the "gd_Assigned" grid is found; the grid itself gets an empty row, while the data
        /// goes into ds.
        /// </summary>
        private Result SetEquipData(DataSet ds, Object oWO, Object oGP, Object oSR, Object objType)
        {
            DataRow dr = null;
            String sGrid = GetDecoratedName("gd_Assigned");
			Welririx.UI.Web.Controls.Grid g = (Welririx.UI.Web.Controls.Grid)this.FindControl(sGrid);
            // Tables[0] must exist and hold every gc column set below, because setting a DataRow
            // column by an unknown name throws.
            dr = ds.Tables[0].NewRow();
            Result myResult = Result.Success;
            // A null argument casts to null; an object of another type throws InvalidCastException
            // here.
            IWorkOrder oWorkOrder = (IWorkOrder)oWO;
            IGroupProject oGroupProj = (IGroupProject)oGP;
            IServiceRequest oServiceRequest = (IServiceRequest)oSR;

            // The full runtime type name drives the first switch, so matching is on the concrete
            // class, not on the interfaces cast to inside each case.
            string nameFull = objType.GetType().ToString();

            if (g != null && objType != null)
            {
                g.AddRow();

                // Stays None when the type name matches no case; the second switch then sets
                // nothing, yet the empty row is still added to the table.
                ScheduleSource sSource = ScheduleSource.None;

                switch (nameFull)
                {
                    case "Welririx.ResourcesManager.Scheduling.FleetEquipmentSchedule":
                        {
                            IFleetEquipmentSchedule oFES = (IFleetEquipmentSchedule)objType; 
                            dr["gcItemScheduleStart"] = oFES.ScheduledStartDateTime;
                            dr["gcItemScheduleEnd"] = oFES.ScheduledCompletionDateTime;
                            dr["gcItemDescription"] = oFES.WorkDescription;
                            sSource = oFES.Source;
                        }
                        break;
                    case "Welririx.ResourcesManager.Scheduling.PlantEquipmentSchedule":
                        {
                            IPlantEquipmentSchedule oPES = (IPlantEquipmentSchedule)objType;
                        
                            dr["gcItemScheduleStart"] = oPES.ScheduledStartDateTime;
                            dr["gcItemScheduleEnd"] = oPES.ScheduledCompletionDateTime;
                            dr["gcItemDescription"] = oPES.WorkDescription;
                            sSource = oPES.Source;            
                        }
                        break;
                    case "Welririx.ResourcesManager.Scheduling.VehicleSchedule":
                        {
                            IVehicleSchedule oVS = (IVehicleSchedule)objType;
                            dr["gcItemScheduleStart"] = oVS.ScheduledStartDateTime;
                            dr["gcItemScheduleEnd"] = oVS.ScheduledCompletionDateTime;
                            dr["gcItemDescription"] = oVS.WorkDescription;
                            sSource = oVS.Source;            
                        }
                        break;
                    case "Welririx.ResourcesManager.Scheduling.EmployeeSchedule": 
                        {
                            IEmployeeSchedule oES = (IEmployeeSchedule)objType;
                            dr["gcItemScheduleStart"] = oES.ScheduledStartDateTime;
                            dr["gcItemScheduleEnd"] = oES.ScheduledCompletionDateTime;
                            dr["gcItemDescription"] = oES.WorkDescription;
                            sSource = oES.Source;
                        }
                        break;
                    }


                
                // The schedule's source picks which parent object fills the ordinal, type, code
                // and item key. Example: a WorkOrder source with order number 42 gives gcOrdinal
                // "O42" and gcItem 42, while group project key 42 gives "G42", so ordinals stay
                // distinct across sources.
                switch (sSource)
                {
                    case ScheduleSource.GroupProject:
                        dr["gcOrdinal"] = "G" + oGroupProj.GroupProjectKey.ToString();//add a symbols to indicate what the key is on to avoid duplicates
                        dr["gcItemType"] = sSource.ToString();
                        dr["gcItemCode"] = oGroupProj.ProjectDescription;
                        dr["gcItem"] = oGroupProj.GroupProjectKey;
                        break;
                    case ScheduleSource.WorkOrder:
                        dr["gcOrdinal"] = "O" + oWorkOrder.WorkOrderNumber.ToString();//add a symbols to indicate what the key is on to avoid duplicates
                        dr["gcItemType"] = sSource.ToString(); ;
                        dr["gcItemCode"] = oWorkOrder.Activity.ActivityCode;
                        dr["gcItem"] = oWorkOrder.WorkOrderNumber;
                        break;
                    case ScheduleSource.ServiceRequest:
                        dr["gcOrdinal"] = "S" + oServiceRequest.ServiceRequestNumber.ToString();//add a symbols to indicate what the key is on to avoid duplicates
                        dr["gcItemType"] = sSource.ToString(); ;
                        // For service requests the code column holds the asset type description,
                        // not a code.
                        dr["gcItemCode"] = oServiceRequest.Asset.AssetType.Description;
                        dr["gcItem"] = oServiceRequest.ServiceRequestNumber;
                        break;
                }

                // The row joins the table only after both switches, so all fields are set before
                // it is added.
                ds.Tables[0].Rows.Add(dr);            
            }

            return myResult;
        }

        /// <summary>
        /// Refreshes the info panel for the tree node acted on; with no tree selection state it
        /// does nothing and returns Success.
        /// </summary>
        public Result OnClickNodeRule()
        {
            Result result = Result.Success;
            
			Welririx.UI.Web.Controls.TreeSelectionState tssSelectionState = this.GetControlValue(IDS_ResoucesManager_Tree) as Welririx.UI.Web.Controls.TreeSelectionState;
            if (tssSelectionState != null)
            {
                result = UpdateInfoPanel(tssSelectionState.ActionNodeId, m_sCurrentUser);
            }

            return result;
        }

        public Result OnPreviousRule()
        {
            Result result = Result.Success;

            // Passes false to SetViewDate; OnNextRule passes true, so this flag alone separates
            // the two handlers.
            result = this.SetViewDate(false);
            return result;
        }

        public Result OnNextRule()
        {
            Result result = Result.Success;

            result = this.SetViewDate(true);
            return result;
        }

        /// <summary>
        /// Opens a viewer for a grid row: the tree node's first segment picks the viewer and
        /// keyColumn[0] supplies the key. Example: node "Work Orders.17" with key 123 calls
        /// WorkOrderViewerApplet with 123. Employee keys pass unconverted, and other keys go
        /// through Convert.ToInt32 or Int32.Parse; an empty keyColumn throws, which the catch turns
        /// into an error box with Success returned.
        /// </summary>
        public Result GridOpenViewerRule(params object[] keyColumn)
        {
            Result result = Result.Success;
            try
            {
                //open the calling applet
                Welririx.UI.Web.Controls.TreeSelectionState tssSelectionState = this.GetControlValue(IDS_ResoucesManager_Tree) as Welririx.UI.Web.Controls.TreeSelectionState;
                if (tssSelectionState != null)
                {
                    string nodeKey = tssSelectionState.ActionNodeId;
                    // Only the first segment is used here; the key comes from the grid, not the
                    // node.
                    string[] sData = nodeKey.Split(new Char[]{'.'});
                    string sNodeType = sData[0];
                    switch (sNodeType)
                    {
                        case "Employees":
                            result = VisualApplet.CallEventProc(null, "Welririx.Resources.EmployeeViewerApplet", "InitView", null, null, Page, null, new object[] { keyColumn[0] });
                            break;
                        case IDS_NODE_GP:
                            result = VisualApplet.CallEventProc(null, "Welririx.WorkManagement.GroupProjectViewerApplet", "InitView", null, null, Page, null, new object[] { Convert.ToInt32(keyColumn[0]) });
                            break;
                        case "Work Orders":
                            result = VisualApplet.CallEventProc(null, "Welririx.WorkManagement.WorkOrderViewerApplet", "InitView", null, null, Page, null, new object[] { Convert.ToInt32(keyColumn[0]) });
                            break;
                        case IDS_NODE_SERVICE:
                            result = VisualApplet.CallEventProc(null, "Welririx.CRM.SRInfoViewerChildApplet", "InitView", null, null, Page, null, new object[] { Convert.ToInt32(keyColumn[0]) });
                            break;
                        case IDS_NODE_VEHICLE:
                            result = VisualApplet.CallEventProc(null, "Welririx.AssetManagement.Fleet.FleetVehicleInfoViewerApplet", "InitView", null, null, Page, null, new object[] { Int32.Parse(keyColumn[0].ToString()) });
                            break;
                        case IDS_NODE_PLANTEQUIP:
                            result = VisualApplet.CallEventProc(null, "Welririx.AssetManagement.Plant.PlantEquipmentInfoViewerApplet", "InitView", null, null, Page, null, new object[] { Int32.Parse(keyColumn[0].ToString()) });
                            break;
                        case IDS_NODE_FLEETEQUIP:
                            result = VisualApplet.CallEventProc(null, "Welririx.AssetManagement.Fleet.FleetEquipmentInfoViewerApplet", "InitView", null, null, Page, null, new object[] { Int32.Parse(keyColumn[0].ToString()) });
                            break;
                        case IDS_NODE_STOCKAREA:
                            // IndexOf greater than zero means the part marker appears after the
                            // start of the node key, so the row is a part under a stock area; the
                            // part is loaded by number to get the PartKey the catalog viewer
                            // takes.
                            if (nodeKey.IndexOf(IDS_NODE_PART) > 0)
                            {
                                IPartCatalog part = (IPartCatalog)this.NewComponent("Welririx.Inventory.PartCatalog");
                                part.PartNumber = keyColumn[0].ToString();
                                part.LoadByID();
                                result = VisualApplet.CallEventProc(null, "Welririx.Inventory.PartCatalogApplet.CatalogInfoViewerApplet", "InitView", null, null, Page, null, new object[] { part.PartKey });

                            }
                            else
                            {
                                // Otherwise the row is a stock area, loaded by its code to get the
                                // StockAreaKey the viewer takes.
                                IStockArea oStockArea = (IStockArea)this.NewComponent("Welririx.Inventory.StockArea");
                                oStockArea.StockArea = keyColumn[0].ToString();
                                oStockArea.LoadByID();

                                if (oStockArea != null)
                                {
                                    result = VisualApplet.CallEventProc(null, "Welririx.Inventory.StockAreaSetupApplet.StockAreaInfoViewerApplet", "InitView", null, null, Page, null, new object[] { oStockArea.StockAreaKey });
                                }
                            }
                            break;

                        case IDS_NODE_INSPECTION:
                            AssetManagement.IAssetInspection ai = (AssetManagement.IAssetInspection)NewComponent("Welririx.AssetManagement.AssetInspection");
                            // The grid key is the common inspection key; Load fills the asset type
                            // and source that choose the viewer moniker.
                            ai.CommonInspectionKey = Converter.CastToInt(keyColumn[0]);
                            // Results are combined with += so a failed load still counts toward
                            // the returned result.
                            result += ai.Load();
                            string assetInspectionViewerMoniker = Welririx.AssetManagement.BaseClassUtil.GetAssetInspectionAppletMoniker(ai.AssetType.AssetType, ai.Source.ToString());
                            // A moniker of 10 characters or fewer opens nothing.
                            if (assetInspectionViewerMoniker.Length > 10)
                                result += CallChildApplet(assetInspectionViewerMoniker, null, new object[] { ai.InspectionNumber, true });
                            break;


                        default:
                            break;

                    }

                }
            }
            catch (Exception e)
            {
                // The error box reports the exception and result keeps whatever value it had
                // before the throw.
                OpenErrorBox(e);
            }

            return result;

        }

        /// <summary>
        /// Opens a viewer for the tree node itself, taking the key from the last segment of the
        /// node id. Example: "Work Orders.123" gives id "123", converted to 123. A node id without
        /// '.' gives one segment, so id equals the node type.
        /// </summary>
        public Result OpenViewerRule()
        {
            Result result = Result.Success;
            try
            {
                Welririx.UI.Web.Controls.TreeSelectionState tssSelectionState = this.GetControlValue(IDS_ResoucesManager_Tree) as Welririx.UI.Web.Controls.TreeSelectionState;
                if (tssSelectionState != null)
                {
                    string nodeKey = tssSelectionState.ActionNodeId;
                    string[] sData = nodeKey.Split(new Char[] { '.' });
                    string sNodeType = sData[0];
                    // The last segment; inspections read the second segment instead, and these
                    // differ when a node id has more than two segments, as in "X.5.9" giving 5
                    // versus 9.
                    string id = sData[sData.Length - 1];
                    switch (sNodeType)
                    {
                        case "Employees":
                            result = VisualApplet.CallEventProc(null, "Welririx.Resources.EmployeeViewerApplet", "InitView", null, null, Page, null, new Object[] { id });
                            break;
                        case IDS_NODE_GP:
                            result = VisualApplet.CallEventProc(null, "Welririx.WorkManagement.GroupProjectViewerApplet", "InitView", null, null, Page, null, new Object[] { Convert.ToInt32(id) });
                            break;
                        case "Work Orders":
                            result = VisualApplet.CallEventProc(null, "Welririx.WorkManagement.WorkOrderViewerApplet", "InitView", null, null, Page, null, new Object[] { Convert.ToInt32(id) });
                            break;
                        case IDS_NODE_SERVICE:
                            result = VisualApplet.CallEventProc(null, "Welririx.CRM.SRInfoViewerChildApplet", "InitView", null, null, Page, null, new Object[] { Convert.ToInt32(id) });
                            break;
                        case IDS_NODE_VEHICLE:
                            result = VisualApplet.CallEventProc(null, "Welririx.AssetManagement.Fleet.FleetVehicleInfoViewerApplet", "InitView", null, null, Page, null, new Object[] { Convert.ToInt32(id) });
                            break;
                        case IDS_NODE_PLANTEQUIP:
                            result = VisualApplet.CallEventProc(null, "Welririx.AssetManagement.Plant.PlantEquipmentInfoViewerApplet", "InitView", null, null, Page, null, new Object[] { Convert.ToInt32(id) });
                            break;
                        case IDS_NODE_FLEETEQUIP:
                            result = VisualApplet.CallEventProc(null, "Welririx.AssetManagement.Fleet.FleetEquipmentInfoViewerApplet", "InitView", null, null, Page, null, new Object[] { Convert.ToInt32(id) });
                            break;
                        case IDS_NODE_STOCKAREA:
                            // Part and classification nodes under a stock area both open the
                            // catalog viewer, unlike GridOpenViewerRule, which checks only the
                            // part marker.
                            if (nodeKey.IndexOf(IDS_NODE_PART) > 0 || nodeKey.IndexOf(IDS_NODE_CLASSIFICATION) > 0)
                            {
                                IPartCatalog part = (IPartCatalog)this.NewComponent("Welririx.Inventory.PartCatalog");
                                part.PartNumber = id;
                                part.LoadByID();
                                result = VisualApplet.CallEventProc(null, "Welririx.Inventory.PartCatalogApplet.CatalogInfoViewerApplet", "InitView", null, null, Page, null, new Object[] { part.PartKey });
                            }
                            else
                            {
                                // Otherwise the node id names a stock area, loaded by that code to
                                // obtain its key.
                                IStockArea oStockArea = (IStockArea)this.NewComponent("Welririx.Inventory.StockArea");
                                oStockArea.StockArea = id;
                                oStockArea.LoadByID();

                                if (oStockArea != null)
                                {
                                    result = VisualApplet.CallEventProc(null, "Welririx.Inventory.StockAreaSetupApplet.StockAreaInfoViewerApplet", "InitView", null, null, Page, null, new Object[] { oStockArea.StockAreaKey });
                                }
                            }
                            break;
                        case IDS_NODE_INSPECTION:
							AssetManagement.IAssetInspection ai = (AssetManagement.IAssetInspection)NewComponent("Welririx.AssetManagement.AssetInspection");
                            // The common inspection key is read from the second segment of the
                            // node id.
                            ai.CommonInspectionKey = Converter.CastToInt(sData[1]);
                            result += ai.Load();
                            string assetInspectionViewerMoniker = Welririx.AssetManagement.BaseClassUtil.GetAssetInspectionAppletMoniker(ai.AssetType.AssetType, ai.Source.ToString());
                            if (assetInspectionViewerMoniker.Length > 10)
                                result += CallChildApplet(assetInspectionViewerMoniker, null, new Object[] { ai.InspectionNumber });
                            break;
                        default:
                            break;

                    }

                }
            }
            catch(Exception e)
            {
                // The error box reports the exception and result keeps its value from before the
                // throw.
                OpenErrorBox(e);
            }
            
            return result;
        }

        /// <summary>
        /// Replaces two component list entries before opening the popup: "TrustedSupervisors" is
        /// reloaded with every employee whose IsSupervisor equals "Y", and a fresh employee is
        /// stored under rm_TrustedSupervisorBind. RefreshTrustedSupervisorGrid runs when the popup
        /// returns. rtnResult is overwritten at each step, so only the popup call's result is
        /// returned.
        /// </summary>
        public Result OnAddTrustSupervisor()
        {
            Result rtnResult = Result.Success;

            IEmployeeCollection trustedSupervisors = (IEmployeeCollection)this.CompList.GetByID("TrustedSupervisors");
            DBOperativeCollection dboc = new DBOperativeCollection();
            string isSupervisor = "Y";

            dboc.Add(new IDOperativeByCommonID("Resources", "Employee.IsSupervisor", ComparisonOperator.Equals, isSupervisor));

            // Removing the old entry first keeps a single component under the id before the new
            // one is added.
            if (trustedSupervisors != null)
                rtnResult = this.CompList.Remove(trustedSupervisors, "TrustedSupervisors");
            trustedSupervisors = (IEmployeeCollection)this.NewComponent(rm_EmployeesMoniker);
            // The first Load argument is null and the second carries the IsSupervisor filter.
            rtnResult = trustedSupervisors.Load(null, dboc);
            this.CompList.Add(trustedSupervisors, "TrustedSupervisors");

            IEmployee currSupervisor = (IEmployee)this.CompList.GetByID(rm_TrustedSupervisorBind);
            if (currSupervisor != null)
                rtnResult = this.CompList.Remove(currSupervisor, rm_TrustedSupervisorBind);
            // A new, unloaded employee is bound under rm_TrustedSupervisorBind, replacing any
            // earlier one.
            currSupervisor = (IEmployee)this.NewComponent(rm_EmployeeMoniker);
            this.CompList.Add(currSupervisor, rm_TrustedSupervisorBind);

            rtnResult = this.CallChildApplet("Welririx.ResourcesManager.TrustedSupervisorPopApplet", new EventDelegate(this.RefreshTrustedSupervisorGrid), new object[] { trustedSupervisors });

            return rtnResult;
        }

        /// <summary>
        /// Deletes the trusted supervisor link between the applet user and the first key deleted
        /// from the supervisor grid; further deleted keys are ignored. With no deleted key nothing
        /// is loaded or deleted, but the grid is refreshed in every case.
        /// </summary>
        public Result RuleDeleteTrustedSupervisor()
        {
            Result rtnResult = Result.Success;

            string supervisorId = "";

            // The grid state is found by a name containing "gdTrustedSupervisors", not by exact
            // name.
            GridState gsTrustedSupervisors = (GridState)this.GetControlValueContaining("gdTrustedSupervisors");
            if ((gsTrustedSupervisors != null) && (gsTrustedSupervisors.DeletedKeys.Count > 0))
            {
                supervisorId = gsTrustedSupervisors.DeletedKeys[0].ToString();
            }

            if (supervisorId.Length > 0)
            {
                ITrustedSupervisorManager trustedSupervisor = (ITrustedSupervisorManager)this.NewComponent(rm_TrustedSupervisorMoniker);
                if (trustedSupervisor != null)
                {
                    // The link is identified by the applet user as manager and the deleted grid
                    // key as supervisor.
                    trustedSupervisor.Manager.EmployeeID = this.AppletUser;
                    trustedSupervisor.TrustedSupervisor.EmployeeID = supervisorId;
                    rtnResult += trustedSupervisor.Load();
                    if (rtnResult.IsSuccess && !(rtnResult.IsNoDataFound))//perform delete transaction as normal
                    {
                        rtnResult += ResourcesManagerBaseMethods.DeleteTransaction(trustedSupervisor);
                    }
                }
            }

            // Refreshes the grid after a delete or a skipped one, adding its result to the total.
            rtnResult += this.RefreshTrustedSupervisorGrid();
            return rtnResult;
        }

		/// <summary>
		/// Ignores its arguments and always returns Success.
		/// </summary>
		public Result OnSelectTrustedSupervisor(params object[] obj)
		{
            Result rtnResult = Result.Success;

            return rtnResult;
		}

        /// <summary>
        /// Opens the call intake applet with true as its argument, and OnReturnFromAddSR runs when
        /// it returns.
        /// </summary>
        public Result OnAddSRRule()
        {
            Result res = Result.Success;

            res = this.CallChildApplet("Welririx.CRM.TakeACallApplet", new EventDelegate(this.OnReturnFromAddSR),new object[] { true });

            return res;
        
        }

    }
}
