/*
 * Fills grids in the applet's information panel. For the time bank, each employee in the bound
 * manager collection gets one row: the day's scheduled shift hours, then leave, labor charged from
 * three labor sources and other-work hours, with the hours left over. The trusted-supervisor view
 * lists the applet user's supervisors, and binds the grid state instead when the grid control is
 * not found. For a part, purchase order lines, work orders and requisitions are loaded into
 * collections held in CompList by id. For equipment, a schedule collection is chosen by node type
 * and up to three assigned-work data sets are bound to their grids.
 */
using System;
using System.Data;
using System.Text;

using Welririx.CRM;
using Welririx.Resources;
using Welririx.ResourcesManager;
using Welririx.ResourcesManager.Scheduling;
using Welririx.UI.Web;
using Welririx.Inventory;
using Welririx.Inventory.MaterialsManagement;
using Welririx.WorkManagement;
using Welririx.Search;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Data.Mapping;
using ComparisonOperator = Welririx.Core.Data.ComparisonOperator;

using Welririx.UI.Web.Controls;
using System.Web.UI;

namespace Welririx.ResourcesManager
{
	public partial class ResourcesManagerBrowserApplet : ResourcesManagerBase
	{
		#region Region: Menu Handlers


		private Result TimeBankSwapView()
		{
			Result result = Result.Success;
			result += SwapView("uccInformation", PagePath + "/Employee/EmployeeTimeBank.ascx");
			
			// ViewDate is read from applet state and cast to DateTime, so the state value must
			// hold one.
			DateTime dtViewDate = (DateTime)GetStateValue("ViewDate");
			// Formatting to a short date and parsing it back drops the time of day, so 14:30 on a
			// date becomes 00:00 on that date. Both steps use the current culture. The queries
			// below treat this midnight as the start of the day window.
			dtViewDate = DateTime.Parse(dtViewDate.ToShortDateString());
			DateTime dtNextDay = dtViewDate.AddDays(1);
			// The day name, such as "Monday", is turned into the integer that the
			// Availability.DayOfWeek criterion is compared with.
			int iViewDate = GetDayOfWeekInteger(dtViewDate.DayOfWeek.ToString());

			
			// Rows are added below as positional object arrays, so the order of these columns must
			// match the order of values in each row.
			DataTable dtTimes = new DataTable();

			dtTimes.Columns.Add("gcEmployeeID", typeof(string));
			dtTimes.Columns.Add("gcHours", typeof(double));
			dtTimes.Columns.Add("gcLeave", typeof(double));
			dtTimes.Columns.Add("gcWork", typeof(double));
			dtTimes.Columns.Add("gcOther", typeof(double));
			dtTimes.Columns.Add("gcSlack", typeof(double));
			dtTimes.Columns.Add("gcEmployeeName", typeof(string));
			
			double dAvailableHoursForDay = 0;
			double dLeaveHours = 0;
			double dAssignedHours = 0;
			double dHours = 0;
			double dSlackTime = 0;
			
			// These three criteria collections are shared by every query in the loop and are
			// cleared before each new query, so no criteria carry over between sources or
			// employees.
			DBOperativeCollection basicCriteria = new DBOperativeCollection();
			DBOperativeCollection before = new DBOperativeCollection();
			DBOperativeCollection after = new DBOperativeCollection();
			string sTable, sKey;
			
			// If no collection is bound under this id, no rows are added and an empty table is
			// still passed to the grid.
			IEmployeeManagerCollection employeeMgrs = (IEmployeeManagerCollection)CompList.GetByID(rm_EMCollectionBind);
			if (employeeMgrs != null)
			{
				foreach (IEmployeeManager employeeMgr in employeeMgrs)
				{
					// A new availability collection is created for each employee, so one
					// employee's shifts are not summed into the next.
					IAvailabilityCollection availabilities = (IAvailabilityCollection)NewComponent("Welririx.Resources.AvailabilityCollection");
					dAvailableHoursForDay = 0;
					// The result is kept across employees. Once any earlier load leaves it
					// unsuccessful, this check skips availability for every employee after that.
					if (availabilities != null && result.IsSuccess)
					{
						basicCriteria.Clear();
						before.Clear();
						after.Clear();

						sTable = "Resources";
						sKey = "Availability.Employee.EmployeeID";
						basicCriteria.Add(new IDOperativeByCommonID(sTable, sKey, ComparisonOperator.Equal, employeeMgr.Employee.EmployeeID));
						sKey = "Availability.DayOfWeek";
						// Matches availability rows for this employee whose day of week is the
						// view date's day.
						basicCriteria.Add(new IDOperativeByCommonID(sTable, sKey, ComparisonOperator.Equal, iViewDate));
			

						// Each date's pair of conditions, a NotUsed entry with a null value and a
						// date comparison, is placed in its own nested collection, which is then
						// added to the main criteria.
						sKey = "Availability.EffectiveDate";
						before.Add(new IDOperativeByCommonID(sTable, sKey, ComparisonOperator.NotUsed, (string)null));
						// The effective-date group compares with less than or equal, so an
						// availability that starts on the view date itself is included.
						before.Add(new IDOperativeByCommonID(sTable, sKey, ComparisonOperator.LessThanOrEqualTo, dtViewDate));

						sKey = "Availability.ExpireDate";
						after.Add(new IDOperativeByCommonID(sTable, sKey, ComparisonOperator.NotUsed, (string)null));
						// The expire-date group uses strictly greater than, so an availability
						// that expires on the view date is not counted.
						after.Add(new IDOperativeByCommonID(sTable, sKey, ComparisonOperator.GreaterThan, dtViewDate));


						basicCriteria.Add(new IDOpNestCollection(before, Concatinator.And, Concatinator.None));
						basicCriteria.Add(new IDOpNestCollection(after, Concatinator.And, Concatinator.None));

						result = availabilities.Load(basicCriteria);

						foreach (IAvailability availability in availabilities)
						{
							DateTime dtEndTime = availability.ShiftEndTime;
							DateTime dtBeginTime = availability.ShiftBeginTime;
							// Only the difference between end and start is used. A shift from
							// 08:00 to 16:30 adds 8.5 hours, and several matching rows are summed.
							TimeSpan timeSpan = dtEndTime - dtBeginTime;

							dAvailableHoursForDay = dAvailableHoursForDay + timeSpan.TotalHours;

						}
					}


					//get leave time for the current employee.
					
					IEmployeeLeave objEmployeeLeave = (IEmployeeLeave)NewComponent("Welririx.Resources.EmployeeLeave");
					// The leave total is reset for each employee. It stays 0 when the leave
					// component cannot be created or an earlier step has failed.
					dLeaveHours = 0;
					if (objEmployeeLeave != null && result.IsSuccess)
					{
						
						
						basicCriteria.Clear();
						sTable = "Resources";
						sKey = "EmployeeLeave.Employee.EmployeeID";
						basicCriteria.Add(new IDOperativeByCommonID(sTable, sKey, ComparisonOperator.Equal, employeeMgr.Employee.EmployeeID));
						sKey = "EmployeeLeave.LeaveDateTime";
						// The leave query covers one day, from midnight of the view date up to but
						// not including midnight of the next day.
						basicCriteria.Add(new IDOperativeByCommonID(sTable, sKey, ComparisonOperator.GreaterThanEqual, dtViewDate));
						basicCriteria.Add(new IDOperativeByCommonID(sTable, sKey, ComparisonOperator.LessThan, dtViewDate.AddDays(1)));
						
						result = objEmployeeLeave.Load(basicCriteria);
						// A single leave record is loaded, so only its LeaveHours are used. When
						// no data is found, the total stays 0.
						if (result.IsSuccess && !result.IsNoDataFound)
						{
							dLeaveHours = objEmployeeLeave.LeaveHours;
						}
					}
					
					
					//get work hours from Labor.
					dAssignedHours = 0;
					// The three labor sources below all add into dAssignedHours, over the same day
					// window.
					ILaborCostCollection objLaborCost = (ILaborCostCollection)NewComponent("Welririx.WorkManagement.LaborCostCollection");
					if (objLaborCost != null && result.IsSuccess)
					{
						basicCriteria.Clear();
						
						sTable = "WorkManagement";
						sKey = "LaborCost.Employee.EmployeeID";
						basicCriteria.Add(new IDOperativeByCommonID(sTable, sKey, ComparisonOperator.Equal, employeeMgr.Employee.EmployeeID));
						sKey = "LaborCost.ChargeDateTime";
						basicCriteria.Add(new IDOperativeByCommonID(sTable, sKey, ComparisonOperator.GreaterThanEqual, dtViewDate));
						basicCriteria.Add(new IDOperativeByCommonID(sTable, sKey, ComparisonOperator.LessThan, dtNextDay));

						// The result is overwritten by each load. A failed load therefore makes
						// the IsSuccess checks skip the remaining guarded sources for this
						// employee and for all later ones.
						result = objLaborCost.Load(basicCriteria);
						foreach (ILaborCost labor in objLaborCost)
						{
							dAssignedHours = dAssignedHours + labor.HoursWorked;
						}
					}



					//Get work hours from GroupProjectLaborCost table.
					IGroupProjectLaborCostCollection objGPLaborCost = (IGroupProjectLaborCostCollection)NewComponent("Welririx.WorkManagement.GroupProjectLaborCostCollection");
					// Group project labor is filtered on ChargeDateTime over the same one-day
					// window as regular labor.
					if (objGPLaborCost != null && result.IsSuccess)
					{
						basicCriteria.Clear();
						sTable = "WorkManagement";
						sKey = "GroupProjectLaborCost.Employee.EmployeeID";
						basicCriteria.Add(new IDOperativeByCommonID(sTable, sKey, ComparisonOperator.Equal, employeeMgr.Employee.EmployeeID));
						sKey = "GroupProjectLaborCost.ChargeDateTime";
						basicCriteria.Add(new IDOperativeByCommonID(sTable, sKey, ComparisonOperator.GreaterThanEqual, dtViewDate));
						basicCriteria.Add(new IDOperativeByCommonID(sTable, sKey, ComparisonOperator.LessThan, dtNextDay));

						result = objGPLaborCost.Load(basicCriteria);
						foreach (IGroupProjectLaborCost labor in objGPLaborCost)
						{
							dAssignedHours = dAssignedHours + labor.HoursWorked;
						}
					}



					ILaborInspectionCostCollection objLaborIn = (ILaborInspectionCostCollection)NewComponent("Welririx.CRM.LaborInspectionCostCollection");
					if (objLaborIn != null && result.IsSuccess)
					{
						basicCriteria.Clear();
						sTable = "CRM";

						sKey = "LaborInspectionCost.Employee.EmployeeID";
						basicCriteria.Add(new IDOperativeByCommonID(sTable, sKey, ComparisonOperator.Equal, employeeMgr.Employee.EmployeeID));
						// Inspection labor is filtered on its start charge time, so only the start
						// needs to fall within the day.
						sKey = "LaborInspectionCost.ChargeDateTimeStart";
						basicCriteria.Add(new IDOperativeByCommonID(sTable, sKey, ComparisonOperator.GreaterThanEqual, dtViewDate));
						basicCriteria.Add(new IDOperativeByCommonID(sTable, sKey, ComparisonOperator.LessThan, dtNextDay));

						result = objLaborIn.Load(basicCriteria);
						foreach (ILaborInspectionCost labor in objLaborIn)
						{
							dAssignedHours = dAssignedHours + labor.HoursWorked;
						}
					}



					//Next is employee other
					IEmployeeOtherCollection updatedEmployOtherCol = (IEmployeeOtherCollection)NewComponent("Welririx.Resources.EmployeeOtherCollection");
					// Unlike the sources above, this query does not depend on result.IsSuccess.
					// Its outcome is combined into result with + instead of replacing it.
					if (updatedEmployOtherCol != null)
					{
						basicCriteria.Clear();

						sTable = "Resources";
						sKey = "EmployeeOther.Employee.EmployeeID";
						basicCriteria.Add(new IDOperativeByCommonID(sTable, sKey, ComparisonOperator.Equal, employeeMgr.Employee.EmployeeID));

						sKey = "EmployeeOther.ChargeDateTime";
						basicCriteria.Add(new IDOperativeByCommonID(sTable, sKey, ComparisonOperator.GreaterThanEqual, dtViewDate));
						basicCriteria.Add(new IDOperativeByCommonID(sTable, sKey, ComparisonOperator.LessThan, dtNextDay));

						// Reset inside the block, so if the collection cannot be created, the
						// value from the previous employee is left in place.
						dSlackTime = 0;
						result = result + updatedEmployOtherCol.Load(basicCriteria);
						foreach (IEmployeeOther updatedEmployOther in updatedEmployOtherCol)
						{
							dSlackTime = dSlackTime + updatedEmployOther.WorkHours;
						}
					}

					// A worked example: 8.5 available minus 2 leave, 4 assigned and 1 other gives
					// 1.5. The value goes negative when more hours are booked than are scheduled.
					dHours = dAvailableHoursForDay - dLeaveHours - dAssignedHours - dSlackTime;



					// By position, the other-work hours go into gcOther and the computed balance
					// into gcSlack.
					dtTimes.Rows.Add(new object[] {  employeeMgr.Employee.EmployeeID,
													 dAvailableHoursForDay, 
													 dLeaveHours, 
													 dAssignedHours,
													 dSlackTime, 
													 dHours, 
													 employeeMgr.Employee.Name});
				}
			}

			// If the grid control is not on the page, the table is not used and result is returned
			// unchanged.
			Grid processGrid = (Grid)FindControl("gdEmployeeTimeBank");
			if (processGrid != null)
				result = result + processGrid.AddData(dtTimes);

			return result;
		}

		private Result EmployeeHoursWorked(DateTime dtViewDate, out double dHours)
		{

			Result result = Result.Success;
			
			dHours = 0;
			
			return result;
		}

		private Result TrustedSupervisorSwapView(string sNodeId)
		{
			Result result = Result.Success;
			// The view is swapped in before the grid is refreshed, so the grid can be found by
			// FindControl.
			result += SwapView("uccInformation", PagePath + "/TrustedSupervisorInfo.ascx");
			result += RefreshTrustedSupervisorGrid();
			return result;
		}

		public Result RefreshTrustedSupervisorGrid(params object[] parameters)
		{
			Result result = Result.Success;
			var TrustedSupervisorMgrs = (ITrustedSupervisorManagerCollection)NewComponent("Welririx.ResourcesManager.TrustedSupervisorManagerCollection");
			if (TrustedSupervisorMgrs != null)
			{
				// The manager is set to the applet user before LoadByID, which loads by this
				// value.
				TrustedSupervisorMgrs.Manager = AppletUser;
				result += TrustedSupervisorMgrs.LoadByID();
			}

			DataTable trustedSupervisors = new DataTable();
			trustedSupervisors.Columns.Add("gcEmployeeID", typeof(string));
			trustedSupervisors.Columns.Add("gcLastName", typeof(string));
			trustedSupervisors.Columns.Add("gcFirstName", typeof(string));
			trustedSupervisors.Columns.Add("gcInquireOnly", typeof(bool));

			// Each loaded row resets this flag, so the starting value only matters when the
			// collection is empty, and then no rows are added.
			bool isInquireOnly = true;
			// A collection that could not be created leaves the table empty.
			if (TrustedSupervisorMgrs != null)
			foreach (ITrustedSupervisorManager mgr in TrustedSupervisorMgrs)
			{
				isInquireOnly = false;
				// The flag is true only when the value upper-cases to "Y", so both "y" and "Y"
				// mark a row as inquire-only.
				if (mgr.IsInquireOnly.ToUpper() == "Y")
				{
					isInquireOnly = true;
				}
				trustedSupervisors.Rows.Add(new object[] { mgr.TrustedSupervisor.EmployeeID,
                                                           mgr.TrustedSupervisor.Contact.Identity.LastName,
                                                           mgr.TrustedSupervisor.Contact.Identity.FirstName,
                                                           isInquireOnly});
			}

			Grid grdTrustedSupervisors = (Grid)FindControl("gdTrustedSupervisors");
			if (grdTrustedSupervisors != null)
				result += grdTrustedSupervisors.AddData(trustedSupervisors);
			else
			{
				// When the grid control is not found, the data goes to the stored grid state whose
				// name contains this id.
				GridState sta = (GridState)GetControlValueContaining("gdTrustedSupervisors");
				if (sta != null)
					result += sta.AddData(trustedSupervisors);
			}

			return result;
		}




		/// <summary>
		/// Issue: GetNavigationServerControl does not work for ressource applet 
		/// Solution: Load manually Purchase order grid
		/// </summary>
		private Result LoadPurchaseOrdersGrid(IPartCatalog oPart, int stockAreaKey)
		{
			Result result = Result.Success;

			// Rows are loaded into the collection registered under m_PURCHASEORDERS. This method
			// does not bind a grid, and it returns Success when that collection is absent.
			IPurchaseOrderLineItemCollection purchaseOrderLineItemCollection = CompList.GetById<IPurchaseOrderLineItemCollection>(m_PURCHASEORDERS);
			
			if (purchaseOrderLineItemCollection != null)
			{
				// Builds a subquery that excludes line items of this part that have a delivery
				// with status 'C'. The part key is written directly into the SQL text.
				StringBuilder sb = new StringBuilder();
				sb.Append(" AND POLINEITEM.POLINEITEMKEY NOT IN (");
				sb.Append("SELECT PODELIVERY.POLINEITEMKEY FROM ");
				sb.Append("INVENTORY_MATERIALSMANAGEMENT.PODELIVERY PODELIVERY,");
				sb.Append("INVENTORY_MATERIALSMANAGEMENT.POLINEITEM LI");
				sb.Append(" WHERE ");
				sb.Append(" PODELIVERY.POLINEITEMKEY = LI.POLINEITEMKEY AND ");
				sb.AppendFormat(" LI.PARTCAT = {0} AND ", oPart.PartKey.ToString());
				sb.AppendFormat(" PODELIVERY.DELIVERYSTATUS = '{0}')", "C");

				DBOperativeCollection additionalRestrictions = new DBOperativeCollection();
				// Keeps only lines with less received than ordered, or with no received quantity
				// recorded.
				additionalRestrictions.Add(new IDOpFreeForm("((POLINEITEM.QTYRECEIVED < POLINEITEM.QTYORDERED) OR POLINEITEM.QTYRECEIVED IS NULL)"));
				//should only select line items that have not been completed (deliveried)
				additionalRestrictions.Add(new IDOpFreeForm(sb.ToString()));
				// Also restricts the lines to this part through the mapped part key criterion.
				additionalRestrictions.Add(new IDOperativeByCommonID("Inventory.MaterialsManagement", "PurchaseOrderLineItem.PartCatalog.PartKey", ComparisonOperator.Equal, oPart.PartKey));

				DBOperativeCollection order = new DBOperativeCollection();
				// Lines are ordered by purchase order reference number, newest first.
				order.Add(new IDOperativeByCommonID("Inventory.MaterialsManagement", "PurchaseOrderLineItem.PurchaseOrder.ReferenceNumber", OrderByDirection.Descending));

				result = purchaseOrderLineItemCollection.Load(null, additionalRestrictions, order, false, true, MappingScope.Brief);
			
			}
			return result;
		}




		/// <summary>
		/// Issue: GetNavigationServerControl does not work for ressource applet 
		/// Solution: Load manually work orders grid
		/// </summary>
		private Result LoadWorkOrdersGrid(IPartCatalog oPart, int stockAreaKey)
		{
			Result result = Result.Success;

			IWorkOrderCollection woIC = CompList.GetById<IWorkOrderCollection>(m_WORKORDERS);
			// A null part or a missing collection skips the load and returns Success.
			if (oPart != null && woIC != null)
			{
				DBOperativeCollection additionalRestrictions = new DBOperativeCollection();
				// Selects work order histories that have at least one cost-part line for this part
				// key. The key is written directly into the SQL text.
				additionalRestrictions.Add(new IDOpFreeForm("HISTORY.HISTKEY IN (SELECT DISTINCT COSTPART.HISTKEY FROM WORKMANAGEMENT.COSTPART COSTPART WHERE COSTPART.PRTKEY = " + oPart.PartKey.ToString() + ")"));

				DBOperativeCollection order = new DBOperativeCollection();
				// Work orders are ordered by history key, ascending.
				order.Add(new IDOpFreeForm("HISTORY.HISTKEY ASC"));
				result = woIC.Load(null, additionalRestrictions, order);
			}

			return result;
		}

		private Result LoadRequisitionsGrid(IPartCatalog oPart, int stockAreaKey)
		{
			Result result = Result.Success;

			// Unlike the other loaders, this collection is looked up by a literal id.
			IPurchaseOrderRequestCollection purchaseOrderRequestCollection = CompList.GetById<IPurchaseOrderRequestCollection>("Requisitions");
			if (purchaseOrderRequestCollection != null && oPart != null)
			{
				DBOperativeCollection additionalItems = new DBOperativeCollection();
				// Selects all request columns plus the part key of the single line item.
				additionalItems.Add(new IDOpFreeForm("POREQUEST.*, LINEITEMSINGLE.PRTKEY"));

				DBOperativeCollection additionalRestrictions = new DBOperativeCollection();
				// Both status conditions must hold, which excludes requisitions with status 'C' or
				// 'M'.
				additionalRestrictions.Add(new IDOperativeByCommonID("Inventory.MaterialsManagement", "PurchaseOrderRequest.RequisitionLine.Requisition.RequisitionStatus", ComparisonOperator.NotEqual, 'C'));
				additionalRestrictions.Add(new IDOperativeByCommonID("Inventory.MaterialsManagement", "PurchaseOrderRequest.RequisitionLine.Requisition.RequisitionStatus", ComparisonOperator.NotEqual, 'M'));
				additionalRestrictions.Add(new IDOperativeByCommonID("Inventory.MaterialsManagement", "PurchaseOrderRequest.RequisitionLine.Part.PartKey", ComparisonOperator.Equal, oPart.PartKey));

				DBOperativeCollection order = new DBOperativeCollection();
				// Requisitions are ordered by line item key, descending.
				order.Add(new IDOperativeByCommonID("Inventory.MaterialsManagement", "PurchaseOrderRequest.RequisitionLine.LineItemSingleKey", OrderByDirection.Descending));

				result = purchaseOrderRequestCollection.Load(additionalItems, additionalRestrictions, order, false, true, MappingScope.Load);
			}

			return result;
		}

		public Result LoadEquipAssignedGrid(string sEquipId, string sEquipType)
		{
			Result result = Result.Success;

			// Unlike the time bank, the view date keeps its time of day here and is passed to each
			// schedule query as read.
			DateTime dtViewDate = (DateTime)GetStateValue("ViewDate");

			DataSet dsWOAssigned = null;
			DataSet dsGPAssigned = null;
			DataSet dsSRAssigned = null;

			// The id must parse as an int. Convert.ToInt32 throws on non-numeric text and returns
			// 0 for null.
			int equipKey = Convert.ToInt32(sEquipId);
			// An equipment type that matches no case leaves all three data sets null, so no grid
			// is filled and Success is returned.
			switch (sEquipType)
			{
				case IDS_NODE_FLEETEQUIP:
					IFleetEquipmentScheduleCollection objFleetEquip = (IFleetEquipmentScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.FleetEquipmentScheduleCollection");
					// The three results are added up, so a failure of any call is returned. The
					// collection is cleared between calls so one query's rows do not carry into
					// the next.
					result = objFleetEquip.GetAssignedWorkOrderFleetEquip(ref dsWOAssigned, equipKey, dtViewDate);
					objFleetEquip.Clear();
					result += objFleetEquip.GetAssignedGroupProjectFleetEquip(ref dsGPAssigned, equipKey, dtViewDate);
					objFleetEquip.Clear();
					result += objFleetEquip.GetAssignedServiceRequestFleetEquip(ref dsSRAssigned, equipKey, dtViewDate);
					break;
				// The plant branch follows the same three-query pattern as the fleet branch,
				// including clearing the collection between calls.
				case IDS_NODE_PLANTEQUIP:
					IPlantEquipmentScheduleCollection objPlantEquip = (IPlantEquipmentScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.PlantEquipmentScheduleCollection");
					result = objPlantEquip.GetAssignedWorkOrderPlantEquip(ref dsWOAssigned, equipKey, dtViewDate);
					objPlantEquip.Clear();
					result += objPlantEquip.GetAssignedGroupProjectPlantEquip(ref dsGPAssigned, equipKey, dtViewDate);
					objPlantEquip.Clear();
					result += objPlantEquip.GetAssignedServiceRequestPlantEquip(ref dsSRAssigned, equipKey, dtViewDate);
					break;
				// The vehicle branch follows the same three-query pattern as the fleet branch,
				// including clearing the collection between calls.
				case IDS_NODE_VEHICLE:
					IVehicleScheduleCollection objVehicle = (IVehicleScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.VehicleScheduleCollection");
					result = objVehicle.GetAssignedWorkOrderVehicle(ref dsWOAssigned, equipKey, dtViewDate);
					objVehicle.Clear();
					result += objVehicle.GetAssignedGroupProjectVehicle(ref dsGPAssigned, equipKey, dtViewDate);
					objVehicle.Clear();
					result += objVehicle.GetAssignedServiceRequestVehicle(ref dsSRAssigned, equipKey, dtViewDate);
					break;
				default:
					break;
			}


			// Only the first table of each data set is bound. The outcome of AddData is not added
			// to the returned result.
			if (dsWOAssigned != null)
			{
				// Grid names here go through GetDecoratedName before FindControl, unlike the time
				// bank and supervisor grids, which use plain ids.
				string sGridNameWO = GetDecoratedName("gd_WOAssigned");
				Grid wo_grid = (Grid)FindControl(sGridNameWO);
				if (wo_grid != null)
				{
					wo_grid.AddData(dsWOAssigned.Tables[0], false);
				}
			}

			if (dsGPAssigned != null)
			{
				string sGridNameGP = GetDecoratedName("gd_GPAssigned");
				Grid gp_grid = (Grid)FindControl(sGridNameGP);
				if (gp_grid != null)
				{
					gp_grid.AddData(dsGPAssigned.Tables[0], false);
				}
			}

			if (dsSRAssigned != null)
			{
				string sGridNameSR = GetDecoratedName("gd_SRAssigned");
				Grid sr_grid = (Grid)FindControl(sGridNameSR);
				if (sr_grid != null)
				{
					sr_grid.AddData(dsSRAssigned.Tables[0], false);
				}
			}

			return result;
		}

		#endregion
	}
}
