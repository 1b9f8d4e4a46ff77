/*
 * Turns user actions in the resources manager tree and grids into component loads and saves, and
 * reports each outcome as an accumulated Result. Inspection costs are read from a component
 * collection and appended as positional rows to the first table of a caller's DataSet. Other
 * handlers read the tree's selected node path or a grid's state: they open an employee schedule
 * calendar, unassign an inspection, link selected work orders, service requests or group projects
 * to the current user, or delete one fleet, plant or vehicle cost in a named transaction. The
 * handlers share m_sCurrentUser and mostly finish by reloading tree nodes or the info panel.
 */
using System;
using System.Windows;
using System.Web;
using System.Web.Caching;
using System.Resources;
using System.Xml.Xsl;
using System.Data;

using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Business;

using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

using Welririx.AssetManagement;
using Welririx.WorkManagement;
using Welririx.Resources;
using Welririx.CRM;


namespace Welririx.ResourcesManager
{
	public partial class ResourcesManagerBrowserApplet: ResourcesManagerBase
	{
        /// <summary>
        /// Appends one DataSet row per cost component of an inspection, picked by asset type,
        /// inspection key and source. The type argument chooses which of four row layouts is used
        /// and is also written as the row's category value. Rows go into ds.Tables[0], which must
        /// already exist with fifteen columns in the order given below.
        /// </summary>
        private Result LoadInspectionCost(IComponentCollection oCompCol, string sProd, string sTable, ref DataSet ds, int iAssetType, int iInspectionKey, string sInspectionSource, string type)
        {
            // Because the result starts as Success and only the load is added before the check
            // below, IsSuccess there reflects the load alone.
            Result oResult = Result.Success;
            DBOperativeCollection oOpCol = new DBOperativeCollection();
            // Filter paths are built from sTable. For example, sTable "T" yields
            // "T.AssetType.AssetType", "T.InspectionKey" and "T.Source", each compared for
            // equality with the matching argument.
            string sOpName = sTable + ".AssetType.AssetType";
            oOpCol.Add(new IDOperativeByCommonID(sProd, sOpName, ComparisonOperator.Equals, iAssetType));
            sOpName = sTable + ".InspectionKey";
            oOpCol.Add(new IDOperativeByCommonID(sProd, sOpName, ComparisonOperator.Equals, iInspectionKey));
            sOpName = sTable + ".Source";
            oOpCol.Add(new IDOperativeByCommonID(sProd, sOpName, ComparisonOperator.Equals, sInspectionSource));

            // The three conditions are handed to the collection in one Load call, and the
            // collection is then enumerated below.
            oResult += oCompCol.Load(oOpCol);

            // On a failed load no rows are appended, ds is left as it was, and the failed result
            // is returned.
            if (oResult.IsSuccess == true)
            {
                // Each component adds exactly one row when type matches a case. Any other type
                // value adds nothing and leaves the result unchanged.
                foreach (IComponent oComponent in oCompCol)
                {
                    switch (type)
                    {
                        case IDS_NODE_LABOR:
                            // The name stays empty when the cost has no employee ID or when the
                            // employee lookup does not load.
                            string fullName = string.Empty;
                            // The emptiness test trims the ID, but the value written to the row
                            // below is the untrimmed string.
                            if (oComponent.GetProperty("Employee.EmployeeID").ToString().Trim().Length > 0)
                            {
                                IEmployee employee = ServerApplication.NewComponent(rm_EmployeeMoniker, this.CurrentUser) as IEmployee;
                                employee.EmployeeID = oComponent.GetProperty("Employee.EmployeeID").ToString();
                                // A failed employee lookup is added to the method's result, but
                                // the labor row is still appended with an empty name.
                                oResult += employee.LoadByID();
                                if (employee.IsLoaded == true)
                                {
                                    fullName = employee.Name;
                                }
                            }
                            // The values are positional, so they fill, in order: display key,
                            // numeric cost key, start, end, category, type code, ID, description,
                            // quantity, unit, amount, source budget, destination budget, comments
                            // and employee name. The letter prefix keeps keys distinct across
                            // categories; CostKey 42 gives "L42" here and "F42" for a fleet cost.
                            // The DateTime casts unbox directly, so a null or non-DateTime charge
                            // time throws. Labor rows carry hours as text, no type code, and a
                            // zero amount.
                            ds.Tables[0].Rows.Add(new object[] {
                                    "L" + oComponent.GetProperty("CostKey").ToString(),
                                     Converter.CastToInt(oComponent.GetProperty("CostKey")),
                                    ((DateTime)oComponent.GetProperty("ChargeDateTime")),
                                    ((DateTime)oComponent.GetProperty("ChargeDateTimeEnd")),
                                    IDS_NODE_LABOR,
                                    "",
                                    oComponent.GetProperty("Employee.EmployeeID").ToString(),
                                    oComponent.GetProperty("PayType.Code").ToString(),
                                    oComponent.GetProperty("HoursWorked").ToString(),
                                    "hours",
                                    0,
                                    oComponent.GetProperty("SourceBudgetKey.BudgetNumberKey"),
                                    oComponent.GetProperty("DestinationBudgetKey.BudgetNumberKey"),
                                    oComponent.GetProperty("Comments").ToString(),
                                    fullName});

                            break;

                        case IDS_NODE_FLEETEQUIP:
                            // The amount is quantity times rate; for example 2.5 units at rate 40
                            // gives 100. The description joins the type description and the unit
                            // description with no separator between them.
                            ds.Tables[0].Rows.Add(new object[] {
                                    "F" + oComponent.GetProperty("CostKey").ToString(),
                                     Converter.CastToInt(oComponent.GetProperty("CostKey")),
                                    ((DateTime)oComponent.GetProperty("ChargeDateTime")),
                                    ((DateTime)oComponent.GetProperty("ChargeDateTimeEnd")),
                                    IDS_NODE_FLEETEQUIP,
                                    oComponent.GetProperty("EquipmentType.Code"),
                                    oComponent.GetProperty("EquipmentUnit.ID").ToString(),
                                    oComponent.GetProperty("EquipmentType.Description").ToString() + oComponent.GetProperty("EquipmentUnit.UnitDesc").ToString(),
                                    Converter.CastToDouble(oComponent.GetProperty("QuantityUsed")),
                                    "units",
                                    Converter.CastToDouble(oComponent.GetProperty("QuantityUsed")) * Converter.CastToDouble(oComponent.GetProperty("Rate")),
                                    oComponent.GetProperty("SourceBudgetKey.BudgetNumberKey"),
                                    oComponent.GetProperty("DestinationBudgetKey.BudgetNumberKey"),
                                    oComponent.GetProperty("Comments").ToString(),
                                    string.Empty});
                            break;

                        case IDS_NODE_PLANTEQUIP:
                            // Uses the same layout and properties as the fleet case, differing
                            // only in the "P" prefix and the category value.
                            ds.Tables[0].Rows.Add(new object[] {
                                "P" + oComponent.GetProperty("CostKey").ToString(),
                                 Converter.CastToInt(oComponent.GetProperty("CostKey")),
                                ((DateTime)oComponent.GetProperty("ChargeDateTime")),
                                ((DateTime)oComponent.GetProperty("ChargeDateTimeEnd")),
                                IDS_NODE_PLANTEQUIP,
                                oComponent.GetProperty("EquipmentType.Code"),
                                oComponent.GetProperty("EquipmentUnit.ID").ToString(),
                                oComponent.GetProperty("EquipmentType.Description").ToString() + oComponent.GetProperty("EquipmentUnit.UnitDesc").ToString(),
                                Converter.CastToDouble(oComponent.GetProperty("QuantityUsed")),
                                "units",
                                Converter.CastToDouble(oComponent.GetProperty("QuantityUsed")) * Converter.CastToDouble(oComponent.GetProperty("Rate")),
                                oComponent.GetProperty("SourceBudgetKey.BudgetNumberKey"),
                                oComponent.GetProperty("DestinationBudgetKey.BudgetNumberKey"),
                                oComponent.GetProperty("Comments").ToString(),
                                string.Empty});
                            break;

                        case IDS_NODE_VEHICLE:
                            // Vehicle rows read the VehicleType and Vehicle properties in place of
                            // the equipment type and unit, with the "V" prefix.
                            ds.Tables[0].Rows.Add(new object[] {
                                "V" + oComponent.GetProperty("CostKey").ToString(),
                                 Converter.CastToInt(oComponent.GetProperty("CostKey")),
                                ((DateTime)oComponent.GetProperty("ChargeDateTime")),
                                ((DateTime)oComponent.GetProperty("ChargeDateTimeEnd")),
                                IDS_NODE_VEHICLE,
                                oComponent.GetProperty("VehicleType.Code"),
                                oComponent.GetProperty("Vehicle.ID").ToString(),
                                oComponent.GetProperty("VehicleType.Description").ToString() + oComponent.GetProperty("Vehicle.UnitDesc").ToString(),
                                Converter.CastToDouble(oComponent.GetProperty("QuantityUsed")),
                                "units",
                                Converter.CastToDouble(oComponent.GetProperty("QuantityUsed")) * Converter.CastToDouble(oComponent.GetProperty("Rate")),
                                oComponent.GetProperty("SourceBudgetKey.BudgetNumberKey"),
                                oComponent.GetProperty("DestinationBudgetKey.BudgetNumberKey"),
                                oComponent.GetProperty("Comments").ToString(),
                                string.Empty});
                            break;
                    }
                }
            }
            // Returns the combined outcome of the load and of every employee lookup made for labor
            // rows.
            return oResult;
        }

        /// <summary>
        /// Opens the schedule calendar child applet for an employee, taken from the tree's action
        /// node or, failing that, the current user.
        /// </summary>
        public Result OpenEmployeeCalendar()
        {
            Result oResult = Result.Success;

            // This is a direct cast, so a control value of another type throws
            // InvalidCastException, and a null value fails when ActionNodeId is read below.
            TreeSelectionState tvState = (TreeSelectionState)this.GetControlValueContaining(IDS_ResoucesManager_Tree);

            // A single-segment path such as "A" selects the current user with employeeMode true.
            // "A.B" or "A.B.C" selects "B" with employeeMode false.
            string[] sNodes = tvState.ActionNodeId.Split('.');

            string employeeID = "";
            bool employeeMode = false;

            if (sNodes.Length == 1)
            {
                employeeID = m_sCurrentUser;
                employeeMode = true;
            }
            else
            {
                employeeID = sNodes[1];
            }

            // An empty ID skips the call and returns Success. For example, a path "A." splits into
            // "A" and "".
            if (employeeID.Length > 0)
            {
                // The applet is named by its full type string. It receives a null second argument,
                // then the employee ID and the mode flag.
                oResult += this.CallChildApplet("Welririx.Core.Scheduling.ScheduleCalendarApplet", null, employeeID, employeeMode);
            }

            return oResult;
        }

        /// <summary>
        /// Removes the assignee from the inspection whose key the inspections grid reports as
        /// deleted, clearing both the common inspection record and its asset-type-specific table
        /// record.
        /// </summary>
        public Result OnDeleteInspection()
        {
            Result oResult = Result.Success;

            GridState gdState = (GridState)this.GetControlValueContaining("gdInspections");

            // Only the first deleted key is used, so the grid must report at least one, or the
            // index throws.
            int iKey = Converter.CastToInt(gdState.DeletedKeys[0]);
            // Keys 0 and 1 are ignored, and the method returns Success without loading anything.
            if (iKey > 1)
            {
                // Get Asset Inspection
                IAssetInspection oInspection = (IAssetInspection)NewComponent("Welririx.AssetManagement.AssetInspection");
                // The common inspection is looked up by this key. Its asset type, source and
                // inspection number feed the table-specific lookup below.
                oInspection.CommonInspectionKey = iKey;

                oResult += oInspection.Load();

                // Clear EmployeeID in Asset Inspection component
                oInspection.AssignedTo.EmployeeID = "";

                // Asset type plus source select the component moniker of the per-type inspection
                // table. A moniker shorter than two characters skips every save, so the assignee
                // cleared above is never written.
                string sInspectionTable = BaseClassUtil.GetAssetInspectionTableMoniker(
                    oInspection.AssetType.AssetType, oInspection.Source.ToString());

                if(sInspectionTable.Length > 1)
                {
                    IComponent oCompInspection = NewComponent(sInspectionTable);
                    // The table record is found by the InspectionNumber copied from the common
                    // inspection, not by the grid key.
                    oResult += oCompInspection.SetProperty("InspectionNumber", oInspection.InspectionNumber);
                    oResult += oCompInspection.Load();
				
                    // Clear Assigned To in table inspection
                    oResult += oCompInspection.SetProperty("AssignedTo.EmployeeID", "");

                    // Saving happens only when every step so far succeeded, including both loads
                    // and the property set.
                    if (oResult.IsSuccess == true)
                    {
                        // Both updates run even if the first fails, since += does not
                        // short-circuit. The tree reload below needs both updates to succeed.
                        oResult += ResourcesManagerBaseMethods.UpdateTransaction(oInspection);
                        oResult += ResourcesManagerBaseMethods.UpdateTransaction(oCompInspection);

                        if (oResult.IsSuccess == true)
                        {
                            // The inspection nodes are reloaded for the current user so the
                            // unassigned inspection is reflected.
                            oResult += this.LoadChildNodes(IDS_NODE_INSPECTION, m_sCurrentUser);
                        }
                    }
                }
            }
            return oResult;
        }

        /// <summary>
        /// Callback run when the add-work-order picker returns. It links each selected work order
        /// to the current user as manager unless that link already exists, then reloads the work
        /// order nodes.
        /// </summary>
        public Result ReturnFromAddWorkOrder(params object[] parameters)
		{
			Result oResult = Result.Success;

			// Parameter[0] - selected rows
			if (parameters != null && parameters.Length > 0 && parameters[0] is GridState)
			{
				GridState gdState = (GridState) parameters[0];
                IWorkOrderManager oWorkOrderManager = null;

                // An empty selection makes no links, but the reload below still runs.
                foreach (GridState.GridRow row in gdState.SelectedRows)
                {
                    // A new manager component is created for each row, so nothing loaded for one
                    // row carries over to the next.
                    oWorkOrderManager = NewComponent("Welririx.ResourcesManager.WorkOrderManager") as IWorkOrderManager;
                    if (null != oWorkOrderManager)
                    {
                        int iWorkOrderNum = Converter.CastToInt(row.Cells["WorkOrder.WorkOrderNumber"].Value);
                        oWorkOrderManager.Clear();

                        DBOperativeCollection oOpColl = new DBOperativeCollection();
                        // The lookup matches on both the current user and the work order number,
                        // which finds an existing link for this pair.
                        oOpColl.Add(new IDOperativeByCommonID("ResourcesManager", "WorkOrderManager.Manager.EmployeeID", ComparisonOperator.Equals, m_sCurrentUser));
                        oOpColl.Add(new IDOperativeByCommonID("ResourcesManager", "WorkOrderManager.WorkOrder.WorkOrderNumber", ComparisonOperator.Equals, iWorkOrderNum));

                        // Each row's outcome is added, so a failure on any row stops the reload below.
                        oResult += oWorkOrderManager.Load(oOpColl);
                        // A new link is added only when the lookup loaded nothing, so a work order
                        // that is already linked is not duplicated.
                        if (oWorkOrderManager.IsLoaded == false)
                        {
                            oWorkOrderManager.Manager.EmployeeID = m_sCurrentUser;
                            oWorkOrderManager.WorkOrder.WorkOrderNumber = iWorkOrderNum;

                            oResult += ResourcesManagerBaseMethods.AddTransaction(oWorkOrderManager);
                        }
                    }
                }

                if (oResult.IsSuccess == true)
                {
                    // The node is named by the literal "Work Orders", the same literal that
                    // RuleDeleteEquipCost matches as a parent node.
                    oResult += this.LoadChildNodes("Work Orders", m_sCurrentUser);
                }
            }
			return oResult;
		}

		/// <summary>
		/// Callback for the add-service-request picker. It follows the same steps as the work order
		/// callback, keyed by service request number, and reloads the service nodes.
		/// </summary>
		public Result ReturnFromAddServiceRequest(params object[] parameters)
		{
			Result oResult = Result.Success;

			// Parameter[0] - selected rows
			if (parameters != null && parameters.Length > 0 && parameters[0] is GridState)
			{
				GridState gdState = (GridState) parameters[0];

                foreach (GridState.GridRow row in gdState.SelectedRows)
                {
                    // The request number comes from the row's ServiceRequest.ServiceRequestNumber
                    // cell and is used both in the lookup and for a new link.
                    int iServiceRequestNum = Converter.CastToInt(row.Cells["ServiceRequest.ServiceRequestNumber"].Value);

                    IServiceRequestManager oServiceRequestManager = NewComponent("Welririx.ResourcesManager.ServiceRequestManager") as IServiceRequestManager;

                    oServiceRequestManager.Clear();
                    DBOperativeCollection oOpColl = new DBOperativeCollection();
                    oOpColl.Add(new IDOperativeByCommonID("ResourcesManager", "ServiceRequestManager.Manager.EmployeeID", ComparisonOperator.Equals, m_sCurrentUser));
                    oOpColl.Add(new IDOperativeByCommonID("ResourcesManager", "ServiceRequestManager.ServiceRequest.ServiceRequestNumber", ComparisonOperator.Equals, iServiceRequestNum));

                    // As with work orders, a failure on any row stops the reload.
                    oResult += oServiceRequestManager.Load(oOpColl);
                    // A link is added only when none exists yet for this user and request.
                    if (oServiceRequestManager.IsLoaded == false)
                    {
                        oServiceRequestManager.Manager.EmployeeID = m_sCurrentUser;
                        oServiceRequestManager.ServiceRequest.ServiceRequestNumber = iServiceRequestNum;

                        oResult += ResourcesManagerBaseMethods.AddTransaction(oServiceRequestManager);
                    }
                }
                if (oResult.IsSuccess == true)
                {
                    oResult += this.LoadChildNodes(IDS_NODE_SERVICE, m_sCurrentUser);
                }
            }
			return oResult;
		}		

		/// <summary>
		/// Callback for the add-group-project picker. It follows the same steps as the other two
		/// callbacks, keyed by group project key, and reloads the group project nodes.
		/// </summary>
		public Result ReturnFromAddGroupProject(params object[] parameters)
		{
			Result oResult = Result.Success;

			// Parameter[0] - selected rows
			if (parameters != null && parameters.Length > 0 && parameters[0] is GridState)
			{
				GridState gdState = (GridState) parameters[0];

                foreach (GridState.GridRow row in gdState.SelectedRows)
                {
                    // The key comes from the row's GroupProject.GroupProjectKey cell and is used
                    // both in the lookup and for a new link.
                    int iGroupProjectKey = Converter.CastToInt(row.Cells["GroupProject.GroupProjectKey"].Value);

                    IGroupProjectManager oGroupProjectManager = NewComponent("Welririx.ResourcesManager.GroupProjectManager") as IGroupProjectManager;

                    oGroupProjectManager.Clear();
                    DBOperativeCollection oOpColl = new DBOperativeCollection();
                    oOpColl.Add(new IDOperativeByCommonID("ResourcesManager", "GroupProjectManager.Manager.EmployeeID", ComparisonOperator.Equals, m_sCurrentUser));
                    oOpColl.Add(new IDOperativeByCommonID("ResourcesManager", "GroupProjectManager.GroupProject.GroupProjectKey", ComparisonOperator.Equals, iGroupProjectKey));

                    // As with the other lists, a failure on any row stops the reload.
                    oResult += oGroupProjectManager.Load(oOpColl);
                    // A link is added only when none exists yet for this user and project.
                    if (oGroupProjectManager.IsLoaded == false)
                    {
                        oGroupProjectManager.Manager.EmployeeID = m_sCurrentUser;
                        oGroupProjectManager.GroupProject.GroupProjectKey = iGroupProjectKey;

                        oResult += ResourcesManagerBaseMethods.AddTransaction(oGroupProjectManager);
                    }
                }
                if (oResult.IsSuccess == true)
                {
                    oResult += this.LoadChildNodes(IDS_NODE_GP, m_sCurrentUser);
                }
            }
			return oResult;
		}

        /// <summary>
        /// Deletes one fleet, plant or vehicle cost named by the tree's action node path, then
        /// refreshes the info panel for that node.
        /// </summary>
        public Result RuleDeleteEquipCost()
        {
            Result result = Result.Success;

            // The same name is passed to begin, commit and rollback, so all three calls refer to
            // one transaction.
            string sTransID = "DeleteEquipmentCost";

            // The 'as' cast turns a missing or differently typed value into null. In that case
            // nothing is deleted, the panel is not refreshed, and Success is returned.
            TreeSelectionState selState = this.GetControlValue(IDS_ResoucesManager_Tree) as TreeSelectionState;

            if (selState != null)
            {
                string sActNodeId = selState.ActionNodeId;

                // The path needs at least four segments, or the indexing below throws
                // IndexOutOfRangeException. In "P.C.S.X", P selects the cost family, and S selects
                // fleet, plant or vehicle and also drives the key lookup.
                string[] sNodes = sActNodeId.Split('.');
                string sParent = sNodes[0];
                string sChild = sNodes[1];
                string sSubChild = sNodes[2];
                string sSubSubChild = sNodes[3];

                // The key comes from GetDeletedKey for the category segment. Only keys above 1
                // lead to a delete; the panel refresh runs either way.
                int iKey = this.GetDeletedKey(sSubChild);

                if (iKey > 1)
                {
                    // Parent nodes for group projects, work orders, service requests and
                    // inspections each map to their own cost components. Any other parent deletes
                    // nothing.
                    switch (sParent)
                    {
                        case IDS_NODE_GP:
                            if (sSubChild == IDS_NODE_FLEETEQUIP)
                            {

                                // A component that cannot be created as the expected interface
                                // gives null and is skipped with no error.
                                IGroupProjectFleetEquipmentCost cost = NewComponent("Welririx.WorkManagement.GroupProjectFleetEquipmentCost") as IGroupProjectFleetEquipmentCost;
                                if (cost != null)
                                {
                                    cost.CostKey = iKey;
                                    // Assigning replaces the result, which is still Success at
                                    // this point. The += used by later branches has the same
                                    // effect for that reason.
                                    result = cost.LoadByKey();
                                    // Deletion is attempted only when the record actually loaded,
                                    // so a key with no matching row leaves the data untouched.
                                    if (result.IsSuccess && !result.IsNoDataFound)
                                    {
                                        // Assigning here drops the load outcome, so the returned
                                        // result reflects only the transaction steps.
                                        result = cost.BeginTransaction(sTransID);
                                        result += cost.Delete();
                                        // The commit runs only when begin and delete both
                                        // succeeded. Otherwise the named transaction is rolled
                                        // back.
                                        if (result.IsSuccess)
                                            result += cost.CommitTransaction(sTransID);
                                        else
                                            result += cost.RollBackTransaction(sTransID);
                                    }
                                }
                            }
                            else if (sSubChild == IDS_NODE_PLANTEQUIP)
                            {
                                IGroupProjectPlantEquipmentCost cost = NewComponent("Welririx.WorkManagement.GroupProjectPlantEquipmentCost") as IGroupProjectPlantEquipmentCost;
                                if (cost != null)
                                {
                                    cost.CostKey = iKey;
                                    result = cost.LoadByKey();
                                    if (result.IsSuccess && !result.IsNoDataFound)
                                    {
                                        result = cost.BeginTransaction(sTransID);
                                        result += cost.Delete();
                                        if (result.IsSuccess)
                                            result += cost.CommitTransaction(sTransID);
                                        else
                                            result += cost.RollBackTransaction(sTransID);
                                    }
                                }
                            }
                            else if (sSubChild == IDS_NODE_VEHICLE)
                            {
                                IGroupProjectVehicleCost cost = NewComponent("Welririx.WorkManagement.GroupProjectVehicleCost") as IGroupProjectVehicleCost;
                                if (cost != null)
                                {
                                    cost.CostKey = iKey;
                                    result = cost.LoadByKey();
                                    if (result.IsSuccess && !result.IsNoDataFound)
                                    {
                                        result = cost.BeginTransaction(sTransID);
                                        result += cost.Delete();
                                        if (result.IsSuccess)
                                            result += cost.CommitTransaction(sTransID);
                                        else
                                            result += cost.RollBackTransaction(sTransID);
                                    }
                                }
                            }
                            break;

                        // Matches the same "Work Orders" literal that ReturnFromAddWorkOrder uses
                        // when it reloads work order nodes.
                        case "Work Orders":
                            if (sSubChild == IDS_NODE_FLEETEQUIP)
                            {

                                IFleetEquipmentCost cost = NewComponent("Welririx.WorkManagement.FleetEquipmentCost") as IFleetEquipmentCost;
                                if (cost != null)
                                {
                                    cost.CostKey = iKey;
                                    result = cost.LoadByKey();
                                    if (result.IsSuccess && !result.IsNoDataFound)
                                    {
                                        result = cost.BeginTransaction(sTransID);
                                        result += cost.Delete();
                                        if (result.IsSuccess)
                                        {
                                            result += cost.CommitTransaction(sTransID);
                                        }
                                        else
                                        {
                                            result += cost.RollBackTransaction(sTransID);
                                        }
                                    }
                                }
                            }
                            else if (sSubChild == IDS_NODE_PLANTEQUIP)
                            {
                                IPlantEquipmentCost cost = NewComponent("Welririx.WorkManagement.PlantEquipmentCost") as IPlantEquipmentCost;
                                if (cost != null)
                                {
                                    cost.CostKey = iKey;
                                    result += cost.LoadByKey();
                                    if (result.IsSuccess && !result.IsNoDataFound)
                                    {
                                        result = cost.BeginTransaction(sTransID);
                                        result += cost.Delete();
                                        if (result.IsSuccess)
                                        {
                                            result += cost.CommitTransaction(sTransID);
                                        }
                                        else
                                        {
                                            result += cost.RollBackTransaction(sTransID);
                                        }
                                    }
                                }
                            }
                            else if (sSubChild == IDS_NODE_VEHICLE)
                            {
                                IVehicleCost cost = NewComponent("Welririx.WorkManagement.VehicleCost") as IVehicleCost;
                                if (cost != null)
                                {
                                    cost.CostKey = iKey;
                                    result += cost.LoadByKey();
                                    if (result.IsSuccess && !result.IsNoDataFound)
                                    {
                                        result = cost.BeginTransaction(sTransID);
                                        result += cost.Delete();
                                        if (result.IsSuccess)
                                        {
                                            result += cost.CommitTransaction(sTransID);
                                        }
                                        else
                                        {
                                            result += cost.RollBackTransaction(sTransID);
                                        }
                                    }
                                }
                            }
                            break;

                        // Service request costs use the CRM inspection cost components for each
                        // category.
                        case IDS_NODE_SERVICE:
                            if (sSubChild == IDS_NODE_FLEETEQUIP)
                            {
                                IFleetEquipmentInspectionCost cost = NewComponent("Welririx.CRM.FleetEquipmentInspectionCost") as IFleetEquipmentInspectionCost;
                                if (cost != null)
                                {
                                    cost.CostKey = iKey;
                                    result += cost.LoadByKey();
                                    if (result.IsSuccess && !result.IsNoDataFound)
                                    {
                                        result = cost.BeginTransaction(sTransID);
                                        result += cost.Delete();
                                        if (result.IsSuccess)
                                        {
                                            result += cost.CommitTransaction(sTransID);
                                        }
                                        else
                                        {
                                            result += cost.RollBackTransaction(sTransID);
                                        }
                                    }
                                }
                            }
                            else if (sSubChild == IDS_NODE_PLANTEQUIP)
                            {
                                IPlantEquipmentInspectionCost cost = NewComponent("Welririx.CRM.PlantEquipmentInspectionCost") as IPlantEquipmentInspectionCost;
                                if (cost != null)
                                {
                                    cost.CostKey = iKey;
                                    result += cost.LoadByKey();
                                    if (result.IsSuccess && !result.IsNoDataFound)
                                    {
                                        result = cost.BeginTransaction(sTransID);
                                        result += cost.Delete();
                                        if (result.IsSuccess)
                                        {
                                            result += cost.CommitTransaction(sTransID);
                                        }
                                        else
                                        {
                                            result += cost.RollBackTransaction(sTransID);
                                        }
                                    }
                                }
                            }
                            else if (sSubChild == IDS_NODE_VEHICLE)
                            {
                                IVehicleInspectionCost cost = NewComponent("Welririx.CRM.VehicleInspectionCost") as IVehicleInspectionCost;
                                if (cost != null)
                                {
                                    cost.CostKey = iKey;
                                    result += cost.LoadByKey();
                                    if (result.IsSuccess && !result.IsNoDataFound)
                                    {
                                        result = cost.BeginTransaction(sTransID);
                                        result += cost.Delete();
                                        if (result.IsSuccess)
                                        {
                                            result += cost.CommitTransaction(sTransID);
                                        }
                                        else
                                        {
                                            result += cost.RollBackTransaction(sTransID);
                                        }
                                    }
                                }
                            }
                            break;

                        // Inspection costs use the asset management inspection cost components,
                        // the same cost families whose rows LoadInspectionCost builds.
                        case IDS_NODE_INSPECTION:
                            if (sSubChild == IDS_NODE_FLEETEQUIP)
                            {
                                IAssetInspectionFleetEquipmentCost cost = NewComponent("Welririx.AssetManagement.AssetInspectionFleetEquipmentCost") as IAssetInspectionFleetEquipmentCost;
                                if (cost != null)
                                {
                                    cost.CostKey = iKey;
                                    result += cost.LoadByKey();
                                    if (result.IsSuccess && !result.IsNoDataFound)
                                    {
                                        result = cost.BeginTransaction(sTransID);
                                        result += cost.Delete();
                                        if (result.IsSuccess)
                                        {
                                            result += cost.CommitTransaction(sTransID);
                                        }
                                        else
                                        {
                                            result += cost.RollBackTransaction(sTransID);
                                        }
                                    }
                                }
                            }
                            else if (sSubChild == IDS_NODE_PLANTEQUIP)
                            {
                                IAssetInspectionPlantEquipmentCost cost = NewComponent("Welririx.AssetManagement.AssetInspectionPlantEquipmentCost") as IAssetInspectionPlantEquipmentCost;
                                if (cost != null)
                                {
                                    cost.CostKey = iKey;
                                    result += cost.LoadByKey();
                                    if (result.IsSuccess && !result.IsNoDataFound)
                                    {
                                        result = cost.BeginTransaction(sTransID);
                                        result += cost.Delete();
                                        if (result.IsSuccess)
                                        {
                                            result += cost.CommitTransaction(sTransID);
                                        }
                                        else
                                        {
                                            result += cost.RollBackTransaction(sTransID);
                                        }
                                    }
                                }
                            }
                            else if (sSubChild == IDS_NODE_VEHICLE)
                            {
                                IAssetInspectionVehicleCost cost = NewComponent("Welririx.AssetManagement.AssetInspectionVehicleCost") as IAssetInspectionVehicleCost;
                                if (cost != null)
                                {
                                    cost.CostKey = iKey;
                                    result += cost.LoadByKey();
                                    if (result.IsSuccess && !result.IsNoDataFound)
                                    {
                                        result = cost.BeginTransaction(sTransID);
                                        result += cost.Delete();
                                        if (result.IsSuccess)
                                        {
                                            result += cost.CommitTransaction(sTransID);
                                        }
                                        else
                                        {
                                            result += cost.RollBackTransaction(sTransID);
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }

                // The panel is refreshed whenever a selection state exists, even when the key test
                // or the category match led to no delete.
                this.UpdateInfoPanel(sActNodeId, m_sCurrentUser);
            }

            // When no delete was attempted, this is the load outcome or Success. After a delete
            // attempt, it is the begin, delete and commit or rollback outcome.
            return result;
        }
	}
}
