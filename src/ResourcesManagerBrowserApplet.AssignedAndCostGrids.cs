/*
 * Builds the data behind the applet's assigned-work and cost grids for a selected tree node,
 * limited to the calendar day held in the "ViewDate" state value. LoadEmpAssignedGrid sorts one
 * employee's schedules for that day into three bound collections. LoadAssignedGrids returns a
 * seven-column table of the day's schedule items for an asset or employee. LoadCostsGrids narrows
 * a cost summary to one usage type and that day. Schedule and cost objects are cached in CompList
 * under fixed IDs and reused across calls, and each method casts "ViewDate" straight to DateTime,
 * so that state value must hold a DateTime before any of them runs.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Data.OleDb;
using System.Resources;
using Welririx.Core;



namespace Welririx.ResourcesManager
{
	public partial class ResourcesManagerBrowserApplet : ResourcesManagerBase
	{
		/// <summary>
		/// Fills the work-order, group-project and service-request collections with those of the
		/// employee's schedules that start on the view date. It loads each schedule's linked record
		/// first and adds the schedule only if that load succeeds.
		/// </summary>
		public Result LoadEmpAssignedGrid(string sEmpId)
		{
			Result result = Result.Success;

            // organize the dataset correctly
			Welririx.ResourcesManager.Scheduling.IEmployeeScheduleCollection collAllTasks;
			// Only the all-tasks collection is created on demand below. The three bucket
			// collections are cleared straight after lookup with no null check, so their bindings
			// must already be registered in CompList.
			collAllTasks = (Welririx.ResourcesManager.Scheduling.IEmployeeScheduleCollection) this.CompList.GetByID (rm_EmpScheduleBind);

			Welririx.ResourcesManager.Scheduling.IEmployeeScheduleCollection collGPTasks;
			collGPTasks = (Welririx.ResourcesManager.Scheduling.IEmployeeScheduleCollection) this.CompList.GetByID (rm_EmpGPAssignedBind);
            // Clearing each bucket before filling it means a repeated call replaces the previous
            // employee's or day's rows instead of appending to them.
            collGPTasks.Clear();

			Welririx.ResourcesManager.Scheduling.IEmployeeScheduleCollection collSRTasks;
			collSRTasks = (Welririx.ResourcesManager.Scheduling.IEmployeeScheduleCollection) this.CompList.GetByID (rm_EmpSRAssignedBind);
            collSRTasks.Clear();

			Welririx.ResourcesManager.Scheduling.IEmployeeScheduleCollection collWOTasks;
			collWOTasks = (Welririx.ResourcesManager.Scheduling.IEmployeeScheduleCollection) this.CompList.GetByID (rm_EmpWOAssignedBind);
            collWOTasks.Clear();


			DateTime dtDate = (DateTime) GetStateValue ("ViewDate");

			//collMTReq
			if (collAllTasks == null)
			{
				// It is registered under rm_EmpScheduleBind, the same ID the labor and "Employees"
				// cases of LoadAssignedGrids use. Both methods therefore share one collection and
				// overwrite each other's Employee filter.
				collAllTasks = (Welririx.ResourcesManager.Scheduling.IEmployeeScheduleCollection) NewComponent("Welririx.ResourcesManager.Scheduling.EmployeeScheduleCollection");
                CompList.Add(collAllTasks, rm_EmpScheduleBind);
            }

            // The employee filter must be set before Load, because Load reads the collection's
            // criteria.
            collAllTasks.Employee = sEmpId;

		    // If this load fails, its result is returned as is and the three buckets stay empty
		    // from the Clear calls above.
		    result = collAllTasks.Load();
			
            if (result.IsSuccess)
            {
                if (collAllTasks.Count > 0)
                {
                    foreach (Welririx.ResourcesManager.Scheduling.IEmployeeSchedule aSchedule in collAllTasks)
                    {
                        // Comparing ToShortDateString texts matches on calendar day alone. A
                        // schedule starting at 09:00 and one starting at 17:30 on the view date
                        // both pass, whatever the time of ViewDate itself.
                        if (aSchedule.ScheduledStartDateTime.ToShortDateString().Equals(dtDate.ToShortDateString()))
                        {
                            // The checks run in a fixed order: work order, then group project,
                            // then service request. A schedule with work order number 5 and group
                            // project key 3 lands only in the work-order bucket. A schedule whose
                            // three keys are all 0 or 1 lands in none.
                            if (aSchedule.WorkOrder.WorkOrderNumber > 1)
                            {
                                // do some work to get the work order information
                                result = aSchedule.WorkOrder.LoadByKey();
                                // result is overwritten by every linked-record load. The method
                                // returns the outcome of the last load attempted, so an earlier
                                // failure is not reported if a later load succeeds.
                                if (result.IsSuccess)
                                {
                                    collWOTasks.Add(aSchedule);
                                }
                            }
                            else if (aSchedule.GroupProject.GroupProjectKey > 1)
                            {
                                // do some work to get the group project information
                                result = aSchedule.GroupProject.LoadByKey();
                                if (result.IsSuccess)
                                {
                                    collGPTasks.Add(aSchedule);
                                }
                            }
                            else if (aSchedule.ServiceRequestNumber.ServiceRequestNumber > 1)
                            {
                                // do some work to get the service request information
                                result = aSchedule.ServiceRequestNumber.LoadByKey();
                                if (result.IsSuccess)
                                {
                                    collSRTasks.Add(aSchedule);
                                }
                            }

                        }
                    }
                }
            }

			return result;
		}


		/// <summary>
		/// Loads the child nodes of the tree node acted on, for the current user. If the tree
		/// control's value is not a TreeSelectionState, the as-cast yields null, nothing loads and
		/// Success is returned.
		/// </summary>
		public Result LoadChildrenRule()
		{
			Result result = Result.Success;

			try
			{
				//Get the expanded nodeID here
				Welririx.UI.Web.Controls.TreeSelectionState oTreeState = GetControlValue(IDS_ResoucesManager_Tree) as Welririx.UI.Web.Controls.TreeSelectionState;

				if ( oTreeState != null )
				{
					result = LoadChildNodes (oTreeState.ActionNodeId, m_sCurrentUser);
				}
			}
			catch( System.Exception )
			{
				string sMsg = "";
				// Any exception is not rethrown. It is recorded as two Information entries with
				// code 1056498: the localized text looked up under "LoadChildrenRule" and a fixed
				// English message.
				LoadLocalString (ref sMsg, "LoadChildrenRule", new string[] { });
				result.Add(1056498, ResultSeverity.Information, sMsg);
				result.Add(1056498, ResultSeverity.Information, "Failed to load child nodes");
			}

			return result;
		}


        /// <summary>
        /// Returns in ds a one-table DataSet with one row per schedule item of the selected
        /// resource on the view date, written by SetEquipData. sType picks the schedule kind. For
        /// equipment and vehicles sID is an asset number, and Convert.ToInt32 throws if it is not
        /// numeric. For labor and "Employees" sID is an employee ID. An unmatched sType leaves the
        /// table empty and returns Success.
        /// </summary>
        private Welririx.Core.Result LoadAssignedGrids(string sID, string sType, out DataSet ds)
        {
            Welririx.Core.Result result = Welririx.Core.Result.Success;

            // organize the dataset correctly
            ds = new DataSet();
            ds.Tables.Add();
            // The seven columns fix the table's schema before any row is added. The schedule start
            // and end columns are typed DateTime, not text.
            ds.Tables[0].Columns.Add("gcOrdinal", System.Type.GetType("System.String"));
            ds.Tables[0].Columns.Add("gcItemCode", System.Type.GetType("System.String"));
            ds.Tables[0].Columns.Add("gcItemType", System.Type.GetType("System.String"));
            ds.Tables[0].Columns.Add("gcItem", System.Type.GetType("System.String"));
            ds.Tables[0].Columns.Add("gcItemScheduleStart", System.Type.GetType("System.DateTime"));
            ds.Tables[0].Columns.Add("gcItemScheduleEnd", System.Type.GetType("System.DateTime"));
            ds.Tables[0].Columns.Add("gcItemDescription", System.Type.GetType("System.String"));

            // One work order, group project and service request object serves every schedule in
            // every case. Each loop iteration overwrites their keys and reloads them before
            // passing them to SetEquipData.
            Welririx.WorkManagement.IWorkOrder wo = (Welririx.WorkManagement.IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
            Welririx.WorkManagement.IGroupProject gp = (Welririx.WorkManagement.IGroupProject)NewComponent("Welririx.WorkManagement.GroupProject");
            Welririx.CRM.IServiceRequest sr = (Welririx.CRM.IServiceRequest)NewComponent("Welririx.CRM.ServiceRequest");

            // The view date that limits every case below to schedules starting on that calendar
            // day.
            DateTime dtDate = (DateTime)GetStateValue("ViewDate");


            switch (sType)
            {
                case IDS_NODE_FLEETEQUIP:

                    Welririx.ResourcesManager.Scheduling.IFleetEquipmentScheduleCollection collFEQReq;
                    // Each schedule kind has its own CompList ID. It is created and registered
                    // only when absent, so later calls reuse and reload the same collection.
                    collFEQReq = (Welririx.ResourcesManager.Scheduling.IFleetEquipmentScheduleCollection)CompList.GetByID(rm_FeqScheduleBind);

                    // new object	
                    if (collFEQReq == null)
                    {
                        collFEQReq = (Welririx.ResourcesManager.Scheduling.IFleetEquipmentScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.FleetEquipmentScheduleCollection");
                        CompList.Add(collFEQReq, rm_FeqScheduleBind);
                    }

                    collFEQReq.Asset = Convert.ToInt32(sID);
                    // The Load result is not captured, so a failed load is not reflected in the
                    // returned result.
                    collFEQReq.Load();

                    foreach (Welririx.ResourcesManager.Scheduling.IFleetEquipmentSchedule objFleetEquipment in collFEQReq)
                    {
                        // Resetting result for each schedule makes the returned value depend on
                        // the last schedule only. If that schedule is not on the view date,
                        // Success is returned.
                        result = Welririx.Core.Result.Success;

                        DateTime dt = objFleetEquipment.ScheduledStartDateTime;

                        if (dt.ToShortDateString().Equals(dtDate.ToShortDateString()))
                        {
                            // All three lookups run for every matching schedule, whichever keys
                            // are set. Their results are combined with +=.
                            wo.WorkOrderNumber = objFleetEquipment.WorkOrder.WorkOrderNumber;
                            result = wo.LoadByKey();

                            gp.GroupProjectKey = objFleetEquipment.GroupProject.GroupProjectKey;
                            result += gp.LoadByKey();

                            sr.ServiceRequestNumber = objFleetEquipment.ServiceRequestNumber.ServiceRequestNumber;
                            result += sr.LoadByKey();

                            // In this case result is replaced by SetEquipData's result, so the
                            // three load results are dropped. The plant and vehicle cases ignore
                            // SetEquipData's return and keep the combined load result.
                            result = SetEquipData(ds, wo, gp, sr, objFleetEquipment);
                        }
                    }
                    break;

                case IDS_NODE_PLANTEQUIP:

                    Welririx.ResourcesManager.Scheduling.IPlantEquipmentScheduleCollection collPEQReq;
                    collPEQReq = (Welririx.ResourcesManager.Scheduling.IPlantEquipmentScheduleCollection)CompList.GetByID(rm_PeqScheduleBind);

                    // new object	
                    if (collPEQReq == null)
                    {
                        collPEQReq = (Welririx.ResourcesManager.Scheduling.IPlantEquipmentScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.PlantEquipmentScheduleCollection");
                        CompList.Add(collPEQReq, rm_PeqScheduleBind);
                    }

                    collPEQReq.Asset = Convert.ToInt32(sID);
                    collPEQReq.Load();

                    foreach (Welririx.ResourcesManager.Scheduling.IPlantEquipmentSchedule objPlantEquip in collPEQReq)
                    {
                        // Per-schedule reset as in the fleet case. The vehicle loop below has
                        // none.
                        result = Welririx.Core.Result.Success;
                        DateTime dt = objPlantEquip.ScheduledStartDateTime;

                        if (dt.ToShortDateString().Equals(dtDate.ToShortDateString()))
                        {
                            wo.WorkOrderNumber = objPlantEquip.WorkOrder.WorkOrderNumber;
                            result = wo.LoadByKey();

                            gp.GroupProjectKey = objPlantEquip.GroupProject.GroupProjectKey;
                            result += gp.LoadByKey();

                            sr.ServiceRequestNumber = objPlantEquip.ServiceRequestNumber.ServiceRequestNumber;
                            result += sr.LoadByKey();

                            // A row is written even if one of the three loads above failed, since
                            // the combined result is not checked here.
                            SetEquipData(ds, wo, gp, sr, objPlantEquip);
                        }
                    }
                    break;

                case IDS_NODE_VEHICLE:

                    Welririx.ResourcesManager.Scheduling.IVehicleScheduleCollection collVEHReq;
                    collVEHReq = (Welririx.ResourcesManager.Scheduling.IVehicleScheduleCollection)CompList.GetByID(rm_VehScheduleBind);

                    // new object	
                    if (collVEHReq == null)
                    {
                        collVEHReq = (Welririx.ResourcesManager.Scheduling.IVehicleScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.VehicleScheduleCollection");
                        CompList.Add(collVEHReq, rm_VehScheduleBind);
                    }

                    collVEHReq.Asset = Convert.ToInt32(sID);
                    collVEHReq.Load();

                    foreach (Welririx.ResourcesManager.Scheduling.IVehicleSchedule objVehicle in collVEHReq)
                    {
                        // Without a reset at the top of this loop, a non-matching last schedule
                        // leaves result holding the combined loads of the most recent matching
                        // schedule.
                        DateTime dt = objVehicle.ScheduledStartDateTime;

                        if (dt.ToShortDateString().Equals(dtDate.ToShortDateString()))
                        {
                            wo.WorkOrderNumber = objVehicle.WorkOrder.WorkOrderNumber;
                            result = wo.LoadByKey();

                            gp.GroupProjectKey = objVehicle.GroupProject.GroupProjectKey;
                            result += gp.LoadByKey();

                            sr.ServiceRequestNumber = objVehicle.ServiceRequestNumber.ServiceRequestNumber;
                            result += sr.LoadByKey();

                            SetEquipData(ds, wo, gp, sr, objVehicle);
                        }
                    }
                    break;

                // Labor schedules come from the collection cached under rm_EmpScheduleBind, the
                // one LoadEmpAssignedGrid also uses.
                case IDS_NODE_LABOR:

                    Welririx.ResourcesManager.Scheduling.IEmployeeScheduleCollection collEMPReq;
                    collEMPReq = (Welririx.ResourcesManager.Scheduling.IEmployeeScheduleCollection)CompList.GetByID(rm_EmpScheduleBind);

                    // new object	
                    if (collEMPReq == null)
                    {
                        collEMPReq = (Welririx.ResourcesManager.Scheduling.IEmployeeScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.EmployeeScheduleCollection");
                        CompList.Add(collEMPReq, rm_EmpScheduleBind);
                    }

                    collEMPReq.Employee = sID;
                    collEMPReq.Load();

                    foreach (Welririx.ResourcesManager.Scheduling.IEmployeeSchedule objEmp in collEMPReq)
                    {
                        result = Welririx.Core.Result.Success;

                        DateTime dt = objEmp.ScheduledStartDateTime;

                        if (dt.ToShortDateString().Equals(dtDate.ToShortDateString()))
                        {
                            wo.WorkOrderNumber = objEmp.WorkOrder.WorkOrderNumber;
                            result = wo.LoadByKey();

                            gp.GroupProjectKey = objEmp.GroupProject.GroupProjectKey;
                            result += gp.LoadByKey();

                            sr.ServiceRequestNumber = objEmp.ServiceRequestNumber.ServiceRequestNumber;
                            result += sr.LoadByKey();

                            // Unlike the equipment and vehicle cases, a row is added only when all
                            // three linked loads report success.
                            if (result.IsSuccess)
                            {
                                SetEquipData(ds, wo, gp, sr, objEmp);
                            }
                        }
                    }
                    break;

                // A literal node type that repeats the labor case on the same cached employee
                // collection.
                case "Employees":

                    Welririx.ResourcesManager.Scheduling.IEmployeeScheduleCollection collEmpScheduleReq;
                    collEmpScheduleReq = (Welririx.ResourcesManager.Scheduling.IEmployeeScheduleCollection)CompList.GetByID(rm_EmpScheduleBind);

                    // new object	
                    if (collEmpScheduleReq == null)
                    {
                        collEmpScheduleReq = (Welririx.ResourcesManager.Scheduling.IEmployeeScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.EmployeeScheduleCollection");
                        CompList.Add(collEmpScheduleReq, rm_EmpScheduleBind);
                    }

                    collEmpScheduleReq.Employee = sID;
                    collEmpScheduleReq.Load();

                    foreach (Welririx.ResourcesManager.Scheduling.IEmployeeSchedule objEmpSchedule in collEmpScheduleReq)
                    {
                        result = Welririx.Core.Result.Success;

                        if (objEmpSchedule.ScheduledStartDateTime.ToShortDateString().Equals(dtDate.ToShortDateString()))
                        {
                            wo.WorkOrderNumber = objEmpSchedule.WorkOrder.WorkOrderNumber;
                            result = wo.LoadByKey();

                            gp.GroupProjectKey = objEmpSchedule.GroupProject.GroupProjectKey;
                            result += gp.LoadByKey();

                            sr.ServiceRequestNumber = objEmpSchedule.ServiceRequestNumber.ServiceRequestNumber;
                            result += sr.LoadByKey();

                            if (result.IsSuccess)
                            {
                                SetEquipData(ds, wo, gp, sr, objEmpSchedule);
                            }
                        }
                    }
                    break;
            }

            return result;
        }


        /// <summary>
        /// sNodeStart picks which cost summary fills ds. Rows of its first table are then copied
        /// into dsFinal when their usage type equals sNodeType and their charge-from date falls on
        /// the view date. dsFinal's single table has the summary table's schema. An unmatched
        /// sNodeStart leaves ds with no tables, so the ds.Tables[0] access below throws inside the
        /// try and becomes an error result, with dsFinal left without tables.
        /// </summary>
        private Welririx.Core.Result LoadCostsGrids(string sNodeStart, string sNodeId, string sNodeType, out DataSet dsFinal)
        {
            Welririx.Core.Result result = Welririx.Core.Result.Success;
            DataSet ds = new DataSet();
            dsFinal = new DataSet();

            switch (sNodeStart)
            {
                // Work management nodes
                case "Work Orders":
                    // Cached in CompList under "WorkOrder" and reused, with its key reset from
                    // sNodeId on each call.
                    Welririx.WorkManagement.IWorkOrder objWorkOrder = (Welririx.WorkManagement.IWorkOrder)CompList.GetByID("WorkOrder");
                    if (objWorkOrder == null)
                    {
                        objWorkOrder = (Welririx.WorkManagement.IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
                        CompList.Add(objWorkOrder, "WorkOrder");
                    }
                    objWorkOrder.WorkOrderNumber = Convert.ToInt32(sNodeId);
                    // The LoadByKey result is not checked before costs are summarized.
                    objWorkOrder.LoadByKey();

                    if(objWorkOrder != null)
                        objWorkOrder.SummarizeWorkManagementCosts(ref ds, "");
                    break;

                case IDS_NODE_GP:
                    Welririx.WorkManagement.IGroupProject gp = (Welririx.WorkManagement.IGroupProject)CompList.GetByID("GroupProject");
                    if (gp == null)
                    {
                        gp = (Welririx.WorkManagement.IGroupProject)NewComponent("Welririx.WorkManagement.GroupProject");
                        CompList.Add(gp, "GroupProject");
                    }
                    gp.GroupProjectKey = Convert.ToInt32(sNodeId);
                    gp.LoadByKey();

                    if (gp != null)
                        gp.SummarizeCosts(ref ds, "");

                    // The group-project summary gets four extra empty columns that nothing here
                    // fills. This matches the service-request and inspection cases. The work-order
                    // case adds none.
                    ds.Tables[0].Columns.Add("gcSummaryActivity", System.Type.GetType("System.String"));
                    ds.Tables[0].Columns.Add("gcSummaryHistKey", System.Type.GetType("System.Int32"));
                    ds.Tables[0].Columns.Add("gcSummaryTask", System.Type.GetType("System.String"));
                    ds.Tables[0].Columns.Add("gcSummaryTaskKey", System.Type.GetType("System.Int32"));
                    break;

                // Service Requests
                case IDS_NODE_SERVICE:
                    Welririx.CRM.IServiceRequest objServiceRequest = (Welririx.CRM.IServiceRequest)CompList.GetByID("ServiceRequest");
                    if (objServiceRequest == null)
                    {
                        objServiceRequest = (Welririx.CRM.IServiceRequest)NewComponent("Welririx.CRM.ServiceRequest");
                        CompList.Add(objServiceRequest, "ServiceRequest");
                    }
                    objServiceRequest.ServiceRequestNumber = Convert.ToInt32(sNodeId);
                    objServiceRequest.LoadByKey();

                    if (objServiceRequest != null)
                        objServiceRequest.SummarizeServiceRequestCosts(ref ds, "");


                    // The service-request summary uses gcSummarySR* column names. Renaming them to
                    // the common gcSummary* names lets the filter below find gcSummaryUsageType
                    // and gcSummaryChargeFrom. If any of these columns is absent, the indexer
                    // returns null and the rename throws outside the try.
                    ds.Tables[0].Columns["gcSummarySROrdinal"].ColumnName = "gcSummaryOrdinal";
                    ds.Tables[0].Columns["gcSummarySRCostKey"].ColumnName = "gcSummaryCostKey";
                    ds.Tables[0].Columns["gcSummarySRKey"].ColumnName = "gcSummaryKey";
                    ds.Tables[0].Columns["gcSummarySRChargeFrom"].ColumnName = "gcSummaryChargeFrom";
                    ds.Tables[0].Columns["gcSummarySRChargeEnd"].ColumnName = "gcSummaryChargeEnd";
                    ds.Tables[0].Columns["gcSummarySRUsageType"].ColumnName = "gcSummaryUsageType";
                    ds.Tables[0].Columns["gcSummarySRItem"].ColumnName = "gcSummaryItem";
                    ds.Tables[0].Columns["gcSummarySRDescription"].ColumnName = "gcSummaryDescription";
                    ds.Tables[0].Columns["gcSummarySRUsage"].ColumnName = "gcSummaryUsage";
                    ds.Tables[0].Columns["gcSummarySRUnits"].ColumnName = "gcSummaryUnits";
                    ds.Tables[0].Columns["gcSummarySRComments"].ColumnName = "gcSummaryComments";
                    ds.Tables[0].Columns.Add("gcSummaryActivity", System.Type.GetType("System.String"));
                    ds.Tables[0].Columns.Add("gcSummaryHistKey", System.Type.GetType("System.Int32"));
                    ds.Tables[0].Columns.Add("gcSummaryTask", System.Type.GetType("System.String"));
                    ds.Tables[0].Columns.Add("gcSummaryTaskKey", System.Type.GetType("System.Int32"));
                    break;


                // Inspections
                case IDS_NODE_INSPECTION:
                    Welririx.AssetManagement.IAssetInspection objInspection;
                    // The inspection is not cached. A new instance is loaded on each call.
                    objInspection = (Welririx.AssetManagement.IAssetInspection)NewComponent("Welririx.AssetManagement.AssetInspection");
                    objInspection.CommonInspectionKey = Converter.CastToInt(sNodeId);
                    result += objInspection.Load();

                    // On a failed load ds stays without tables. The filtering step then throws
                    // inside its try, adding an error on top of the load failure.
                    if (!result.IsSuccess)
                        break;


                    int iAssetType = objInspection.AssetType.AssetType;
                    int iInspectionNumber = objInspection.InspectionNumber;
                    string sSource = objInspection.Source.ToString();

                    // Maps the source name to a one-letter code; for example "Component" becomes
                    // "P". Any other name is passed on unchanged as its full text.
                    switch (sSource)
                    {
                        case "Service":
                            sSource = "S";
                            break;
                        case "Component":
                            sSource = "P";
                            break;
                        case "Condition":
                            sSource = "C";
                            break;
                        case "Feature":
                            sSource = "F";
                            break;
                    }

                    // The out parameter replaces the empty DataSet created at the top with the
                    // summary returned here.
                    result += SummarizeInspectionCosts(out ds, iAssetType, iInspectionNumber, sSource);
                    ds.Tables[0].Columns.Add("gcSummaryActivity", System.Type.GetType("System.String"));
                    ds.Tables[0].Columns.Add("gcSummaryHistKey", System.Type.GetType("System.Int32"));
                    ds.Tables[0].Columns.Add("gcSummaryTask", System.Type.GetType("System.String"));
                    ds.Tables[0].Columns.Add("gcSummaryTaskKey", System.Type.GetType("System.Int32"));
                    break;
            }


            if (ds != null)
            {
                try
                {
                    string gcSummaryUsageTypeLabel = "gcSummaryUsageType";
                    string gcSummaryChargeFromLabel = "gcSummaryChargeFrom";

                    DateTime dtDate = (DateTime)GetStateValue("ViewDate");

                    DataTable dt = ds.Tables[0];

                    // sNodeType is placed inside single quotes in a DataView filter expression. A
                    // value containing a quote makes the expression invalid, which throws into the
                    // catch.
                    dt.DefaultView.RowFilter = gcSummaryUsageTypeLabel + "='" + sNodeType + "'";

                    // Clone copies the columns without any rows, so ImportRow adds rows to a table
                    // with a matching schema.
                    dsFinal.Tables.Add(dt.Clone());

                    // Enumerating DefaultView visits only rows that pass the usage-type filter set
                    // above.
                    foreach (DataRowView row in dt.DefaultView)
                    {
                        // A DBNull or unparsable charge-from value throws here. The catch turns
                        // it into an error result, and dsFinal keeps only the rows imported
                        // before the failing one.
                        DateTime FromDate = Convert.ToDateTime(row.Row[gcSummaryChargeFromLabel]);

                        // A same-day check on short date strings, as in the assigned grids. The
                        // time of day of the charge is ignored.
                        if (FromDate.ToShortDateString().Equals(dtDate.ToShortDateString()))
                        {
                            dsFinal.Tables[0].ImportRow(row.Row);
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // Code -1 carries the exception text and is added to any results gathered
                    // earlier, such as a failed inspection load.
                    result += new Result(-1, ResultSeverity.Error, ex.Message);
                }
            }

            return result;
        }
    }
}
