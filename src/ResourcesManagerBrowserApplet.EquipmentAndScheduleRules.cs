/*
 * Rule handlers for the resources-manager browser applet: they delete equipment, employees and
 * schedule rows that the user removed from a grid, open the schedule popup for a selected
 * equipment or employee node, and swap the information panel for service, group project, assigned
 * and cost tree nodes. Input comes from control values, either a grid's DeletedKeys or the tree's
 * ActionNodeId split on '.', where the segment positions select the resource kind, action and key.
 * Deletes load the record first, using a DBOperativeCollection filter or a schedule key, then
 * delete inside a transaction and afterwards update the tree or show a message. The three
 * equipment schedule deletes and the employee schedule delete all share GetScheduleGridState to
 * find the key. m_sCurrentUser scopes the loads, and m_bInquireOnly turns grids read-only.
 */
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Business;
using Welririx.AssetManagement;
using Welririx.CRM;
using Welririx.ResourcesManager.Scheduling;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.WorkManagement;
using System;
using System.Data;

namespace Welririx.ResourcesManager
{
	/// <summary>
	/// Summary description for ResourcesManager.
	/// </summary>
	public partial class ResourcesManagerBrowserApplet : ResourcesManagerBase
	{
		/// <summary>
		/// Deletes the equipment row the user removed from the resource equipment grid, provided
		/// the current user manages it. Only the first deleted key is handled. The grid's Bind
		/// value selects fleet equipment, plant equipment or vehicle, and any other value does
		/// nothing and returns Success.
		/// </summary>
		public Welririx.Core.Result RuleDeleteEquip()
		{
			Welririx.Core.Result oResult = Welririx.Core.Result.Success;
			// The control is looked up by a partial name, so any decorated name containing
			// "gResourceEquipment" matches.
			Welririx.UI.Web.Controls.GridState oEquipOut = (Welririx.UI.Web.Controls.GridState)GetControlValueContaining("gResourceEquipment");
			string EquipId = "";
			// With no deleted keys EquipId stays empty, and the length check below skips all work.
			if (oEquipOut.DeletedKeys.Count > 0)
			{
				EquipId = oEquipOut.DeletedKeys[0].ToString();
			}
			// 1) Get the Equipment bind AssetID

			DBOperativeCollection dbOperativeCol = new DBOperativeCollection();
			string collectionMoniker = "ResourcesManager";
			string sOperativeKey;

			if (EquipId.Length > 0)
			{
				// Each case follows the same steps: build a three-term filter, load, then either
				// delete and remove the tree node or report that the resource is loaded out.
				switch (oEquipOut.Bind)
				{
					case IDS_NODE_FLEETEQUIP:
						IFleetEquipmentManager oFleetEquipmentManager = (IFleetEquipmentManager)NewComponent("Welririx.ResourcesManager.FleetEquipmentManager");
						if (oFleetEquipmentManager != null)
						{
							sOperativeKey = "FleetEquipmentManager.Asset.ID";
							// The filter needs the asset ID to match the deleted key and both
							// Manager and CurrentManager to equal the current user, so an item
							// whose current manager is someone else loads nothing.
							dbOperativeCol.Add(new IDOperativeByCommonID(collectionMoniker, sOperativeKey, ComparisonOperator.Equal, EquipId));

							sOperativeKey = "FleetEquipmentManager.Manager.EmployeeID";
							dbOperativeCol.Add(new IDOperativeByCommonID(collectionMoniker, sOperativeKey, ComparisonOperator.Equal, m_sCurrentUser));

							sOperativeKey = "FleetEquipmentManager.CurrentManager.EmployeeID";
							dbOperativeCol.Add(new IDOperativeByCommonID(collectionMoniker, sOperativeKey, ComparisonOperator.Equal, m_sCurrentUser));

							// Results are combined with +=, so the check below tests the combined
							// result of every step so far, not only the load.
							oResult += oFleetEquipmentManager.Load(dbOperativeCol);
							// A successful load that finds no row, for example equipment currently
							// managed by another user, falls into the else branch rather than the
							// delete.
							if (oResult.IsSuccess && !oResult.IsNoDataFound)
							{
								oResult += ResourcesManagerBaseMethods.DeleteTransaction(oFleetEquipmentManager);
								// The tree node ID is built as the display prefix plus the asset
								// key, for example "Fleet Equipment." followed by key 42 gives
								// "Fleet Equipment.42", and that ID must match the one used when
								// the node was added.
								oResult += Page.AddCommand(new CmdTreeDeleteNode(IDS_ResoucesManager_Tree, "Fleet Equipment." + oFleetEquipmentManager.Asset.AssetKey.ToString()));
							}
							else
							{
								// The resource key doubles as the fallback text passed to
								// LoadLocalString.
								string sLoanedOutMsg = "ResourceLoanedOut";
								oResult += LoadLocalString(ref sLoanedOutMsg, sLoanedOutMsg);
								oResult += OpenMessageBox(sLoanedOutMsg);
								// The info panel for this equipment kind is refreshed for the
								// current user, so it shows the data as it stands after the failed
								// delete.
								oResult += UpdateInfoPanel(IDS_NODE_FLEETEQUIP, m_sCurrentUser);
							}
						}
						break;
					case IDS_NODE_PLANTEQUIP:
						IPlantEquipmentManager plantEquipmentManager = (IPlantEquipmentManager)NewComponent("Welririx.ResourcesManager.PlantEquipmentManager");
						if (plantEquipmentManager != null)
						{
							sOperativeKey = "PlantEquipmentManager.Asset.ID";
							dbOperativeCol.Add(new IDOperativeByCommonID(collectionMoniker, sOperativeKey, ComparisonOperator.Equal, EquipId));

							sOperativeKey = "PlantEquipmentManager.Manager.EmployeeID";
							dbOperativeCol.Add(new IDOperativeByCommonID(collectionMoniker, sOperativeKey, ComparisonOperator.Equal, m_sCurrentUser));

							sOperativeKey = "PlantEquipmentManager.CurrentManager.EmployeeID";
							dbOperativeCol.Add(new IDOperativeByCommonID(collectionMoniker, sOperativeKey, ComparisonOperator.Equal, m_sCurrentUser));

							oResult += plantEquipmentManager.Load(dbOperativeCol);
							if (oResult.IsSuccess && !oResult.IsNoDataFound)
							{
								oResult += ResourcesManagerBaseMethods.DeleteTransaction(plantEquipmentManager);
								oResult += Page.AddCommand(new CmdTreeDeleteNode(IDS_ResoucesManager_Tree, "Plant Equipment." + plantEquipmentManager.Asset.AssetKey.ToString()));
							}
							else
							{
								string sLoanedOutMsg = "ResourceLoanedOut";
								oResult += LoadLocalString(ref sLoanedOutMsg, sLoanedOutMsg);
								oResult += OpenMessageBox(sLoanedOutMsg);
								oResult += UpdateInfoPanel(IDS_NODE_PLANTEQUIP, m_sCurrentUser);
							}

						}
						break;
					case IDS_NODE_VEHICLE:
						IVehicleManager vehicleManager = (IVehicleManager)NewComponent("Welririx.ResourcesManager.VehicleManager");
						if (vehicleManager != null)
						{
							sOperativeKey = "VehicleManager.Asset.ID";
							dbOperativeCol.Add(new IDOperativeByCommonID(collectionMoniker, sOperativeKey, ComparisonOperator.Equal, EquipId));

							sOperativeKey = "VehicleManager.Manager.EmployeeID";
							dbOperativeCol.Add(new IDOperativeByCommonID(collectionMoniker, sOperativeKey, ComparisonOperator.Equal, m_sCurrentUser));

							sOperativeKey = "VehicleManager.CurrentManager.EmployeeID";
							dbOperativeCol.Add(new IDOperativeByCommonID(collectionMoniker, sOperativeKey, ComparisonOperator.Equal, m_sCurrentUser));

							oResult += vehicleManager.Load(dbOperativeCol);
							if (oResult.IsSuccess && !oResult.IsNoDataFound)
							{
								oResult += ResourcesManagerBaseMethods.DeleteTransaction(vehicleManager);
								oResult += Page.AddCommand(new CmdTreeDeleteNode(IDS_ResoucesManager_Tree, "Vehicle." + vehicleManager.Asset.AssetKey.ToString()));
							}
							else
							{
								string sLoanedOutMsg = "ResourceLoanedOut";
								oResult += LoadLocalString(ref sLoanedOutMsg, sLoanedOutMsg);
								oResult += OpenMessageBox(sLoanedOutMsg);
								oResult += UpdateInfoPanel(IDS_NODE_VEHICLE, m_sCurrentUser);
							}
						}
						break;
				}
			}

			return oResult;
		}

		/// <summary>
		/// Sends a schedule delete to the handler for the equipment kind named by the first segment
		/// of the tree's action node ID. For example, an action node ID whose first segment equals
		/// IDS_NODE_PLANTEQUIP goes to RuleDelPlantEquipSchedule, and an unknown kind returns
		/// Success.
		/// </summary>
		public Welririx.Core.Result RuleDelEquipSchedule()
		{
			Welririx.Core.Result oResult = Welririx.Core.Result.Success;
			TreeSelectionState oState = (TreeSelectionState)GetControlValue(IDS_ResoucesManager_Tree);
			string sFrameNodeId = oState.ActionNodeId;
			// The node ID must contain at least one '.', because the second segment is read before
			// the switch.
			string[] arrayNode = sFrameNodeId.Split('.');
			string gridName = arrayNode[1];
			string sEquipType = arrayNode[0];

			switch (sEquipType)
			{
				case IDS_NODE_FLEETEQUIP:
					oResult = RuleDelFleetEquipSchedule();
					break;
				case IDS_NODE_PLANTEQUIP:
					oResult = RuleDelPlantEquipSchedule();
					break;
				case IDS_NODE_VEHICLE:
					oResult = RuleDelVehicleSchedule();
					break;
			}
			return oResult;
		}
		/// <summary>
		/// Deletes the plant equipment schedule whose key was taken from the assigned work order,
		/// group project or service request grid. The row is deleted only if it loads by that key.
		/// </summary>
		public Welririx.Core.Result RuleDelPlantEquipSchedule()
		{
			Welririx.Core.Result oResult = Welririx.Core.Result.Success;
			int iScheduleKey = 0;
			// A false result means no schedule grid had a deleted row, and the method returns
			// Success without touching data.
			bool bHasData = GetScheduleGridState(out iScheduleKey);
			if (bHasData)
			{
				IPlantEquipmentSchedule oPlantEquipmentSchedule = (IPlantEquipmentSchedule)NewComponent("Welririx.ResourcesManager.Scheduling.PlantEquipmentSchedule");
				if (oPlantEquipmentSchedule != null)
				{
					oPlantEquipmentSchedule.ScheduleKey = iScheduleKey;
					// IsLoaded is checked as well as IsSuccess, so a key that matches no schedule
					// leaves the data unchanged.
					oResult = oPlantEquipmentSchedule.LoadByKey();
					if (oResult.IsSuccess && oPlantEquipmentSchedule.IsLoaded)
					{
						// The same transaction name is used for begin, commit and rollback so that
						// the three calls pair up.
						oResult = ((IComponent)oPlantEquipmentSchedule).BeginTransaction("delPeqSchedule");
						if (oResult.IsSuccess)
						{
							// When Delete fails, the rollback's result is not kept, so the caller
							// gets the Delete failure.
							oResult = oPlantEquipmentSchedule.Delete();
							if (oResult.IsSuccess)
								oResult = ((IComponent)oPlantEquipmentSchedule).CommitTransaction("delPeqSchedule");
							else
								((IComponent)oPlantEquipmentSchedule).RollBackTransaction("delPeqSchedule");
						}
					}

				}
			}
			return oResult;
		}
		/// <summary>
		/// Same flow as the plant equipment version, but for vehicle schedules under the
		/// transaction name "delVehSchedule".
		/// </summary>
		public Welririx.Core.Result RuleDelVehicleSchedule()
		{
			Welririx.Core.Result oResult = Welririx.Core.Result.Success;
			int iScheduleKey = 0;
			bool bHasData = GetScheduleGridState(out iScheduleKey);
			if (bHasData)
			{
				IVehicleSchedule oVehicleSchedule = (IVehicleSchedule)NewComponent("Welririx.ResourcesManager.Scheduling.VehicleSchedule");
				if (oVehicleSchedule != null)
				{
					oVehicleSchedule.ScheduleKey = iScheduleKey;
					oResult = oVehicleSchedule.LoadByKey();
					if (oResult.IsSuccess && oVehicleSchedule.IsLoaded)
					{
						oResult = ((IComponent)oVehicleSchedule).BeginTransaction("delVehSchedule");
						if (oResult.IsSuccess)
						{
							oResult = oVehicleSchedule.Delete();
							if (oResult.IsSuccess)
								oResult = ((IComponent)oVehicleSchedule).CommitTransaction("delVehSchedule");
							else
								((IComponent)oVehicleSchedule).RollBackTransaction("delVehSchedule");
						}
					}

				}
			}
			return oResult;
		}
		/// <summary>
		/// Same flow as the plant equipment version, but for fleet equipment schedules under the
		/// transaction name "delFeqSchedule".
		/// </summary>
		public Welririx.Core.Result RuleDelFleetEquipSchedule()
		{
			Welririx.Core.Result oResult = Welririx.Core.Result.Success;
			int iScheduleKey = 0;
			bool bHasData = GetScheduleGridState(out iScheduleKey);
			if (bHasData)
			{
				IFleetEquipmentSchedule oFleetEquipmentSchedule = (IFleetEquipmentSchedule)NewComponent("Welririx.ResourcesManager.Scheduling.FleetEquipmentSchedule");
				if (oFleetEquipmentSchedule != null)
				{
					oFleetEquipmentSchedule.ScheduleKey = iScheduleKey;
					oResult = oFleetEquipmentSchedule.LoadByKey();
					if (oResult.IsSuccess && oFleetEquipmentSchedule.IsLoaded)
					{
						oResult = ((IComponent)oFleetEquipmentSchedule).BeginTransaction("delFeqSchedule");
						if (oResult.IsSuccess)
						{
							oResult = oFleetEquipmentSchedule.Delete();
							if (oResult.IsSuccess)
								oResult = ((IComponent)oFleetEquipmentSchedule).CommitTransaction("delFeqSchedule");
							else
								((IComponent)oFleetEquipmentSchedule).RollBackTransaction("delFeqSchedule");
						}

					}

				}
			}
			return oResult;
		}
		/// <summary>
		/// Finds the schedule key the user deleted by checking the work order, group project and
		/// service request assigned grids in that order. The first grid with a deleted row wins,
		/// and only its first key is returned. Returns false with iScheduleKey set to 0 when none
		/// of the three has a deletion.
		/// </summary>
		public bool GetScheduleGridState(out int iScheduleKey)
		{
			bool bHasData = false;
			iScheduleKey = 0;
			GridState oWOSchedule = (GridState)GetControlValue(GetDecoratedName("gd_WOAssigned"));
			if (oWOSchedule.DeletedKeys.Count > 0)
			{
				// Convert.ToInt32 throws if the grid key is not numeric text or a number.
				iScheduleKey = Convert.ToInt32(oWOSchedule.DeletedKeys[0]);
				bHasData = true;
			}
			else
			{
				GridState oGPSchedule = (GridState)GetControlValue(GetDecoratedName("gd_GPAssigned"));
				if (oGPSchedule.DeletedKeys.Count > 0)
				{
					iScheduleKey = Convert.ToInt32(oGPSchedule.DeletedKeys[0]);
					bHasData = true;
				}
				else
				{
					GridState oServiceSchedule = (GridState)GetControlValue(GetDecoratedName("gd_SRAssigned"));
					if (oServiceSchedule.DeletedKeys.Count > 0)
					{
						iScheduleKey = Convert.ToInt32(oServiceSchedule.DeletedKeys[0]);
						bHasData = true;
					}
				}
			}
			return bHasData;
		}
		/// <summary>
		/// Deletes an employee schedule using the same load, begin, delete, then commit or rollback
		/// steps as the equipment schedule deletes, under the transaction name "delEmpSchedule".
		/// </summary>
		public Welririx.Core.Result RuleDelEmpSchedule()
		{
			Welririx.Core.Result oResult = Welririx.Core.Result.Success;
			int iScheduleKey = 0;
			// The component is created before the grid check, and nothing happens if either the
			// key lookup or the creation fails.
			IEmployeeSchedule oEmpSchedule = (IEmployeeSchedule)NewComponent("Welririx.ResourcesManager.Scheduling.EmployeeSchedule");
			bool bHasData = GetScheduleGridState(out iScheduleKey);
			if (bHasData && oEmpSchedule != null)
			{
				oEmpSchedule.ScheduleKey = iScheduleKey;
				oResult = oEmpSchedule.LoadByKey();
				if (oResult.IsSuccess && oEmpSchedule.IsLoaded)
				{
					oResult = ((IComponent)oEmpSchedule).BeginTransaction("delEmpSchedule");
					if (oResult.IsSuccess)
					{
						oResult = oEmpSchedule.Delete();
						if (oResult.IsSuccess)
							oResult = ((IComponent)oEmpSchedule).CommitTransaction("delEmpSchedule");
						else
							((IComponent)oEmpSchedule).RollBackTransaction("delEmpSchedule");
					}
				}
			}
			return oResult;
		}
		/// <summary>
		/// Each of these three wrappers passes the moniker of the item type to schedule, and that
		/// moniker must match a case in RuleAddEquipSchedule or nothing opens.
		/// </summary>
		public Welririx.Core.Result RuleAddEquipWOSchedule()
		{
			Welririx.Core.Result oResult = RuleAddEquipSchedule("Welririx.WorkManagement.WorkOrder");
			return oResult;
		}
		public Welririx.Core.Result RuleAddEquipGPSchedule()
		{
			Welririx.Core.Result oResult = RuleAddEquipSchedule("Welririx.WorkManagement.GroupProject");
			return oResult;
		}
		public Welririx.Core.Result RuleAddEquipSRSchedule()
		{
			Welririx.Core.Result oResult = RuleAddEquipSchedule("Welririx.CRM.ServiceRequest");
			return oResult;
		}
		/// <summary>
		/// Opens the schedule popup for the equipment selected in the tree. Equipment kind and ID
		/// are saved to state before the popup opens, and OnScheduledEquipClosed runs when it
		/// closes.
		/// </summary>
		public Welririx.Core.Result RuleAddEquipSchedule(string sAddType)
		{
			Welririx.Core.Result oResult = Welririx.Core.Result.Success;
			string sEquipId = "";
			string sEquipType = "";
			TreeSelectionState oDisplayData = GetControlValue(IDS_ResoucesManager_Tree) as TreeSelectionState;
			if (oDisplayData != null)
			{
				string sSelNodeId = oDisplayData.ActionNodeId;
				// The action node ID needs at least three segments, laid out as kind.action.id.
				// For example, "Vehicle.Add.17" gives kind "Vehicle" and id "17".
				string[] arrayNode = sSelNodeId.Split('.');
				sEquipType = arrayNode[0];
				string sAction = arrayNode[1];
				sEquipId = arrayNode[2];
				m_EquipType = sEquipType;
				// These are stored in page state because the popup's close arrives in a later
				// request, where the local values are gone.
				SaveStateValue("_EquipType", m_EquipType);
				SaveStateValue("_EquipId", sEquipId);
			}
			// All three cases open the same popup with the same arguments. An unmatched sAddType
			// returns Success without opening it, and if the tree value was missing, empty kind
			// and ID are passed.
			switch (sAddType)
			{
				case "Welririx.WorkManagement.WorkOrder":
					IWorkOrder oWorkOrder = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
					oResult = CallChildApplet("Welririx.ResourcesManager.SchedulePopApplet", new EventDelegate(OnScheduledEquipClosed), sEquipType, sEquipId, m_sCurrentUser);
					break;
				case "Welririx.WorkManagement.GroupProject":
					IGroupProject oGroupProject = (IGroupProject)NewComponent("Welririx.WorkManagement.GroupProject");
					oResult = CallChildApplet("Welririx.ResourcesManager.SchedulePopApplet", new EventDelegate(OnScheduledEquipClosed), sEquipType, sEquipId, m_sCurrentUser);
					break;
				case "Welririx.CRM.ServiceRequest":
					IServiceRequest oService = (IServiceRequest)NewComponent("Welririx.CRM.ServiceRequest");
					oResult = CallChildApplet("Welririx.ResourcesManager.SchedulePopApplet", new EventDelegate(OnScheduledEquipClosed), sEquipType, sEquipId, m_sCurrentUser);
					break;
			}
			return oResult;
		}

		/// <summary>
		/// These wrappers pass short type names, which must match the cases in RuleAddSchedule, not
		/// the full monikers the equipment wrappers use.
		/// </summary>
		public Welririx.Core.Result RuleAddEmpGPSchedule()
		{
			Welririx.Core.Result oResult = RuleAddSchedule("GroupProject");
			return oResult;
		}
		public Welririx.Core.Result RuleAddEmpWOSchedule()
		{
			Welririx.Core.Result oResult = RuleAddSchedule("WorkOrder");
			return oResult;
		}
		public Welririx.Core.Result RuleAddEmpSRSchedule()
		{
			Welririx.Core.Result oResult = RuleAddSchedule("ServiceRequest");
			return oResult;
		}
		/// <summary>
		/// Opens the schedule popup for the employee selected in the tree, passing the fixed kind
		/// "Employee". OnScheduledClosed runs when the popup closes.
		/// </summary>
		public Welririx.Core.Result RuleAddSchedule(string sAddType)
		{
			Welririx.Core.Result oResult = Welririx.Core.Result.Success;
			string sEmployeeId = "";
			TreeSelectionState oDisplayData = GetControlValue(IDS_ResoucesManager_Tree) as TreeSelectionState;
			if (oDisplayData != null)
			{
				string sSelNodeId = oDisplayData.ActionNodeId;
				string[] arrayNode = sSelNodeId.Split('.');
				string sType = arrayNode[0];
				// The employee ID is taken from the last segment, so this works for node IDs of
				// any depth. For example, "Employees.Team.E100" gives "E100".
				sEmployeeId = arrayNode[arrayNode.Length - 1];
			}
			switch (sAddType)
			{
				case "WorkOrder":
					IWorkOrder oWorkOrder = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
					oResult = CallChildApplet("Welririx.ResourcesManager.SchedulePopApplet", new EventDelegate(OnScheduledClosed), "Employee", sEmployeeId, m_sCurrentUser);
					break;
				case "GroupProject":
					IGroupProject oGroupProject = (IGroupProject)NewComponent("Welririx.WorkManagement.GroupProject");
					oResult = CallChildApplet("Welririx.ResourcesManager.SchedulePopApplet", new EventDelegate(OnScheduledClosed), "Employee", sEmployeeId, m_sCurrentUser);
					break;
				case "ServiceRequest":
					IServiceRequest oService = (IServiceRequest)NewComponent("Welririx.CRM.ServiceRequest");
					oResult = CallChildApplet("Welririx.ResourcesManager.SchedulePopApplet", new EventDelegate(OnScheduledClosed), "Employee", sEmployeeId, m_sCurrentUser);
					break;
			}
			return oResult;
		}
		// Update Employee
		public Welririx.Core.Result RuleUpdateEmp(params object[] Keys)
		{
			// Opens the employee viewer for the employee key passed as the first event argument.
			// Keys[0] must be a string, or the cast throws, and the grid is checked only for
			// presence.
			Welririx.Core.Result oResult = Welririx.Core.Result.Success;
			IEmployeeManager oEmployeeManager = (IEmployeeManager)NewComponent(rm_EmployeeManagerMoniker);

			// Get the selected Employee Key.
			GridState oGridControlTreeView = (GridState)GetControlValue(GetDecoratedName("EmployeeGrid1"));

			if (oGridControlTreeView != null)
			{
				string sEmployeeKey = (string)Keys[0];
				oResult = VisualApplet.CallEventProc(null, "Welririx.Resources.EmployeeViewerApplet", "InitView", null, null, Page, null, sEmployeeKey);
			}
			return oResult;
		}

		/// <summary>
		/// Deletes the employee removed from the employee grid if the current user is both that
		/// employee's manager and current manager. On success it rebuilds the "Employees" branch of
		/// the tree.
		/// </summary>
		public Welririx.Core.Result RuleDeleteEmp()
		{
			Welririx.Core.Result oResult = Welririx.Core.Result.Success;
			GridState oGridControlTreeView = (GridState)GetControlValue(GetDecoratedName("EmployeeGrid1"));
			IEmployeeManager oEmployeeManager = (IEmployeeManager)NewComponent(rm_EmployeeManagerMoniker);
			string sEmployeeId = "";
			// The grid must exist and have a deleted row, and only the first deleted key is used.
			if ((oGridControlTreeView != null) && (oGridControlTreeView.DeletedKeys.Count > 0))
			{
				sEmployeeId = (string)oGridControlTreeView.DeletedKeys[0];
				if (oEmployeeManager != null)
				{
					DBOperativeCollection dbOperativeCol = new DBOperativeCollection();
					// Same three-term ownership filter as the equipment delete, here matching the
					// employee ID instead of an asset ID.
					dbOperativeCol.Add(new IDOperativeByCommonID("ResourcesManager", "EmployeeManager.Manager.EmployeeID", ComparisonOperator.Equal, m_sCurrentUser));
					dbOperativeCol.Add(new IDOperativeByCommonID("ResourcesManager", "EmployeeManager.Employee.EmployeeID", ComparisonOperator.Equal, sEmployeeId));
					dbOperativeCol.Add(new IDOperativeByCommonID("ResourcesManager", "EmployeeManager.CurrentManager.EmployeeID", ComparisonOperator.Equal, m_sCurrentUser));
					oResult += oEmployeeManager.Load(dbOperativeCol);
					// No matching row, for example when another user currently manages the
					// employee, shows the loaned-out message instead of deleting.
					if (oResult.IsSuccess && !oResult.IsNoDataFound)
					{
						// Unlike the schedule deletes, this transaction is unnamed and is deleted
						// through the IComponent interface.
						oResult = ((IComponent)oEmployeeManager).BeginTransaction();
						if (oResult.IsSuccess)
						{
							oResult = ((IComponent)oEmployeeManager).Delete();
							if (oResult.IsSuccess)
							{
								oResult = ((IComponent)oEmployeeManager).CommitTransaction();
							}
							else
							{
								// The rollback result is added to the failed delete result, so
								// both outcomes reach the caller.
								oResult += ((IComponent)oEmployeeManager).RollBackTransaction();
							}
						}
						if (oResult.IsSuccess)
						{
							string strNewRootNodeId = "Employees";
							// Rather than removing one node, the tree resets the "Employees" root
							// and reloads its children, which clears the deleted employee from the
							// list.
							oResult = Page.AddCommand(new CmdResetNode(IDS_ResoucesManager_Tree, strNewRootNodeId));
							if (oResult.IsSuccess)
							{
								oResult = LoadChildNodes(strNewRootNodeId, m_sCurrentUser);
							}
						}
					}
					else
					{
						string sLoanedOutMsg = "ResourceLoanedOut";
						oResult += LoadLocalString(ref sLoanedOutMsg, sLoanedOutMsg);
						oResult += OpenMessageBox(sLoanedOutMsg);
						oResult += UpdateInfoPanel("Employees", m_sCurrentUser);
					}

				}
			}
			return oResult;
		}

		/// <summary>
		/// Chooses the info panel for a service node by how many segments its ID has.
		/// </summary>
		private Welririx.Core.Result ServicesSwapView(string sNodeId, string sCurrentUser)
		{
			Result oResult = Result.Success;
			string[] arrayNode = sNodeId.Split('.');
			string sActions = arrayNode[0];
			// Four segments mean an assigned or cost node, handled by AssignNCostSwapView. One
			// segment shows the service request list, and any other count shows the no-info view.
			switch (arrayNode.Length)
			{
				case 4:
					oResult = AssignNCostSwapView(sNodeId);
					break;
				case 1:
					SetServiceRequestCompList(sCurrentUser);
					oResult = SwapView("uccInformation", PagePath + "/Service/ServicesInfo.ascx");
					// In inquire-only mode the search grid cannot be added to, deleted from or
					// edited, and the zoom on its first column is cleared.
					if (m_bInquireOnly)
					{
						Grid grid = (Grid)FindControl("gdSearch");
						if (grid != null)
						{
							grid.CanAdd = false;
							grid.CanDelete = false;
							grid.CanEdit = false;
							grid.Columns[0].Zoom = "";
						}
					}
					break;
				default:
					oResult = SwapView("uccInformation", PagePath + "/ResourcesManagerNoInfo.ascx");
					break;
			}

			return oResult;
		}
		/// <summary>
		/// Chooses the info panel for a group project node by segment count: four segments give
		/// assigned or cost views, one gives the group project list, two give a work order view for
		/// the project in the second segment, and any other count gives the no-info view.
		/// </summary>
		private Welririx.Core.Result GroupProjectSwapView(string sNodeId, string sCurrentUser)
		{
			Result oResult = Result.Success;
			string[] arrayNode = sNodeId.Split('.');
			string sActions = arrayNode[0];
			switch (arrayNode.Length)
			{
				case 4:
					oResult = AssignNCostSwapView(sNodeId);
					break;
				case 1:
					// The list load's result is kept and the view swap is added to it, so a
					// failure in either one shows in the returned result.
					oResult = SetGPCompList(m_sCurrentUser);
					oResult += SwapView("uccInformation", PagePath + "/GroupProject/WorkOrderGroupProjectInfo.ascx");
					Grid grid = (Grid)FindControl("gdGroupProject");
					if (grid != null && m_bInquireOnly)
					{
						grid.CanAdd = false;
						grid.CanDelete = false;
						grid.CanEdit = false;
						grid.Columns[0].Zoom = "";
					}
					break;
				case 2:
					oResult = SwapView("uccInformation", PagePath + "/WorkOrder/WorkOrderInfo.ascx");
					// Also try to load the related groupProject's WO's
					int iGroupProjectKey = Converter.CastToInt(arrayNode[1]);
					// Only keys greater than 1 load the project's work orders, so keys 0 and 1
					// show the work order view without that list.
					if (iGroupProjectKey > 1)
						oResult += SetGPWorkOrdersCompList(iGroupProjectKey);
					break;
				default:
					oResult = SwapView("uccInformation", PagePath + "/ResourcesManagerNoInfo.ascx");
					break;
			}
			return oResult;
		}
		/// <summary>
		/// Shows the assigned-resources view or the cost view for a node laid out as
		/// action.kind.resource.key. The first segment picks which columns are hidden, the second
		/// chooses assigned or costs, the third chooses the resource view, and the last segment is
		/// the key passed to the loaders.
		/// </summary>
		private Welririx.Core.Result AssignNCostSwapView(string sNodeId)
		{
			Welririx.Core.Result oResult = Welririx.Core.Result.Success;
			string[] arrayNode = sNodeId.Split('.');
			string sActions = arrayNode[0];
			string sGridId = "";
			string sGridTitle = "";
			DataSet oDallyDs = null;
			if (arrayNode.Length > 0)
			{
				// Reading segments one and two requires at least three segments, which the
				// four-segment callers provide.
				if (arrayNode[1] == IDS_NODE_ASSIGNED)
				{
					// The assigned schedule grids are loaded before the view swap, using the
					// action segment and the trailing key.
					LoadAssigedSchedulesGrids(arrayNode[0], arrayNode[arrayNode.Length - 1]);
					switch (arrayNode[2])
					{
						case IDS_NODE_FLEETEQUIP:
							oResult = SwapView("uccInformation", PagePath + "/AssignedFleetEquipment.ascx");
							sGridId = "gd_AssignedEquip";
							// The second assignment replaces the first, so the schedule grid ID is
							// the one that gets its title and inquire settings below.
							sGridId = "gFeqSchedule";
							break;
						case IDS_NODE_PLANTEQUIP:
							oResult = SwapView("uccInformation", PagePath + "/AssignedPlantEquipment.ascx");
							sGridId = "gd_AssignedEquip";
							sGridId = "gPeqSchedule";
							break;
						case IDS_NODE_PART:
							oResult = SwapView("uccInformation", PagePath + "/AssignedPart.ascx");
							sGridId = "gd_AssignedPart";
							break;
						case IDS_NODE_LABOR:
							oResult = SwapView("uccInformation", PagePath + "/AssignedLabor.ascx");
							sGridId = "gd_AssignedLabor";
							sGridId = "gEmpSchedule";
							break;
						case IDS_NODE_VEHICLE:
							oResult = SwapView("uccInformation", PagePath + "/AssignedVehicle.ascx");
							sGridId = "gd_AssignedVehicle";
							sGridId = "gVehSchedule";
							break;
					}
					// The title is the resource segment plus a suffix. For example, a resource
					// segment "Part" gives "Part Assigned".
					sGridTitle = arrayNode[2] + " Assigned";
				}
				else if (arrayNode[1] == IDS_NODE_COSTS)
				{
					switch (arrayNode[2])
					{
						case IDS_NODE_FLEETEQUIP:
							// LoadCostsGrids fills oDallyDs, which is later bound to the grid.
							// Materials pass the literal "Materials" rather than the node
							// constant.
							oResult = LoadCostsGrids(arrayNode[0], arrayNode[arrayNode.Length - 1], IDS_NODE_FLEETEQUIP, out oDallyDs);
							oResult += SwapView("uccInformation", PagePath + "/EquipmentCosts.ascx");
							sGridId = "gd_EquipCosts";
							break;
						case IDS_NODE_PLANTEQUIP:
							oResult = LoadCostsGrids(arrayNode[0], arrayNode[arrayNode.Length - 1], IDS_NODE_PLANTEQUIP, out oDallyDs);
							oResult += SwapView("uccInformation", PagePath + "/EquipmentCosts.ascx");
							sGridId = "gd_EquipCosts";
							break;
						case IDS_NODE_MATERIAL:
							oResult = LoadCostsGrids(arrayNode[0], arrayNode[arrayNode.Length - 1], "Materials", out oDallyDs);
							oResult += SwapView("uccInformation", PagePath + "/MaterialCosts.ascx");
							sGridId = "gd_MaterialCosts";
							break;
						case IDS_NODE_LABOR:
							oResult = LoadCostsGrids(arrayNode[0], arrayNode[arrayNode.Length - 1], IDS_NODE_LABOR, out oDallyDs);
							oResult += SwapView("uccInformation", PagePath + "/LaborCosts.ascx");
							sGridId = "gd_LaborCosts";
							break;
						case IDS_NODE_VEHICLE:
							oResult = LoadCostsGrids(arrayNode[0], arrayNode[arrayNode.Length - 1], IDS_NODE_VEHICLE, out oDallyDs);
							oResult += SwapView("uccInformation", PagePath + "/EquipmentCosts.ascx");
							sGridId = "gd_EquipCosts";
							break;
					}
					sGridTitle = arrayNode[2] + " Costs";

				}
			}
			// An unmatched resource or branch leaves sGridId empty, and then the grid is left
			// unchanged.
			if (sGridId.Length > 0)
			{
				Grid theGrid = (Grid)FindControl(sGridId);
				theGrid.Title = sGridTitle;
				bool bHideColumns = false;
				// For service, group project and inspection actions, the summary activity and task
				// columns of the cost grid are hidden.
				if (sActions == IDS_NODE_SERVICE || sActions == IDS_NODE_GP || sActions == IDS_NODE_INSPECTION)
				{
					bHideColumns = true;
				}
				if (arrayNode[1] == IDS_NODE_COSTS)
				{
					// The first table of the cost data set is bound here, which relies on the
					// costs switch above having set oDallyDs whenever it set sGridId.
					theGrid.AddData(oDallyDs.Tables[0], false);
					theGrid.Columns["gcSummaryActivity"].HideAlways = bHideColumns;
					theGrid.Columns["gcSummaryTask"].HideAlways = bHideColumns;
				}

				// Inquire-only mode disables add, delete and edit on whichever grid was chosen,
				// whether assigned or costs.
				if (m_bInquireOnly)
				{
					theGrid.CanAdd = false;
					theGrid.CanDelete = false;
					theGrid.CanEdit = false;
				}
			}

			return oResult;
		}

	}
}
