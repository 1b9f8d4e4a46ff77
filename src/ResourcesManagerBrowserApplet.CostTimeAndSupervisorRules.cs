using System;
using Welririx.AssetManagement;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.CRM;
using Welririx.Resources;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.WorkManagement;

namespace Welririx.ResourcesManager
{
	#region partial class ResourcesManagerBrowserApplet

	public partial class ResourcesManagerBrowserApplet : ResourcesManagerBase
	{
		public Result UpdateAvailabilityDelegate(params object[] objects)
		{
			var result = Result.Success;

			if (objects?.Length > 0 && (objects[0] is IAvailability))
			{
				var availability = (IAvailability)objects[0];

				if (availability != null)
				{
					// find the current employee
					var employee = (IEmployee)CompList.GetByID("Employee");

					if (employee != null)
					{
						var state = GetControlValue(GetDecoratedName(CurrentGrid));

						if (state is GridState gridState)
						{
							result += employee.Availabilities.Load();
							gridState.Refresh(true);	// Refresh the GridState
						}
					}
				}
			}

			return result;
		}

		public Result DeleteAvailabilityRule()
		{
			var result = Result.Success;

			var state = GetControlValue(VContext.SourceID);

			if (state is GridState gridState)
			{
				// find the deleted rows in the delete key collection
				var deleteRowsCol = gridState.DeletedKeys;

				if (deleteRowsCol.Count > 0)
				{
					// find the current employee
					var employee = (IEmployee)CompList.GetByID("Employee");

					if (employee != null)
					{
						var availabilityKey = (int)deleteRowsCol[0];

						result = employee.Inquire();

						if (result.IsSuccess && !result.IsNoDataFound)
						{
							// find the availability from the Employee.Availability
							for (var iAvailIndex = 0; iAvailIndex < employee.Availabilities.Count; iAvailIndex++)
							{
								var availability = (IAvailability)employee.Availabilities[iAvailIndex];

								if (availability.ResourceAvailabilityKey == availabilityKey)
								{
									// Delete the availability in the collection
									result += employee.Availabilities.RemoveAt(iAvailIndex);

									// Delete the availability in the database
									result += availability.DeleteTransaction();
									break;
								}
							}
						}
					}
				}
			}

			return result;
		}

		public Result RuleAddCosts()
		{
			var result = Result.Success;

			if (GetControlValue(IDS_ResoucesManager_Tree) is TreeSelectionState tree)
			{
				var newNode = tree.ActionNodeId;
				// ActionNodeId is split on '.', so no part of the node id may itself contain a
				// dot, or the indexes below shift. Here part 2 is the parent key and part 3 the
				// child key.
				var aSelectedNode = newNode.Split('.');    // aSelectedNode [0] is type, aSelectedNode [3] is the key

				// Fewer than four parts means the node is not a cost child node, so no pop-up is
				// opened and Success is returned.
				if (aSelectedNode.Length > 3)
				{
					var nodeType = aSelectedNode[0];
					var childType = aSelectedNode[1];
					var nodeKey = aSelectedNode[2];
					var childKey = aSelectedNode[3];

					switch (nodeType)
					{
						case "Work Orders":
							result = CallChildApplet("Welririx.ResourcesManager.WorkOrderAddCostsApplet", OnUpdateCosts, new object[] { nodeKey, childKey });
							break;

						case IDS_NODE_GP:
							result = CallChildApplet("Welririx.ResourcesManager.GroupProjectAddCostsApplet", OnUpdateCosts, new object[] { nodeKey, childKey });
							break;

						case IDS_NODE_SERVICE:
							result = CallChildApplet("Welririx.ResourcesManager.ServiceAddCostsApplet", OnUpdateCosts, new object[] { nodeKey, childKey });
							break;

						case IDS_NODE_INSPECTION:
							result = CallChildApplet("Welririx.ResourcesManager.InspectionAddCostsApplet", OnUpdateCosts, new object[] { nodeKey, childKey });
							break;
					}
				}
			}

			return result;
		}

		public Result RuleUpdateCosts(object objCostUpdatedKey)
		{
			var result = Result.Success;

			if (GetControlValue(IDS_ResoucesManager_Tree) is TreeSelectionState tree)
			{
				var newNode = tree.ActionNodeId;
				var aSelectedNode = newNode.Split('.');    // aSelectedNode [0] is type, aSelectedNode [3] is the key

				// Unlike RuleAddCosts there is no length check here, so a node id with fewer than
				// four parts throws IndexOutOfRangeException.
				var nodeType = aSelectedNode[0];
				var childType = aSelectedNode[1];
				var nodeKey = aSelectedNode[2];
				var childKey = aSelectedNode[3];

				var sKeyUpdated = Converter.CastToString(objCostUpdatedKey);
				// The first character of the updated key is dropped before conversion, so a key
				// such as "R42" gives 42. An empty key makes Substring(1) throw.
				var iKeyUpdated = Converter.CastToInt(sKeyUpdated.Substring(1));

				switch (nodeType)
				{
					case "Work Orders":
						result = CallChildApplet("Welririx.ResourcesManager.WorkOrderAddCostsApplet", OnUpdateCosts, new object[] { nodeKey, childKey, iKeyUpdated });
						break;

					case IDS_NODE_GP:
						result = CallChildApplet("Welririx.ResourcesManager.GroupProjectAddCostsApplet", OnUpdateCosts, new object[] { nodeKey, childKey, iKeyUpdated });
						break;

					case IDS_NODE_SERVICE:
						result = CallChildApplet("Welririx.ResourcesManager.ServiceAddCostsApplet", OnUpdateCosts, new object[] { nodeKey, childKey, iKeyUpdated });
						break;

					case IDS_NODE_INSPECTION:
						result = CallChildApplet("Welririx.ResourcesManager.InspectionAddCostsApplet", OnUpdateCosts, new object[] { nodeKey, childKey, iKeyUpdated });
						break;
				}
			}

			return result;
		}

		public Result OnUpdateCosts(params object[] keys)
		{
			var result = Result.Success;

			// keys[0] is the node key and keys[1] selects the tree path. The material and cost
			// cases also read keys[2], so a call with only two keys throws for those cases.
			if (keys?.Length > 1)
			{
				var sNodePath = "";
				var sNodeKey = keys[0].ToString();
				var costsKey = keys[1].ToString();

				switch (costsKey)
				{
					case IDS_NODE_LABOR:
						sNodePath = "Employees.EmpTimeBk." + sNodeKey;
						break;

					case IDS_NODE_FLEETEQUIP:
						sNodePath = "Fleet Equipment.Time Breakdown." + sNodeKey;
						break;

					case IDS_NODE_PLANTEQUIP:
						sNodePath = "Plant Equipment.Time Breakdown." + sNodeKey;
						break;

					case IDS_NODE_VEHICLE:
						sNodePath = "Vehicle.Time Breakdown." + sNodeKey;
						break;

					case IDS_NODE_MATERIAL:
						// For material the path starts with the caller's value in keys[2], so the
						// result depends on that value, e.g. "Work Orders.Costs.Material.17".
						sNodePath = keys[2] + ".Costs.Material." + sNodeKey;
						break;

					case "WorkOrder":
						sNodePath = "Work Orders.Costs." + keys[2] + "." + sNodeKey;
						break;

					case "GroupProject":
						sNodePath = "Group Projects.Costs." + keys[2] + "." + sNodeKey;
						break;

					case "ServiceRequest":
						sNodePath = "Services.Costs." + keys[2] + "." + sNodeKey;
						break;

					case IDS_NODE_INSPECTION:
						sNodePath = "Inspection.Costs." + keys[2] + "." + sNodeKey;
						break;
				}

				// An unmatched costs key leaves sNodePath empty, and UpdateInfoPanel is still
				// called with that empty path.
				result += UpdateInfoPanel(sNodePath, m_sCurrentUser);
			}

			return result;
		}

		// return the fix key from tree structure
		private int GetEquipmentKeyFromTree()
		{
			// This is returned when the tree control is missing. Only aSelectedNode[2] is read, so
			// the node id must have at least three dot-separated parts.
			var iKey = 1;
			var tree = GetControlValueContaining(IDS_ResoucesManager_Tree) as TreeSelectionState;

			if (tree != null)
			{
				var newNode = tree.ActionNodeId;
				var aSelectedNode = newNode.Split('.');
				// For a node such as "Fleet Equipment.Time Breakdown.12" this gives 12.
				iKey = Converter.CastToInt(aSelectedNode[2]);
			}

			return iKey;
		}

		public Result RuleAddFeqTimeBK()
		{
			var result = Result.Success;
			var iEquipKey = GetEquipmentKeyFromTree();

			// For equipment time entries the applet gets the node type as the first argument and
			// the equipment key second, the reverse order of RuleAddCosts. OnUpdateCosts
			// receives what the applet closes with: the key first and the type second.
			result = CallChildApplet("Welririx.ResourcesManager.WorkOrderAddCostsApplet", OnUpdateCosts, new object[] { IDS_NODE_FLEETEQUIP, iEquipKey });

			return result;
		}

		public Result RuleAddPeqTimeBK()
		{
			var result = Result.Success;
			var iEquipKey = GetEquipmentKeyFromTree();

			result = CallChildApplet("Welririx.ResourcesManager.WorkOrderAddCostsApplet", OnUpdateCosts, new object[] { IDS_NODE_PLANTEQUIP, iEquipKey });

			return result;
		}

		public Result RuleAddVehTimeBK()
		{
			var iEquipKey = GetEquipmentKeyFromTree();
			var result = CallChildApplet("Welririx.ResourcesManager.WorkOrderAddCostsApplet", OnUpdateCosts, new object[] { IDS_NODE_VEHICLE, iEquipKey });
			return result;
		}

		public Result RuleAddGPFeqTimeBK()
		{
			var result = Result.Success;
			var iEquipKey = GetEquipmentKeyFromTree();

			result = CallChildApplet("Welririx.ResourcesManager.GroupProjectAddCostsApplet", OnUpdateCosts, new object[] { IDS_NODE_FLEETEQUIP, iEquipKey });

			return result;
		}

		public Result RuleAddSRFeqTimeBK()
		{
			var result = Result.Success;
			var iEquipKey = GetEquipmentKeyFromTree();

			result = CallChildApplet("Welririx.ResourcesManager.ServiceAddCostsApplet", OnUpdateCosts, new object[] { IDS_NODE_FLEETEQUIP, iEquipKey });

			return result;
		}

		public Result RuleAddGPPeqTimeBK()
		{
			var iEquipKey = GetEquipmentKeyFromTree();
			var result = CallChildApplet("Welririx.ResourcesManager.GroupProjectAddCostsApplet", OnUpdateCosts, new object[] { IDS_NODE_PLANTEQUIP, iEquipKey });
			return result;
		}

		public Result RuleAddSRPeqTimeBK()
		{
			var iEquipKey = GetEquipmentKeyFromTree();
			var result = CallChildApplet("Welririx.ResourcesManager.ServiceAddCostsApplet", OnUpdateCosts, new object[] { IDS_NODE_PLANTEQUIP, iEquipKey });
			return result;
		}

		public Result RuleAddWOVehTimeBK()
		{
			var iEquipKey = GetEquipmentKeyFromTree();
			var result = CallChildApplet("Welririx.ResourcesManager.WorkOrderAddCostsApplet", OnUpdateCosts, new object[] { IDS_NODE_VEHICLE, iEquipKey });
			return result;
		}

		public Result RuleAddGPVehTimeBK()
		{
			var iEquipKey = GetEquipmentKeyFromTree();
			var result = CallChildApplet("Welririx.ResourcesManager.GroupProjectAddCostsApplet", OnUpdateCosts, new object[] { IDS_NODE_VEHICLE, iEquipKey });
			return result;
		}

		public Result RuleAddSRVehTimeBK()
		{
			var iEquipKey = GetEquipmentKeyFromTree();
			var result = CallChildApplet("Welririx.ResourcesManager.ServiceAddCostsApplet", OnUpdateCosts, new object[] { IDS_NODE_VEHICLE, iEquipKey });
			return result;
		}


		public Result RuleAddEmpTimeBK()
		{
			var result = Result.Success;
			// If the tree control is not found, the applet is still opened with an empty employee
			// key.
			var sEmployeeKey = "";
			var tree = GetControlValueContaining(IDS_ResoucesManager_Tree) as TreeSelectionState;

			if (tree != null)
			{
				var newNode = tree.ActionNodeId;
				var aSelectedNode = newNode.Split('.');
				sEmployeeKey = aSelectedNode[2];
			}

			// The third argument "Employee" becomes keys[2] in OnUpdateCosts, which the labour
			// case does not read.
			result = CallChildApplet("Welririx.ResourcesManager.WorkOrderAddCostsApplet", OnUpdateCosts, new object[] { IDS_NODE_LABOR, sEmployeeKey, "Employee" });

			return result;
		}

		public Result RuleAddGPEmpTimeBK()
		{
			var result = Result.Success;
			var sEmployeeKey = "";
			var tree = GetControlValueContaining(IDS_ResoucesManager_Tree) as TreeSelectionState;

			if (tree != null)
			{
				var newNode = tree.ActionNodeId;
				var aSelectedNode = newNode.Split('.');

				sEmployeeKey = aSelectedNode[2];
			}

			result = CallChildApplet("Welririx.ResourcesManager.GroupProjectAddCostsApplet", OnUpdateCosts, new object[] { IDS_NODE_LABOR, sEmployeeKey, "Employee" });

			return result;
		}

		public Result RuleAddSREmpTimeBK()
		{
			var result = Result.Success;
			var sEmployeeKey = "";

			if (GetControlValueContaining(IDS_ResoucesManager_Tree) is TreeSelectionState tree)
			{
				var newNode = tree.ActionNodeId;
				var aSelectedNode = newNode.Split('.');

				sEmployeeKey = aSelectedNode[2];
			}

			result = CallChildApplet("Welririx.ResourcesManager.ServiceAddCostsApplet", OnUpdateCosts, new object[] { IDS_NODE_LABOR, sEmployeeKey, "Employee" });

			return result;
		}

		public Result RuleAddEmployeeLeaveTimeBK()
		{
			var result = Result.Success;

			// This is a direct cast, not "as", so a missing or different tree value throws instead
			// of being skipped as in the other rules.
			var tree = (TreeSelectionState)GetControlValueContaining(IDS_ResoucesManager_Tree);
			var aSelectedNode = tree.ActionNodeId.Split('.');

			result += CallChildApplet("Welririx.ResourcesManager.EmployeeAddLeaveOtherApplet",
				ReturnFromRuleAddEmployeeTimeBK, new object[] { aSelectedNode[2], "Employee Leave" });
			return result;
		}

		public Result RuleUpdateEmployeeLeaveTimeBK(int iCostKey)
		{
			var result = Result.Success;
			// Get and pass the row key
			result += CallChildApplet("Welririx.ResourcesManager.EmployeeAddLeaveOtherApplet",
				ReturnFromRuleAddEmployeeTimeBK, new object[] { iCostKey, "Employee Leave" });
			return result;
		}

		public Result RuleUpdateEmployeeOtherTimeBK(int iCostKey)
		{
			var result = Result.Success;

			// Get and pass the row key
			result += CallChildApplet("Welririx.ResourcesManager.EmployeeAddLeaveOtherApplet",
				ReturnFromRuleAddEmployeeTimeBK, new object[] { iCostKey, "Employee Other" });

			return result;
		}

		public Result RuleAddEmployeeOtherTimeBK()
		{
			var result = Result.Success;

			// Get the Employee ID from the node in the tree
			var tree = (TreeSelectionState)GetControlValueContaining(IDS_ResoucesManager_Tree);
			var aSelectedNode = tree.ActionNodeId.Split('.');

			result += CallChildApplet("Welririx.ResourcesManager.EmployeeAddLeaveOtherApplet",
				ReturnFromRuleAddEmployeeTimeBK, new object[] { aSelectedNode[2], "Employee Other" });

			return result;
		}

		public Result ReturnFromRuleAddEmployeeTimeBK(params object[] parameters)
		{
			var result = Result.Success;

			// Call the update info panel function to update the Employee Leave and Other time Break Down
			if (GetControlValueContaining(IDS_ResoucesManager_Tree) is TreeSelectionState tree)
				result += UpdateInfoPanel(tree.ActionNodeId, m_sCurrentUser);

			return result;
		}

		public Result RuleAddAssignEquipSchedules()
		{
			var result = Result.Success;

			if (GetControlValue(IDS_ResoucesManager_Tree) is TreeSelectionState tree)
			{
				var newNode = tree.ActionNodeId;
				var aSelectedNode = newNode.Split('.');    // aSelectedNode [0] is type, aSelectedNode [3] is the key
				var nodeType = aSelectedNode[0];
				var childType = aSelectedNode[1];
				var nodeKey = aSelectedNode[2];
				// Convert.ToInt32 throws on a non-numeric child key, and the key is converted
				// before nodeType is checked.
				var childKey = Convert.ToInt32(aSelectedNode[3]);
				ClearStateValue("_EquipId");	// the callback reloads this node's schedules, not the equipment shown last

				switch (nodeType)
				{
					case "Work Orders":
						//if we are allocating fleet, plant or vehicle, due to the work orders,they need to be passed through, else employee
						var oWO = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
						oWO.WorkOrderNumber = childKey;
						oWO.LoadByKey();
						result = CallChildApplet("Welririx.ResourcesManager.SchedulePopApplet",
							OnScheduledEquipClosed, new object[] { oWO, m_sCurrentUser, nodeKey });
						break;

					case IDS_NODE_GP:
						//if we are allocating fleet, plant or vehicle, due to the work orders,they need to be passed through, else employee
						var oGP = (IGroupProject)NewComponent("Welririx.WorkManagement.GroupProject");
						oGP.GroupProjectKey = childKey;
						oGP.LoadByKey();
						result = CallChildApplet("Welririx.ResourcesManager.SchedulePopApplet",
							OnScheduledEquipClosed, new object[] { oGP, m_sCurrentUser, nodeKey });
						break;

					case IDS_NODE_SERVICE:
						//if we are allocating fleet, plant or vehicle, due to the work orders,they need to be passed through, else employee
						var oSR = (IServiceRequest)NewComponent("Welririx.CRM.ServiceRequest");
						oSR.ServiceRequestNumber = childKey;
						oSR.LoadByKey();
						result = CallChildApplet("Welririx.ResourcesManager.SchedulePopApplet",
							OnScheduledEquipClosed, new object[] { oSR, m_sCurrentUser, nodeKey });
						break;

					case IDS_NODE_INSPECTION:
						//if we are allocating fleet, plant or vehicle, due to the work orders,they need to be passed through, else employee
						var oInspect = (IAssetInspection)NewComponent("Welririx.AssetManagement.AssetInspection");
						oInspect.CommonInspectionKey = childKey;
						// Inspections use Load instead of LoadByKey, and the pop-up opens only when
						// the load succeeds.
						result += oInspect.Load();
						if (result.IsSuccess)
							result = CallChildApplet("Welririx.ResourcesManager.SchedulePopApplet", OnScheduledEquipClosed, new object[] {
								oInspect,	m_sCurrentUser, nodeKey});
						break;
				}
			}

			return result;
		}

		public Result RuleAddAssignLabor()
		{
			var result = Result.Success;

			if (GetControlValue(IDS_ResoucesManager_Tree) is TreeSelectionState tree)
			{
				var newNode = tree.ActionNodeId;
				var aSelectedNode = newNode.Split('.');	// aSelectedNode[0] is type, aSelectedNode[3] is the key

				var nodeType = aSelectedNode[0];
				var childKey = aSelectedNode[3];
				ClearStateValue("_EmpId");	// the callback reloads this node's schedules, not the employee shown last

				switch (nodeType)
				{
					case "Work Orders":
						// if we are allocating fleet, plant or vehicle, due to the work orders,they need to be passed through, else employee
						var oWo = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
						oWo.WorkOrderNumber = Convert.ToInt32(childKey);
						result = oWo.LoadByKey();

						// The schedule pop-up opens only when the parent record loads, unlike the
						// work cases of RuleAddAssignEquipSchedules, which open it regardless.
						if (result.IsSuccess)
							result = CallChildApplet("Welririx.ResourcesManager.SchedulePopApplet",
								OnScheduledClosed, new object[] { oWo, m_sCurrentUser, "Employee" });
						break;

					case IDS_NODE_GP:
						// if we are allocating fleet, plant or vehicle, due to the work orders,they need to be passed through, else employee
						var oGp = (IGroupProject)NewComponent("Welririx.WorkManagement.GroupProject");
						oGp.GroupProjectKey = Convert.ToInt32(childKey);
						result = oGp.LoadByKey();

						if (result.IsSuccess)
							result = CallChildApplet("Welririx.ResourcesManager.SchedulePopApplet",
								OnScheduledClosed, new object[] { oGp, m_sCurrentUser, "Employee" });
						break;

					case IDS_NODE_SERVICE:
						// if we are allocating fleet, plant or vehicle, due to the work orders,they need to be passed through, else employee
						var oSr = (IServiceRequest)NewComponent("Welririx.CRM.ServiceRequest");
						oSr.ServiceRequestNumber = Convert.ToInt32(childKey);
						result = oSr.LoadByKey();

						if (result.IsSuccess)
							result = CallChildApplet("Welririx.ResourcesManager.SchedulePopApplet",
								OnScheduledClosed, new object[] { oSr, m_sCurrentUser, "Employee" });
						break;

					case IDS_NODE_INSPECTION:
						// if we are allocating fleet, plant or vehicle, due to the work orders,they need to be passed through, else employee
						var oInspect = (IAssetInspection)NewComponent("Welririx.AssetManagement.AssetInspection");
						oInspect.CommonInspectionKey = Convert.ToInt32(childKey);
						// Here the results are accumulated with += instead of assigned as in the
						// other cases.
						result += oInspect.LoadByKey();

						if (result.IsSuccess)
							result += CallChildApplet("Welririx.ResourcesManager.SchedulePopApplet",
								OnScheduledClosed, new object[] { oInspect,	m_sCurrentUser,	"Employee" });
						break;
				}
			}

			return result;
		}

		public Result BuildDDBSupervisors()
		{
			var result = Result.Success;

			// build the drop down box

			var col = (ITrustedSupervisorManagerCollection)NewComponent("Welririx.ResourcesManager.TrustedSupervisorManagerCollection");
			var ddb = (DropDownBox)FindControl("ddbSupervisors");

			if (ddb != null && col != null)
			{
				// add 'user' first to the ddb
				var sUserName = AppletUser;

				if (NewComponent(rm_EmployeeMoniker) is IEmployee emp)
				{
					emp.EmployeeID = AppletUser;
					result += emp.Load();
					if (result.IsSuccess && !result.IsNoDataFound)
						sUserName = emp.Name;
				}

				var mitem = new DropDownItem(sUserName, AppletUser, null);
				ddb.Items.Add(mitem);
				ddb.SelectedValue = AppletUser;

				// First reset the current user
				m_sCurrentUser = AppletUser;	// default to user
				m_bInquireOnly = false;     // set to available

				col.TrustedSupervisor = AppletUser;
				result += col.Load();
				foreach (ITrustedSupervisorManager item in col)
				{
					mitem = new DropDownItem(item.Manager.Name, item.Manager.EmployeeID, null);
					ddb.Items.Add(mitem);
				}
			}

			return result;
		}

		// On Event: Select Supervisor drop down box
		public Result OnSelectSupervisor()
		{
			var result = Result.Success;
			var selectedSupervisor = (string)GetControlValueContaining("ddbSupervisors");

			// Re-load the tree with the selected supervisor when it differs from the current one
			if (!string.IsNullOrEmpty(selectedSupervisor) && selectedSupervisor != m_sCurrentUser)
			{
				var bInquireOnly = false;	// set to all

				// Switching back to the applet user needs no trust record and always gives full
				// access.
				if (selectedSupervisor != AppletUser)
				{
					var trustComp = (ITrustedSupervisorManager)NewComponent(rm_TrustedSupervisorMoniker);

					if (trustComp == null)
						return result;

					trustComp.Manager.EmployeeID = selectedSupervisor;
					trustComp.TrustedSupervisor.EmployeeID = AppletUser;

					result += trustComp.Load();

					// only switch to a supervisor for whom the user is a trusted supervisor
					if (!result.IsSuccess || result.IsNoDataFound)
						return result;

					// Only the value "Y", in any case, makes the view read-only. Any other value
					// allows changes.
					if (trustComp.IsInquireOnly.ToUpper() == "Y")
						bInquireOnly = true;
				}

				m_sCurrentUser = selectedSupervisor;	// new current user
				m_bInquireOnly = bInquireOnly;

				// The nodes are reset after m_sCurrentUser changes, so the tree reloads for the
				// new supervisor, and the info panel is cleared because its content belonged to
				// the previous one.
				result += ResetAllNodes();
				result += SwapView("uccInformation", PagePath + "/ResourcesManagerNoInfo.ascx");
			}
			return result;
		}

		public Result LoanResource()
		{
			var result = Result.Success;
			result += CallChildApplet("Welririx.Resources.SupervisorPopupApplet", LoanResourceClosed, new object[0]);

			return result;
		}

		public Result LoanResourceClosed(params object[] parameters)
		{
			var result = Result.Success;

			if (parameters?.Length > 0 && parameters[0] is GridState)
			{
				var gridState = (GridState)parameters[0];

				// If nothing is selected in the pop-up, the loan status is not changed.
				if (gridState.SelectedRows.Count > 0)
				{
					// User just operate on the first row
					var selectedKey = gridState.SelectedRows[0].Cells[0].Value.ToString();
					result += UpdateLoanStatus(selectedKey, false, false);
				}
			}

			return result;
		}
	}

	#endregion
}
