/*
 * Drives a resources manager browser page that shows a supervisor's employees, equipment, vehicles
 * and stock areas in a tree, with schedules and costs in side panels. SetDefaultValues registers
 * the business collections under bind names, InitView stamps the view page and date, and
 * InitialLoad fills the date and time boxes, the supervisor list and the root tree nodes. The
 * public fields are copied to page state by SaveStateSettings, read back by RetrieveStateSettings
 * and removed by CleanUpStateSettings, so they survive between requests. Rule methods open popup
 * applets or delete records, then reset or prune tree nodes to match.
 */
using System;
using Welririx.Core;
using Welririx.Inventory.MaterialsManagement;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.ResourcesManager.Scheduling;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.WorkManagement;
using Welririx.CRM;
using System.Web.UI.WebControls;
using System.Collections;

namespace Welririx.ResourcesManager {
	public partial class ResourcesManagerBrowserApplet : ResourcesManagerBase {
		#region binders & utils
		/// <summary>
		/// Bind names under which SetDefaultValues registers components in CompList; controls that
		/// bind to these names get the matching collection, so renaming one breaks that link.
		/// </summary>
		const string rm_EmpScheduleBind = "EmployeeSchedules";
		const string rm_FeqScheduleBind = "FleetEqSchedules";
		const string rm_PeqScheduleBind = "PlantEqSchedules";
		const string rm_VehScheduleBind = "VehicleSchedules";
		const string rm_ReceiptTrans = "ReceiptTransaction";
		const string rm_ReserveTrans = "ReservedTransaction";
		protected const string RefreshNodeRuleName = "RefreshNodeRule";
		
		/// <summary>
		/// Employee, fleet and plant schedules each get one collection per assignment source (work
		/// order, group project, service request), kept apart from the general schedule bind so
		/// each grid loads its own rows.
		/// </summary>
		const string rm_EmpWOAssignedBind = "EmpWorkOrderAssigned";
		const string rm_EmpGPAssignedBind = "EmpGroupProjectAssigned";
		const string rm_EmpSRAssignedBind = "EmpServiceRequestAssigned";
		const string rm_FeqWOAssignedBind = "FeqWorkOrderAssigned";
		const string rm_FeqGPAssignedBind = "FeqGroupProjectAssigned";
		const string rm_FeqSRAssignedBind = "FeqServiceRequestAssigned";
		const string rm_PeqWOAssignedBind = "PeqWorkOrderAssigned";
		const string rm_PeqGPAssignedBind = "PeqGroupProjectAssigned";
		const string rm_PeqSRAssignedBind = "PeqServiceRequestAssigned";

		/// <summary>
		/// Page path relative to PagePath; InitView stores it as CurrentPage, and InitialLoad only
		/// fills the page when CurrentPage still equals it.
		/// </summary>
		const string rm_DefaultPage = "ResourcesManager/ResourcesManagerBrowser.aspx";
		const string rm_MainContainer = "uccInformation";
		protected const string rm_EmployeeSupervisorBind="Employee1";
		const string rm_EmployeeManagerBind="EmployeeManager";
		const string rm_EmployeesBind="Employees";
		const string rm_TrustedSupervisorBind		= "TrustedSupervisor";
		const string rm_WorkOrderBind="WorkOrder1";
		const string rm_WorkOrdersBind = "WorkOrders";
		const string rm_WOLaborCostBind = "WOLaborCosts";
		const string rm_GPLaborCostBind = "GPLaborCosts";
		const string rm_SRLaborCostBind = "SRLaborCosts";
		const string rm_WOFeqCostBind = "WOFeqCosts";
		const string rm_GPFeqCostBind = "GPFeqCosts";
		const string rm_SRFeqCostBind = "SRFeqCosts";
		const string rm_WOPeqCostBind = "WOPeqCosts";
		const string rm_GPPeqCostBind = "GPPeqCosts";
		const string rm_SRPeqCostBind = "SRPeqCosts";
		const string rm_WOVehCostBind = "WOVehCosts";
		const string rm_GPVehCostBind = "GPVehCosts";
		const string rm_SRVehCostBind = "SRVehCosts";
		const string rm_GPWorkOrdersBind = "GPWorkOrders";
		const string rm_InspectionsBind = "Inspections";
		const string rm_EmployeeLeaveBind = "EmployeeLeave";
		const string rm_EmployeeOtherBind = "EmployeeOther";

		/// <summary>
		/// Type names passed to NewComponent to create business objects, as opposed to the bind
		/// names above, which only label them in CompList.
		/// </summary>
		protected const string rm_EmployeeManagerMoniker="Welririx.ResourcesManager.EmployeeManager";
		const string rm_EmployeesMangersMoniker="Welririx.ResourcesManager.EmployeeManagerCollection";
		const string rm_TrustedSupervisorMoniker="Welririx.ResourcesManager.TrustedSupervisorManager";
		protected const string rm_EmployeeMoniker = "Welririx.Resources.Employee";
		const string rm_EmployeesMoniker = "Welririx.Resources.EmployeeCollection";
		const string rm_StockAreaManagerMoniker = "Welririx.ResourcesManager.StockAreaManager";
		const string rm_StockAreaBind = "TransactionListing.StockArea";
		const string rm_StockAreaManagerBind = "StockAreaManager";
		const string UCCInfo = "uccInformation";
		/// <summary>
		/// Bind names for the three collections that SetDefaultValues adds only for users holding
		/// the Materials Management license.
		/// </summary>
		const string m_PARTCATALOG = "PartCatalog";
		const string m_STOCKINFORMATION = "StockInformation";
		const string m_PURCHASEORDERS = "PurchaseOrders";
		const string m_WORKORDERS = "PartWorkOrders";
		const string m_REQUISITIONS = "Requisitions";
		#endregion
		#region applet param related
		/// <summary>
		/// Set from AppletUser in InitialLoad so other panels in the container can read the
		/// signed-in employee's ID.
		/// </summary>
		public string rm_AppletUser;
		public string m_sCurrentUser;
		public bool m_bInquireOnly;
		public string m_sResourceId;
		const string cs_EmployeeBind="Employee";
		const string cs_EmployeesBind="Employees";
		/// <summary>
		/// These fields, together with m_sCurrentUser, m_bInquireOnly, m_sResourceId,
		/// m_ResourceType and m_ResourceID, are written to state by SaveStateSettings and read back
		/// by RetrieveStateSettings under keys equal to their own names.
		/// </summary>
		public int m_iViewRange_WO;
		public int m_iViewRange_GP;
		public int m_iViewRange_SR;
		public bool m_bHide_GP_WOs;

		//added for UCC
		public string m_ResourceType;
		public string m_ResourceID;
		/// <summary>
		/// Kept in page state rather than a field so it persists across requests; SetDefaultValues
		/// sets it to true and CleanUpStateSettings clears it.
		/// </summary>
		protected bool TrustedUsersVisible {
			get { return this.GetStateValue<bool>("TrustedUsersVisible"); }
			set { SaveStateValue("TrustedUsersVisible", value); }
		}

		/// <summary>
		/// Name of the sub grid last in use; a missing state value comes back as an empty string,
		/// so callers can compare without a null check.
		/// </summary>
		protected string CurrentGrid {
			get {
				string currentGrid = (string)this.GetStateValue("CurrentGrid");
				if (currentGrid != null)
					return currentGrid;
				return "";
			}
			set {
				this.SaveStateValue("CurrentGrid", value);
			}
		}

		/// <summary>
		/// Built from the base path plus the default page, and used by InitView as the page to
		/// show.
		/// </summary>
		protected override string PageUrl {
			get {
				return base.PagePath + "/" + rm_DefaultPage;
			}
		}

		/// <summary>
		/// Reads the ID of the employee linked to the signed-in user, so CurrentUser.Employee must
		/// be set before it is read.
		/// </summary>
		public string AppletUser {
			get {
				return CurrentUser.Employee.EmployeeID;
			}
		}
		#endregion
		#region tree node related
		protected string FleetEquipNodeID {
			get {
				return IDS_NODE_FLEETEQUIP;
			}
		}

		/// <summary>
		/// The English text is the fallback passed by reference; LoadLocalString can replace it
		/// with the localized string for the given key.
		/// </summary>
		public string OpenTrustedSupervisor() {
			string strReturn = "Open Trusted Supervisor";
			this.LoadLocalString(ref strReturn, "OpenTrustedSupervisor");
			return strReturn;
		}

		public string AddTrustedSupervisor() {
			string strReturn = "Add Trusted Supervisor";
			this.LoadLocalString(ref strReturn, "AddTrustedSupervisor");
			return strReturn;
		}

		public string DeleteTrustedSupervisorList() {
			string strReturn = "Delete Trusted Supervisor from List";
			// Same fallback pattern as the two methods above, but loads through the static
			// ServerApplication.Strings loader rather than the instance method.
			Welririx.Core.ServerApplication.Strings.LoadLocalString(ref strReturn, "DeleteTrustedSupervisorList");
			return strReturn;
		}
		#endregion

		/// <summary>
		/// Runs before InitialLoad: it records the default page as CurrentPage, which InitialLoad
		/// checks, and the current server time as ViewDate, which InitialLoad shows in the date and
		/// time boxes.
		/// </summary>
		public override Result InitView() {
			Result oResult = Result.Success;
			SaveStateValue("CurrentPage", rm_DefaultPage);
			DateTime oViewDate = ServerApplication.GetDateNow();
			// Rebuilds the server time from its parts down to milliseconds and stores the result
			// as the default view time.
			DateTime oDefaultViewTime = new DateTime(oViewDate.Year, oViewDate.Month, oViewDate.Day,
				oViewDate.Hour, oViewDate.Minute, oViewDate.Second, oViewDate.Millisecond);
			SaveStateValue("ViewDate", oDefaultViewTime);
			oResult = this.SetViewPage(this.PageUrl);
			return oResult;
		}
		///<summary>
		/// Initialize the components will use.
		///</summary>
		protected override Result SetDefaultValues() {
			// Components are only registered when the base setup succeeds; the two flags at the
			// end are set either way.
			Result oResult = base.SetDefaultValues();
			if (oResult.IsSuccess) {
				if (CurrentUser.HasLicense("Materials Management")) {
					// These collections are registered by moniker string, while the rest of the
					// method creates each component first and then adds the instance.
					CompList.Add("Welririx.Inventory.MaterialsManagement.PurchaseOrderLineItemCollection", m_PURCHASEORDERS);
					CompList.Add("Welririx.Inventory.MaterialsManagement.PurchaseOrderRequestCollection", m_REQUISITIONS);
					CompList.Add("Welririx.WorkManagement.WorkOrderCollection", m_WORKORDERS);
				}
				//employee manager.
				IEmployeeManager iemp=(IEmployeeManager)NewComponent(rm_EmployeeManagerMoniker);
				CompList.Add(iemp,rm_EmployeeManagerBind);

				//Employee leave manager
				//these are used for fleet schedules, plant schedules, and a few others that use employee schedules
				IEmployeeScheduleCollection iemps=(IEmployeeScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.EmployeeScheduleCollection");
				CompList.Add(iemps,rm_EmpScheduleBind);
				IEmployeeScheduleCollection iempsWO=(IEmployeeScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.EmployeeScheduleCollection");
				CompList.Add(iempsWO,rm_EmpWOAssignedBind);
				IEmployeeScheduleCollection iempsGP=(IEmployeeScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.EmployeeScheduleCollection");
				CompList.Add(iempsGP,rm_EmpGPAssignedBind);
				IEmployeeScheduleCollection iempsSR=(IEmployeeScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.EmployeeScheduleCollection");
				CompList.Add(iempsSR,rm_EmpSRAssignedBind);				
				//Fleet Equipment Schedules
				IFleetEquipmentScheduleCollection ifeql=(IFleetEquipmentScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.FleetEquipmentScheduleCollection");
				CompList.Add(ifeql,rm_FeqScheduleBind);
				IFleetEquipmentScheduleCollection ifeqlWO=(IFleetEquipmentScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.FleetEquipmentScheduleCollection");
				CompList.Add(ifeqlWO,rm_FeqWOAssignedBind);
				IFleetEquipmentScheduleCollection ifeqlGP=(IFleetEquipmentScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.FleetEquipmentScheduleCollection");
				CompList.Add(ifeqlGP,rm_FeqGPAssignedBind);
				IFleetEquipmentScheduleCollection ifeqlSR=(IFleetEquipmentScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.FleetEquipmentScheduleCollection");
				CompList.Add(ifeqlSR,rm_FeqSRAssignedBind);				
				//Plant Equipment Schedules
				IPlantEquipmentScheduleCollection iplql=(IPlantEquipmentScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.PlantEquipmentScheduleCollection");
				CompList.Add(iplql,rm_PeqScheduleBind);
				IPlantEquipmentScheduleCollection iplqlWO=(IPlantEquipmentScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.PlantEquipmentScheduleCollection");
				CompList.Add(iplqlWO,rm_PeqWOAssignedBind);
				IPlantEquipmentScheduleCollection iplqlGP=(IPlantEquipmentScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.PlantEquipmentScheduleCollection");
				CompList.Add(iplqlGP,rm_PeqGPAssignedBind);
				IPlantEquipmentScheduleCollection iplqlSR=(IPlantEquipmentScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.PlantEquipmentScheduleCollection");
				CompList.Add(iplqlSR,rm_PeqSRAssignedBind);
				//Vehicle Schedules
				IVehicleScheduleCollection ivql=(IVehicleScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.VehicleScheduleCollection");
				CompList.Add(ivql,rm_VehScheduleBind);
				//Labor Costs
				ILaborCostCollection iwolc=(ILaborCostCollection)NewComponent("Welririx.WorkManagement.LaborCostCollection");
				CompList.Add(iwolc,rm_WOLaborCostBind);
				IGroupProjectLaborCostCollection igplc=(IGroupProjectLaborCostCollection)NewComponent("Welririx.WorkManagement.GroupProjectLaborCostCollection");
				CompList.Add(igplc,rm_GPLaborCostBind);
				ILaborInspectionCostCollection iinspLabourCost=(ILaborInspectionCostCollection)NewComponent("Welririx.CRM.LaborInspectionCostCollection");
				CompList.Add(iinspLabourCost,rm_SRLaborCostBind);
				//employee leave costs
				IEmployeeLeaveCollection iwoelc=(IEmployeeLeaveCollection)NewComponent("Welririx.Resources.EmployeeLeaveCollection");
				CompList.Add(iwoelc, rm_EmployeeLeaveBind);
				//employee others costs
				IEmployeeOtherCollection iwoeoc=(IEmployeeOtherCollection)NewComponent("Welririx.Resources.EmployeeOtherCollection");
				CompList.Add(iwoeoc, rm_EmployeeOtherBind);
				//fleet equipment costs
				IFleetEquipmentCostCollection iwofec=(IFleetEquipmentCostCollection)NewComponent("Welririx.WorkManagement.FleetEquipmentCostCollection");
				CompList.Add(iwofec,rm_WOFeqCostBind);
				IGroupProjectFleetEquipmentCostCollection igpfec=(IGroupProjectFleetEquipmentCostCollection)NewComponent("Welririx.WorkManagement.GroupProjectFleetEquipmentCostCollection");
				CompList.Add(igpfec,rm_GPFeqCostBind);
				IFleetEquipmentInspectionCostCollection iinspFleetCost=(IFleetEquipmentInspectionCostCollection)NewComponent("Welririx.CRM.FleetEquipmentInspectionCostCollection");
				CompList.Add(iinspFleetCost,rm_SRFeqCostBind);
				//plant equipment costs
				IPlantEquipmentCostCollection iwopec=(IPlantEquipmentCostCollection)NewComponent("Welririx.WorkManagement.PlantEquipmentCostCollection");
				CompList.Add(iwopec,rm_WOPeqCostBind);
				IGroupProjectPlantEquipmentCostCollection igppec=(IGroupProjectPlantEquipmentCostCollection)NewComponent("Welririx.WorkManagement.GroupProjectPlantEquipmentCostCollection");
				CompList.Add(igppec,rm_GPPeqCostBind);
				IPlantEquipmentInspectionCostCollection iinspPlantCost=(IPlantEquipmentInspectionCostCollection)NewComponent("Welririx.CRM.PlantEquipmentInspectionCostCollection");
				CompList.Add(iinspPlantCost,rm_SRPeqCostBind);
				//vehicle costs
				IVehicleCostCollection iwovc=(IVehicleCostCollection)NewComponent("Welririx.WorkManagement.VehicleCostCollection");
				CompList.Add(iwovc,rm_WOVehCostBind);
				IGroupProjectVehicleCostCollection igpvc=(IGroupProjectVehicleCostCollection)NewComponent("Welririx.WorkManagement.GroupProjectVehicleCostCollection");
				CompList.Add(igpvc,rm_GPVehCostBind);
				IVehicleInspectionCostCollection iinspVehCost=(IVehicleInspectionCostCollection)NewComponent("Welririx.CRM.VehicleInspectionCostCollection");
				CompList.Add(iinspVehCost,rm_SRVehCostBind);

				//work orders
				CompList.Add("Welririx.WorkManagement.WorkOrderCollection",rm_WorkOrdersBind);
			}
			// Reset on every default setup; RetrieveStateSettings restores the saved value on
			// later requests.
			m_bHide_GP_WOs = false;
			TrustedUsersVisible = true;

			return oResult;
		}

		protected override Result InitialLoad() {
			Result oResult = Result.Success;
			// Set by InitView; when it is missing or names another page, only the user and
			// container steps run and the date, supervisor and tree setup are skipped.
			string sCurrentPage = (string)this.GetStateValue("CurrentPage");

			//to save for ucc for other panels
			rm_AppletUser = this.AppletUser;

			//get the handle on the ucc
			//used in multiple places
			UserControlContainer ucc = (UserControlContainer)FindControl(UCCInfo);
			if (ucc != null) {
				this.ClearStateValue("uccValue");
				this.SaveStateValue("uccValue", ucc);
			}

			if (sCurrentPage != null) {
				if (sCurrentPage.Equals(rm_DefaultPage)) {
					// Casts straight to DateTime, so ViewDate must have been saved by InitView
					// before this branch runs.
					DateTime oQueryDate = (DateTime)this.GetStateValue("ViewDate");
					EditBox oEditDate = (EditBox)FindControl("ebDate");
					// Copies the stored view time down to milliseconds; the date box shows its
					// short date form and the time box its short time form.
					DateTime oDefaultViewTime = new DateTime(oQueryDate.Year, oQueryDate.Month, oQueryDate.Day,
						oQueryDate.Hour,oQueryDate.Minute,oQueryDate.Second,oQueryDate.Millisecond);
					if (oEditDate != null) {
						oEditDate.Text = oDefaultViewTime.ToShortDateString();
					}
					EditBox oEditTime = (EditBox)FindControl("ebTime");
					if (oEditTime != null) {
						oEditTime.Text = oDefaultViewTime.ToShortTimeString();
					}
					//now do the supervisors listing...
					oResult += this.BuildDDBSupervisors();

					oResult += LoadChildNodes(IDS_NODE_ROOT, m_sCurrentUser);
					
				}
			}
			return oResult;
		}

		protected override Result InitialLoad(string id) {
			Result oResult= Result.Success;

			if (id != null) {
				Image oImage = (Image)FindControl("DefaultImage");
				if (oImage != null) {
					IEmployee iemp=(IEmployee)NewComponent(rm_EmployeeMoniker);

					string data = this.VContext.Data;
					int selIndex = data.IndexOf("sel:@Emp.")+9;
					int endIndex = data.IndexOf("@;", selIndex);
					string newEmpID = data.Substring(selIndex, endIndex-selIndex);
					iemp.EmployeeID = newEmpID;

					oResult = iemp.LoadByID();
				}
			}
			return oResult;
		}

		/// <summary>
		/// Each field saved here must also be read in RetrieveStateSettings and cleared in
		/// CleanUpStateSettings, or its value goes missing or lingers in state.
		/// </summary>
		protected override void SaveStateSettings() {
			base.SaveStateSettings();
			SaveStateValue("m_sCurrentUser", m_sCurrentUser);
			SaveStateValue("m_bInquireOnly", m_bInquireOnly);
			SaveStateValue("m_sResourceId", m_sResourceId);
			SaveStateValue("m_iViewRange_GP", m_iViewRange_GP);
			SaveStateValue("m_iViewRange_WO", m_iViewRange_WO);
			SaveStateValue("m_iViewRange_SR", m_iViewRange_SR);
			SaveStateValue("m_bHide_GP_WOs", m_bHide_GP_WOs);
			SaveStateValue("m_ResourceType", m_ResourceType);
			SaveStateValue("m_ResourceID", m_ResourceID);
		}

		protected override Result RetrieveStateSettings() {
			Result oResult= base.RetrieveStateSettings();
			m_sCurrentUser = GetStateValue<string>("m_sCurrentUser");
			m_bInquireOnly = GetStateValue<bool>("m_bInquireOnly");
			m_sResourceId = GetStateValue<string>("m_sResourceId");
			m_iViewRange_WO = GetStateValue<int>("m_iViewRange_WO");
			m_iViewRange_GP = GetStateValue<int>("m_iViewRange_GP");
			m_iViewRange_SR = GetStateValue<int>("m_iViewRange_SR");
			m_bHide_GP_WOs = GetStateValue<bool>("m_bHide_GP_WOs");
			m_ResourceType = GetStateValue<string>("m_ResourceType");
			m_ResourceID = GetStateValue<string>("m_ResourceID");
			return oResult;
		}

		protected override void CleanUpStateSettings() {
			base.CleanUpStateSettings();
			// Removes the session table of tree node IDs, checking both the session and the entry
			// so a missing session or key is skipped.
			if ((VContext.Session != null) && (VContext.Session["htTreeNodeIds"] != null)) {
				VContext.Session.Remove("htTreeNodeIds");
			}
			this.ClearStateValue("CurrentPage");
			this.ClearStateValue("CurrentAction");
			//the sub grid info
			this.ClearStateValue("CurrentGrid");
			this.ClearStateValue("ViewDate");
			// Besides the field keys, this clears page-level values such as the container handle,
			// the view date and the selected employee and equipment IDs.
			this.ClearStateValue("uccValue");
			this.ClearStateValue("_EmpId");
			this.ClearStateValue("_EquipId");
			this.ClearStateValue("_EquipType");

			ClearStateValue("m_sCurrentUser");
			ClearStateValue("m_bInquireOnly");
			ClearStateValue("m_sResourceId");
			ClearStateValue("m_iViewRange_WO");
			ClearStateValue("m_iViewRange_GP");
			ClearStateValue("m_iViewRange_SR");
			ClearStateValue("m_bHide_GP_WOs");
			ClearStateValue("m_ResourceType");
			ClearStateValue("m_ResourceID");
			this.ClearStateValue("TrustedUsersVisible");
		}

		#region web method related rules

		#region employee related & supervisor
		/// <summary>
		/// Event handler for the employee popup opened by RuleAddEmp; it expects a GridState as the
		/// first argument and does nothing for any other input. Each selected employee gets a fresh
		/// manager object. One whose loaded key is above 2 gets a duplicate or already-assigned
		/// message instead of being saved; every other one is assigned to m_sCurrentUser as both
		/// manager and current manager and saved.
		/// </summary>
		public Result OnAddEmployee(params object[] obj) {
			Result oResult = Result.Success;
			// to get the employee ID
			ArrayList EmployeesToAdd = new ArrayList();
			if ((obj.Length>0)&&(obj[0] is GridState)) {
				GridState gsdEmployees = (GridState)obj[0];
				EmployeesToAdd = GetSelectedEmployeeKeys(gsdEmployees);
				if (EmployeesToAdd != null && EmployeesToAdd.Count > 0) {
					foreach (string sEmployeeID in EmployeesToAdd) {
						IEmployeeManager oEmployeeMngr = (IEmployeeManager)NewComponent(rm_EmployeeManagerMoniker);
						if (oEmployeeMngr != null) {
							// load the employee's info
							oEmployeeMngr.Employee.EmployeeID = sEmployeeID;
							// The result is overwritten for each employee, so only the last
							// employee processed decides whether the tree refresh below runs.
							oResult = oEmployeeMngr.Load();

							// i feel that if the employee is already managed by someone, should error out
							if (oEmployeeMngr.EmployeeManagerKey > 2) {

								string sMessage = "";
								// The same manager gets the DuplicateEmployee message; another
								// manager gets AlreadyAssigned, formatted with that manager's
								// employee ID.
								if (oEmployeeMngr.Manager.EmployeeID == m_sCurrentUser) {
									//nothing to do, its added already
									sMessage = "";
									this.LoadLocalString(ref sMessage, "DuplicateEmployee");
									
								}
								else {
									oResult += this.LoadLocalString(ref sMessage, "AlreadyAssigned", oEmployeeMngr.Manager.EmployeeID);
								}
								// if this has a manager, then it shouldn't be added
								Page.AddCommand(new CmdSetPageLevelMsg("", sMessage, false));
							}
							else {
								// everything okay
								oEmployeeMngr.Manager.EmployeeID = m_sCurrentUser;
								oEmployeeMngr.CurrentManager.EmployeeID = m_sCurrentUser;
								oResult = ResourcesManagerBaseMethods.AddTransaction(oEmployeeMngr);
							}
						}
					}
					// Resets the Employees tree node and reloads its children so newly assigned
					// employees show up; the reload only runs when the reset command was added.
					if (oResult.IsSuccess) {
						string sNodeID="Employees";
						oResult = Page.AddCommand(new CmdResetNode(IDS_ResoucesManager_Tree, sNodeID));
						if (oResult.IsSuccess) {
							oResult = LoadChildNodes(sNodeID, m_sCurrentUser);
						}
					}
				}
			}
			return oResult;
		}

		/// <summary>
		/// Collects one employee ID per selected row from the first cell whose column has an ID and
		/// is bound to "EmployeeID"; rows without such a cell add nothing, and an empty selection
		/// returns an empty list.
		/// </summary>
		public ArrayList GetSelectedEmployeeKeys(GridState Grid) {
			ArrayList employeeKeys = new ArrayList();
				if (Grid.SelectedRows.Count>0) {
					foreach (GridState.GridRow gridRow in Grid.SelectedRows) {
						foreach (GridState.GridCell gridCell in gridRow.Cells) {
							if ((gridCell.Column.ID != null) && gridCell.Column.Bind.CompareTo("EmployeeID") == 0) {
								employeeKeys.Add(gridCell.Value.ToString());
								break;
							}
						}
					}
				}
			return employeeKeys;
		}

		#endregion

		#region add equipment methods
		/// <summary>
		/// Picks the popup from the first dot-separated part of the clicked tree node ID, so a node
		/// "X.7" is routed by "X". Fleet equipment, plant equipment and vehicle nodes each open
		/// their own popup with the current user; any other node leaves the result at Success and
		/// does nothing.
		/// </summary>
		public Result RuleAddEquip() {
			Result oResult = Result.Success;
			TreeSelectionState tssTree = GetControlValue(IDS_ResoucesManager_Tree) as TreeSelectionState;
			string nodeName = tssTree.ActionNodeId;
			string[] strNodeList=nodeName.Split('.');
			string strNode = strNodeList[0];
			switch (strNode) {
				case IDS_NODE_FLEETEQUIP:
					//fleet equip popup
					oResult = CallChildApplet("Welririx.ResourcesManager.FleetEquipPopApplet", null, m_sCurrentUser);
					break;
				case IDS_NODE_PLANTEQUIP:
					//plant equip popup
					oResult = CallChildApplet("Welririx.ResourcesManager.PlantEquipPopApplet", null, m_sCurrentUser);
					break;
				case IDS_NODE_VEHICLE:
					//vehicle popup
					oResult = CallChildApplet("Welririx.ResourcesManager.VehiclePopApplet", null, m_sCurrentUser);
					break;
			}
			return oResult;
		}

		public Result RuleAddStockArea() {
			Result oResult = Result.Success;
			// Opens the stock area popup with OnAddStockArea as its callback, so the stock area is
			// added when the popup returns.
			oResult = CallChildApplet("Welririx.Inventory.Setup.StockAreaPopupApplet", new EventDelegate(OnAddStockArea), true);
			return oResult;
		}

		//delete the stockarea from the uccInformation 
		public Result RuleDeleteStockArea() {
			Result oResult = Result.Success;
			GridState gsStockAreaState = (GridState)GetControlValueContaining("gdStockAreaInfo");
			if (gsStockAreaState != null && gsStockAreaState.DeletedKeys.Count > 0) {
				int iStockAreaKey = Converter.CastToInt(gsStockAreaState.DeletedKeys[0]);
				IStockAreaManager isarmngr = (IStockAreaManager)NewComponent(rm_StockAreaManagerMoniker);
				DBOperativeCollection dbOps = new DBOperativeCollection();
				dbOps.Add(new IDOperativeByCommonID("ResourcesManager", "StockAreaManager.Manager.EmployeeID",
					ComparisonOperator.EqualsTo, m_sCurrentUser));
				dbOps.Add(new IDOperativeByCommonID("ResourcesManager", "StockAreaManager.StockArea.StockAreaKey",
					ComparisonOperator.EqualsTo, iStockAreaKey));
				oResult += isarmngr.Load(dbOps);
				if (oResult.IsSuccess && !oResult.IsNoDataFound) {
					oResult += ResourcesManagerBaseMethods.DeleteTransaction(isarmngr);
				}
				if (oResult.IsSuccess) {
					oResult += Page.AddCommand(new CmdTreeDeleteNode(IDS_ResoucesManager_Tree, "Stock Area."+isarmngr.StockArea.StockArea));
				}
			}
			return oResult;

		}

		#endregion

		#region rule add employee
		/// <summary>
		/// Opens the employee popup with OnAddEmployee as its callback, which receives the popup's
		/// grid state.
		/// </summary>
		public Result RuleAddEmp() {
			Result oResult = Result.Success;
			oResult = CallChildApplet("Welririx.ResourcesManager.Scheduling.EmployeePopupApplet", new EventDelegate(OnAddEmployee));
			return oResult;
		}

		#endregion

		#endregion
	}
}
