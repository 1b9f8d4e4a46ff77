/*
 * Loan and schedule actions for the resources-manager browser applet. UpdateLoanStatus reads the
 * selected tree node, loads the matching manager record for an employee or an asset, and rewrites
 * its current manager. It then removes the node from the tree and refreshes the view.
 * RevokeResource and ReturnResource are fixed-argument wrappers around it. The schedule methods
 * build the schedules grid for a resource on the view date and delete entries picked in that grid.
 * The add-schedule popup calls RefreshSchedule back to redraw the info panel.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Resources;
using Welririx.ResourcesManager.Scheduling;
using Welririx.WorkManagement;

namespace Welririx.ResourcesManager
{
	public partial class ResourcesManagerBrowserApplet: ResourcesManagerBase
	{
		#region Constants


		#endregion

		#region Members


		#endregion

		#region Methods

		/// <summary>
		/// Changes who currently holds a resource and keeps the tree in step. When borrowedRsrc is
		/// true, the record is found by its current manager, so the caller is the borrower.
		/// Otherwise it is found by its owning manager. When returnRsrc is true, newCurrentManager
		/// is ignored and the current manager is reset to the owner. Unknown node types fall
		/// through and return Success untouched.
		/// </summary>
		public Result UpdateLoanStatus(string newCurrentManager, bool returnRsrc, bool borrowedRsrc)
		{
			// The action node id must hold a dot, as in "Employees.42". Without one, IndexOf gives
			// -1, theID becomes the whole string and Substring(0, -1) throws.
			UI.Web.Controls.TreeSelectionState actionNode = ((TreeSelectionState)GetControlValue(IDS_ResoucesManager_Tree));
			// Splits at the first dot only, so "Employees.42" gives type "Employees" and id "42".
			// Any further dots stay in the id.
			string theID = actionNode.ActionNodeId.Substring(actionNode.ActionNodeId.IndexOf(".") + 1);
			string RsrcType = actionNode.ActionNodeId.Substring(0, actionNode.ActionNodeId.IndexOf("."));

			Result result = Result.Success;
			switch (RsrcType)
			{
				// Employees are keyed by the string EmployeeID. The asset cases below convert
				// theID to an int asset key instead.
				case "Employees":
					IEmployeeManager em = ((IEmployeeManager)(NewComponent(rm_EmployeeManagerMoniker)));
					if (em == null) break;
					// The borrower's view matches on CurrentManager, because the borrower is not
					// the owning manager of the record.
					if(borrowedRsrc)
					{
						DBOperativeCollection dboBorrowedRsrcManager = new DBOperativeCollection();
						string ownerID = "ResourcesManager";
						string propertyName = "EmployeeManager.CurrentManager.EmployeeID";
						dboBorrowedRsrcManager.Add(new IDOperativeByCommonID(ownerID, propertyName, ComparisonOperator.EqualTo, m_sCurrentUser));
						propertyName = "EmployeeManager.Employee.EmployeeID";
						dboBorrowedRsrcManager.Add(new IDOperativeByCommonID(ownerID, propertyName, ComparisonOperator.EqualTo, theID));
						result += em.Load(dboBorrowedRsrcManager);
					}
					else
					{
						// The owner's path keys the load by setting the Manager and Employee ids
						// on the component before the parameterless Load.
						em.Manager.EmployeeID = m_sCurrentUser;
						em.Employee.EmployeeID = theID;
						result += em.Load();
					}
					// A failed or empty load stops here, before any field is changed or the tree
					// is touched.
					if(!result.IsSuccess || result.IsNoDataFound) break;
					if(returnRsrc)
					{
						// Returning a resource hands it back to its owning manager, whose id came
						// from the loaded record.
						em.CurrentManager.EmployeeID = em.Manager.EmployeeID;
					}
					else
					{
						em.CurrentManager.EmployeeID = newCurrentManager;
					}
					result += ResourcesManagerBaseMethods.UpdateTransaction(em);
					// Tree and view changes happen only after the update transaction succeeds.
					if(!result.IsSuccess || result.IsNoDataFound) break;
					// The old node is always removed, and the action node id is reset to the
					// category before any re-add. In the owner's view the resource is re-added
					// under its new loan state. In the borrower's view it is gone once handed
					// back.
					result += Page.AddCommand(new CmdTreeDeleteNode(IDS_ResoucesManager_Tree, actionNode.ActionNodeId));
					actionNode.ActionNodeId = "Employees";
					if(!borrowedRsrc)
					{
						result += AddEmployeeNode(em, actionNode.ActionNodeId, m_bInquireOnly, m_sCurrentUser);
					}
					// The employee case swaps the detail area to the no-info control, while the
					// asset cases refresh the category info panel instead. The container is read
					// from state under "uccValue".
					UserControlContainer ucc = (UserControlContainer)GetStateValue("uccValue");
					result += SwapView(ucc.ID, PagePath + "/ResourcesManagerNoInfo.ascx");
					break;

				// Plant equipment follows the employee flow but loads through a filter collection
				// in both branches. It matches on Manager or CurrentManager together with the int
				// AssetKey.
				case IDS_NODE_PLANTEQUIP:
					IPlantEquipmentManager pem = ((IPlantEquipmentManager)(NewComponent("Welririx.ResourcesManager.PlantEquipmentManager")));
					if (pem == null) break;

					if(borrowedRsrc)
					{
						DBOperativeCollection dboBorrowedRsrcManager = new DBOperativeCollection();
						string ownerID = "ResourcesManager";
						string propertyName = "PlantEquipmentManager.CurrentManager.EmployeeID";
						dboBorrowedRsrcManager.Add(new IDOperativeByCommonID(ownerID, propertyName, ComparisonOperator.EqualTo, m_sCurrentUser));
						propertyName = "PlantEquipmentManager.Asset.AssetKey";
						dboBorrowedRsrcManager.Add(new IDOperativeByCommonID(ownerID, propertyName, ComparisonOperator.EqualTo, Converter.CastToInt(theID)));
						// Plain assignment is used here, so the load result replaces the Success
						// set before the switch.
						result = pem.Load(dboBorrowedRsrcManager);
					}
					else
					{
						DBOperativeCollection dboRsrcManager = new DBOperativeCollection();
						string ownerID = "ResourcesManager";
						string propertyName = "PlantEquipmentManager.Manager.EmployeeID";
						dboRsrcManager.Add(new IDOperativeByCommonID(ownerID, propertyName, ComparisonOperator.EqualTo, m_sCurrentUser));
						propertyName = "PlantEquipmentManager.Asset.AssetKey";
						dboRsrcManager.Add(new IDOperativeByCommonID(ownerID, propertyName, ComparisonOperator.EqualTo, Converter.CastToInt(theID)));
						result = pem.Load(dboRsrcManager);
					}

					if(!result.IsSuccess || result.IsNoDataFound) break;
					if(returnRsrc)
					{
						pem.CurrentManager.EmployeeID = pem.Manager.EmployeeID;
					}
					else
					{
						pem.CurrentManager.EmployeeID = newCurrentManager;
					}
					result = ResourcesManagerBaseMethods.UpdateTransaction(pem);
					if(!result.IsSuccess || result.IsNoDataFound) break;
					result += Page.AddCommand(new CmdTreeDeleteNode(IDS_ResoucesManager_Tree, actionNode.ActionNodeId));
					actionNode.ActionNodeId = IDS_NODE_PLANTEQUIP;
					if(!borrowedRsrc)
					{
						result += LoadPlantEquipNode(null, pem, actionNode.ActionNodeId, m_bInquireOnly, m_sCurrentUser);
					}
					result += UpdateInfoPanel(actionNode.ActionNodeId, m_sCurrentUser);
					break;

				// Fleet equipment repeats the plant equipment flow with its own component and
				// property paths.
				case IDS_NODE_FLEETEQUIP:
					IFleetEquipmentManager fem = ((IFleetEquipmentManager)(NewComponent("Welririx.ResourcesManager.FleetEquipmentManager")));
					if (fem == null) break;

					if(borrowedRsrc)
					{
						DBOperativeCollection dboBorrowedRsrcManager = new DBOperativeCollection();
						string ownerID = "ResourcesManager";
						string propertyName = "FleetEquipmentManager.CurrentManager.EmployeeID";
						dboBorrowedRsrcManager.Add(new IDOperativeByCommonID(ownerID, propertyName, ComparisonOperator.EqualTo, m_sCurrentUser));
						propertyName = "FleetEquipmentManager.Asset.AssetKey";
						dboBorrowedRsrcManager.Add(new IDOperativeByCommonID(ownerID, propertyName, ComparisonOperator.EqualTo, Converter.CastToInt(theID)));
						result = fem.Load(dboBorrowedRsrcManager);
					}
					else
					{
						DBOperativeCollection dboRsrcManager = new DBOperativeCollection();
						string ownerID = "ResourcesManager";
						string propertyName = "FleetEquipmentManager.Manager.EmployeeID";
						dboRsrcManager.Add(new IDOperativeByCommonID(ownerID, propertyName, ComparisonOperator.EqualTo, m_sCurrentUser));
						propertyName = "FleetEquipmentManager.Asset.AssetKey";
						dboRsrcManager.Add(new IDOperativeByCommonID(ownerID, propertyName, ComparisonOperator.EqualTo, Converter.CastToInt(theID)));
						result = fem.Load(dboRsrcManager);
					}

					if(!result.IsSuccess || result.IsNoDataFound) break;
					if(returnRsrc)
					{
						fem.CurrentManager.EmployeeID = fem.Manager.EmployeeID;
					}
					else
					{
						fem.CurrentManager.EmployeeID = newCurrentManager;
					}
					result = ResourcesManagerBaseMethods.UpdateTransaction(fem);
					if(!result.IsSuccess || result.IsNoDataFound) break;
					result += Page.AddCommand(new CmdTreeDeleteNode(IDS_ResoucesManager_Tree, actionNode.ActionNodeId));
					actionNode.ActionNodeId = IDS_NODE_FLEETEQUIP;
					if(!borrowedRsrc)
					{
						result += LoadFleetEquipmentNode(null, fem, actionNode.ActionNodeId, m_bInquireOnly, m_sCurrentUser);
					}
					result += UpdateInfoPanel(actionNode.ActionNodeId, m_sCurrentUser);
					break;

				// Vehicles follow the same steps, written as nested success checks rather than
				// early breaks.
				case IDS_NODE_VEHICLE:
					IVehicleManager vm = ((IVehicleManager)(NewComponent("Welririx.ResourcesManager.VehicleManager")));
					if (vm == null) break;

					if(borrowedRsrc)
					{
						DBOperativeCollection dboBorrowedRsrcManager = new DBOperativeCollection();
						string ownerID = "ResourcesManager";
						string propertyName = "VehicleManager.CurrentManager.EmployeeID";
						dboBorrowedRsrcManager.Add(new IDOperativeByCommonID(ownerID, propertyName, ComparisonOperator.EqualTo, m_sCurrentUser));
						propertyName = "VehicleManager.Asset.AssetKey";
						dboBorrowedRsrcManager.Add(new IDOperativeByCommonID(ownerID, propertyName, ComparisonOperator.EqualTo, Converter.CastToInt(theID)));
						result = vm.Load(dboBorrowedRsrcManager);
					}
					else
					{
						DBOperativeCollection dboRsrcManager = new DBOperativeCollection();
						string ownerID = "ResourcesManager";
						string propertyName = "VehicleManager.Manager.EmployeeID";
						dboRsrcManager.Add(new IDOperativeByCommonID(ownerID, propertyName, ComparisonOperator.EqualTo, m_sCurrentUser));
						propertyName = "VehicleManager.Asset.AssetKey";
						dboRsrcManager.Add(new IDOperativeByCommonID(ownerID, propertyName, ComparisonOperator.EqualTo, Converter.CastToInt(theID)));
						result = vm.Load(dboRsrcManager);
					}

					if(result.IsSuccess && !result.IsNoDataFound)
					{
						if(returnRsrc)
						{
							vm.CurrentManager.EmployeeID = vm.Manager.EmployeeID;
						}
						else
						{
							vm.CurrentManager.EmployeeID = newCurrentManager;
						}
						result = ResourcesManagerBaseMethods.UpdateTransaction(vm);
						if(result.IsSuccess && !result.IsNoDataFound)
						{
							result += Page.AddCommand(new CmdTreeDeleteNode(IDS_ResoucesManager_Tree, actionNode.ActionNodeId));
							actionNode.ActionNodeId = IDS_NODE_VEHICLE;
							if(!borrowedRsrc)
							{
								result += LoadVehicleNode(null, vm, actionNode.ActionNodeId, m_bInquireOnly, m_sCurrentUser);
							}
							result += UpdateInfoPanel(actionNode.ActionNodeId, m_sCurrentUser);
						}
					}

					break;
				default:
					break;

			}	//-- end switch

			return result;
		}

		/// <summary>
		/// The owner takes a lent resource back. The record is found by owning manager, its current
		/// manager is reset to the owner, and the node is rebuilt in the owner's tree.
		/// </summary>
		public Result RevokeResource()
		{
			Result result = Result.Success;
			result += UpdateLoanStatus("", true, false);
			return result;

		}

		/// <summary>
		/// The borrower hands a resource back. The record is found by current manager, its current
		/// manager is reset to the owner, and the node is dropped from the borrower's tree.
		/// </summary>
		public Result ReturnResource()
		{
			Result result = Result.Success;
			result += UpdateLoanStatus("", true, true);
			return result;
		}

		/// <summary>
		/// Adds a column, with a localized header, bound to the current manager's name. A grid name
		/// that finds no control leaves the page unchanged and still returns Success.
		/// </summary>
		public Result AddGridColumnLoanStatus(string gridName)
		{
			Result result = Result.Success;

			Grid aGrid = (Grid)FindControl(gridName);
			if(aGrid != null)
			{
				string colName = LoadLocalString("CurrentManager", typeof(ResourcesManagerBrowserApplet));
				GridColumn aColumn = new GridColumn("gcLoanStatus", colName, "CurrentManager.Name");
				aGrid.Columns.Add(aColumn);
			}
			return result;
		}

		#region Scheduling

		/// <summary>
		/// Maps an English day name to 0 for Sunday through 6 for Saturday. The match is exact and
		/// case-sensitive, so "monday", an empty string or any other text gives -1.
		/// </summary>
		public static int GetDayOfWeekInteger(string sDayOfWeek)
		{
			int retDay = -1;

			switch(sDayOfWeek)
			{
				case "Sunday":
					retDay = 0;
					break;
				case "Monday":
					retDay = 1;
					break;
				case "Tuesday":
					retDay = 2;
					break;
				case "Wednesday":
					retDay = 3;
					break;
				case "Thursday":
					retDay = 4;
					break;
				case "Friday":
					retDay = 5;
					break;
				case "Saturday":
					retDay = 6;
					break;
				default:
					break;
			}

			return retDay;
		}

		/// <summary>
		/// Fills the "gdSchedules" grid with the resource's schedules that start on the date stored
		/// in state as "ViewDate". The resource type picks which schedule collection loads every
		/// schedule for the id. Matching entries are copied into a second collection, and that
		/// collection is flattened into a DataTable. The grid title comes from the resource type.
		/// </summary>
		public Result LoadSchedulesGrid(string sResourceType, string sResourceID)
		{
			Result res = Result.Success;

			// The state value must be a boxed DateTime. The cast throws if it is null or of
			// another type.
			DateTime viewDateTime = (DateTime)GetStateValue("ViewDate");

			// The column names match the grid's column ids, and the row values are added below in
			// this same order.
			DataTable dtSchedules = new DataTable();
			dtSchedules.Columns.Add("gcScheduleKey", Type.GetType("System.Int32"));
			dtSchedules.Columns.Add("gcStartDate", Type.GetType("System.DateTime"));
			dtSchedules.Columns.Add("gcEndDate", Type.GetType("System.DateTime"));
			dtSchedules.Columns.Add("gcType", Type.GetType("System.String"));
			dtSchedules.Columns.Add("gcID", Type.GetType("System.String"));
			dtSchedules.Columns.Add("gcDescription", Type.GetType("System.String"));

			// comps stays null for an unknown resource type or when a collection cannot be
			// created. The grid then receives an empty table.
			IComponentCollection comps = null;

			switch(sResourceType)
			{
				case "Employee":
					IEmployeeScheduleCollection empScheds = (IEmployeeScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.EmployeeScheduleCollection");
					if(empScheds != null)
					{
						// A second, empty collection of the same type holds only the entries that
						// pass the date filter.
						comps = (IComponentCollection)NewComponent("Welririx.ResourcesManager.Scheduling.EmployeeScheduleCollection");
						empScheds.Employee = sResourceID;
						res += empScheds.Load();
						if(res.IsSuccess && !res.IsNoDataFound)
						{
							foreach(IEmployeeSchedule aSchd in empScheds)
							{
								DateTime thisDate = aSchd.ScheduledStartDateTime;
								// Only the calendar date is compared, as short date strings in the
								// current culture. For a view date of 5 March, a start at 23:30 on
								// 5 March matches and a start at 00:10 on 6 March does not.
								if(thisDate.ToShortDateString() == viewDateTime.ToShortDateString())
								{
									comps.Add(aSchd);
								}
							}
						}
					}
					break;
				case "Fleet Equipment":
					IFleetEquipmentScheduleCollection fleetEqpScheds = (IFleetEquipmentScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.FleetEquipmentScheduleCollection");
					if(fleetEqpScheds != null)
					{
						comps = (IComponentCollection)NewComponent("Welririx.ResourcesManager.Scheduling.FleetEquipmentScheduleCollection");
						// Equipment and vehicle ids are converted to int asset keys, while
						// employees are set by string id.
						fleetEqpScheds.Asset = Converter.CastToInt(sResourceID);
						res += fleetEqpScheds.Load();
						if(res.IsSuccess && !res.IsNoDataFound)
						{
							foreach(IFleetEquipmentSchedule aSchd in fleetEqpScheds)
							{
								DateTime thisDate = aSchd.ScheduledStartDateTime;
								if(thisDate.ToShortDateString() == viewDateTime.ToShortDateString())
								{
									comps.Add(aSchd);
								}
							}
						}
					}
					break;
				case "Plant Equipment":
					IPlantEquipmentScheduleCollection plantEqpScheds = (IPlantEquipmentScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.PlantEquipmentScheduleCollection");
					if(plantEqpScheds != null)
					{
						comps = (IComponentCollection)NewComponent("Welririx.ResourcesManager.Scheduling.PlantEquipmentScheduleCollection");
						plantEqpScheds.Asset = Converter.CastToInt(sResourceID);
						res += plantEqpScheds.Load();
						if(res.IsSuccess && !res.IsNoDataFound)
						{
							foreach(IPlantEquipmentSchedule aSchd in plantEqpScheds)
							{
								DateTime thisDate = aSchd.ScheduledStartDateTime;
								if(thisDate.ToShortDateString() == viewDateTime.ToShortDateString())
								{
									comps.Add(aSchd);
								}
							}
						}
					}
					break;
				case "Vehicle":
					IVehicleScheduleCollection vehScheds = (IVehicleScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.VehicleScheduleCollection");
					if(vehScheds != null)
					{
						comps = (IComponentCollection)NewComponent("Welririx.ResourcesManager.Scheduling.VehicleScheduleCollection");
						vehScheds.Asset = Converter.CastToInt(sResourceID);
						res += vehScheds.Load();
						if(res.IsSuccess && !res.IsNoDataFound)
						{
							foreach(IVehicleSchedule aSchd in vehScheds)
							{
								if(aSchd.ScheduledStartDateTime.ToShortDateString() == viewDateTime.ToShortDateString())
								{
									comps.Add(aSchd);
								}
							}
						}
					}
					break;
				default:
					break;
			}

			if(comps != null)
			{
				// Each entry is read generically through named properties, so the one loop serves
				// all four schedule types.
				foreach(IComponent aSchd in comps)
				{
					string schdKey = aSchd.GetProperty("ScheduleKey").ToString();
					string startDateTime = aSchd.GetProperty("ScheduledStartDateTime").ToString();
					string endDateTime = aSchd.GetProperty("ScheduledCompletionDateTime").ToString();
					string type = aSchd.GetProperty("Source").ToString();
					string id;
					string desc = aSchd.GetProperty("WorkDescription").ToString();
					// The dates are turned into strings by ToString and parsed back with
					// DateTime.Parse, both in the current culture.
					DateTime sDate = DateTime.Parse(startDateTime);
					DateTime eDate = DateTime.Parse(endDateTime);
					
					// Source picks the column shown as the schedule's ID. Sources not listed here
					// get an empty id.
					switch(type)
					{
						case "WorkOrder":
							id = aSchd.GetProperty("WorkOrder.WorkOrderNumber").ToString();
							break;
						case "ServiceRequest":
							id = aSchd.GetProperty("ServiceRequestNumber.ServiceRequestNumber").ToString();
							break;
						case "GroupProject":
							id = aSchd.GetProperty("GroupProject.GroupProjectKey").ToString();
							break;
						case "EmployeeLeave":
							string hours = aSchd.GetProperty("EmployeeLeave.LeaveHours").ToString();
							// For leave, the end time is derived from the leave hours rather than
							// the stored completion time. For example, a start of 08:00 with
							// LeaveHours "4" ends at 12:00.
							eDate = sDate.AddHours(Converter.CastToDouble(hours));
							id = "Leave";
							break;
						case "EmployeeOther":
							id = "Other";
							break;
						default:
							id = "";
							break;
					}

					// The Source value is localized only after the switch, so the cases above
					// always compare against the unlocalized value.
					res += LoadLocalString(ref type, type);
					dtSchedules.Rows.Add(new object[]{Converter.CastToInt(schdKey), sDate, eDate, type, id, desc});
				}
			}

			// Builds the title lookup key by dropping spaces. For example, "Fleet Equipment"
			// becomes "Fleet EquipmentSchedule" and then "FleetEquipmentSchedule" before
			// localization.
			sResourceType += "Schedule";
			sResourceType = sResourceType.Replace(" ", "");
			res += LoadLocalString(ref sResourceType, sResourceType);
			Grid gdSchedules = (Grid)FindControl("gdSchedules");

			if(gdSchedules != null)
			{
				gdSchedules.Title = sResourceType;
				res += gdSchedules.AddData(dtSchedules);
			}

			return res;
		}

		/// <summary>
		/// Opens the schedule popup for the resource held in the applet fields. It passes the type,
		/// id and current user, with RefreshSchedule as the callback. Nothing happens unless the
		/// schedules grid has a state value.
		/// </summary>
		public Result RuleAddSchedule()
		{
			Result res = Result.Success;

			GridState actionState = (GridState)GetControlValueContaining("gdSchedules");
			if(actionState != null)
			{
				res += CallChildApplet("Welririx.ResourcesManager.SchedulePopApplet", new EventDelegate(RefreshSchedule), new object[]{m_ResourceType, m_ResourceID, m_sCurrentUser});
			}

			return res;
		}

		/// <summary>
		/// Callback from the schedule popup. parameters[0] must be the resource type and
		/// parameters[1] the resource id. With fewer than two, or with an unknown type, nothing is
		/// refreshed.
		/// </summary>
		public Result RefreshSchedule(params object[] parameters)
		{
			Result res = Result.Success;

			if(parameters != null && parameters.Length > 1)
			{
				string resourceType = parameters[0].ToString();
				string resourceID = parameters[1].ToString();

				string nodePath = "";
				switch(resourceType)
				{
					case("Employee"):
						// Rebuilds the tree path of the assigned resource, as in
						// "Employees.Assigned.42", so the info panel reloads for it.
						nodePath = "Employees.Assigned." + resourceID;
						break;
					case("Fleet Equipment"):
						nodePath = "Fleet Equipment.Assigned." + resourceID;
						break;
					case("Plant Equipment"):
						nodePath = "Plant Equipment.Assigned." + resourceID;
						break;
					case("Vehicle"):
						nodePath = "Vehicle.Assigned." + resourceID;
						break;
					default:
						break;
				}

				if(nodePath.Length > 0)
				{
					res += UpdateInfoPanel(nodePath, m_sCurrentUser);
				}
			}

			return res;
		}

		/// <summary>
		/// Deletes a schedule removed in the schedules grid. The schedule type comes from the
		/// applet's current resource type, not from the grid row.
		/// </summary>
		public Result RuleDeleteSchedule()
		{
			Result res = Result.Success;

			GridState actionState = (GridState)GetControlValueContaining("gdSchedules");

			if(actionState != null && actionState.DeletedKeys.Count > 0)
			{
				string schdType = m_ResourceType;
				// Only the first deleted key is acted on, and any other keys in DeletedKeys are
				// not processed.
				int schdKey = Converter.CastToInt(actionState.DeletedKeys[0]);

				switch(schdType)
				{
					case("Employee"):
						IEmployeeSchedule empSched = (IEmployeeSchedule)NewComponent("Welririx.ResourcesManager.Scheduling.EmployeeSchedule");
						if(empSched == null)
							break;
						empSched.ScheduleKey = schdKey;
						// The schedule is loaded by key before deletion, so a missing key or
						// failed load skips the delete transaction.
						res += empSched.Load();
						if(!res.IsSuccess || res.IsNoDataFound)
							break;
						res += ResourcesManagerBaseMethods.DeleteTransaction(empSched);

						break;
					case("Plant Equipment"):
						IPlantEquipmentSchedule plantEqpSched = (IPlantEquipmentSchedule)NewComponent("Welririx.ResourcesManager.Scheduling.PlantEquipmentSchedule");
						if(plantEqpSched == null)
							break;
						plantEqpSched.ScheduleKey = schdKey;
						res += plantEqpSched.Load();
						if(!res.IsSuccess || res.IsNoDataFound)
							break;
						res += ResourcesManagerBaseMethods.DeleteTransaction(plantEqpSched);

						break;
					case("Fleet Equipment"):
						IFleetEquipmentSchedule fEqpSched = (IFleetEquipmentSchedule)NewComponent("Welririx.ResourcesManager.Scheduling.FleetEquipmentSchedule");
						if(fEqpSched == null)
							break;
						fEqpSched.ScheduleKey = schdKey;
						res += fEqpSched.Load();
						if(!res.IsSuccess || res.IsNoDataFound)
							break;
						res += ResourcesManagerBaseMethods.DeleteTransaction(fEqpSched);

						break;
					case("Vehicle"):
						IVehicleSchedule vScheduleDel = (IVehicleSchedule)NewComponent("Welririx.ResourcesManager.Scheduling.VehicleSchedule");
						if(vScheduleDel == null)
							break;
						vScheduleDel.ScheduleKey = schdKey;
						res += vScheduleDel.Load();
						if(res.IsSuccess && !res.IsNoDataFound)
						{
							res += ResourcesManagerBaseMethods.DeleteTransaction(vScheduleDel);
						}

						break;
					default:
						break;
				}
			}

			return res;
		}

		#endregion

		/// <summary>
		/// Deletes the labor cost row removed from the group project employee time breakdown grid.
		/// The flow is the same: key from the first deleted entry, load, then delete.
		/// </summary>
		public Result RuleDeleteGPEmpTB()
		{
			Result res = Result.Success;

			GridState actionState = (GridState)GetControlValueContaining("gd_GPEmployeeTimeBreakdown");

			if(actionState != null && actionState.DeletedKeys.Count > 0)
			{
				int gplcKey = Converter.CastToInt(actionState.DeletedKeys[0]);

				// Keys of 1 or less, including 0, are skipped and nothing is deleted.
				if(gplcKey > 1)
				{
					IGroupProjectLaborCost gpLabCost = (IGroupProjectLaborCost)NewComponent("Welririx.WorkManagement.GroupProjectLaborCost");
					if(gpLabCost != null)
					{
						gpLabCost.CostKey = gplcKey;
						res += gpLabCost.Load();
						if(res.IsSuccess && !res.IsNoDataFound)
						{
							res += ResourcesManagerBaseMethods.DeleteTransaction(gpLabCost);
						}
					}
				}
			}

			return res;
		}

		#endregion
	}
}
