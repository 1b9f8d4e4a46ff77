/*
 * Takes the node picked in the resource tree and shows the matching view in the information pane.
 * Also moves the day being viewed and refills the bound cost collections with the charges booked
 * on that day. The day is kept as the state value "ViewDate": LoadDate and SetViewDate write it,
 * and every time-breakdown method reads it by casting it straight to DateTime, so it must be saved
 * before any of them runs. The bound collections are fetched from CompList by their IDs and used
 * at once, so they must already be registered there. Each day change also calls ResetAllNodes and
 * shows the empty pane, so the open views are built again for the new day.
 */
namespace Welririx.ResourcesManager{
	using System;
	using System.Data;
	using Welririx.Core;
	using Welririx.Core.Business;
	using Welririx.Core.Data;
	using Welririx.Inventory;
	using Welririx.UI.Web.Controls;
    using Welririx.WorkManagement;
	using Welririx.CRM;
	using Welririx.Resources;


    public partial class ResourcesManagerBrowserApplet : ResourcesManagerBase{

		#region Methods
		/// <summary>
		/// Uses the first segment of the dotted node id as the root: "Employees.123" gives
		/// "Employees", so the employee branch runs. A root that matches no case falls through and
		/// returns Success. Any exception is shown through OpenErrorBox, and r is then returned as
		/// it stood when the throw happened.
		/// </summary>
		private Result UpdateInfoPanel(string sNodeId,string sCurrentUser)
		{
			Result r = Result.Success;
			try
			{
				string[] saNodeId = sNodeId.Split('.');
				string sRootNode = saNodeId[0];
				
				// Read only by the three equipment root branches. If the state holds nothing,
				// reading ClientID throws, and the catch below handles it.
				UserControlContainer uccInformation = (UserControlContainer)GetStateValue("uccValue");
				// Only some branches pass their Result back to the caller. The employee, group
				// project, service and stock area views return Success here whatever their own
				// outcome.
				switch(sRootNode)
				{
					case "Employees":
						EmployeeSwapView(sNodeId,m_sCurrentUser);
						break;
					case "Work Orders":
						r = WorkOrdersSwapView(sNodeId,sCurrentUser);
						break;
					case IDS_NODE_GP:
						GroupProjectSwapView(sNodeId,sCurrentUser);
						break;
					case IDS_NODE_SERVICE:
						ServicesSwapView(sNodeId,sCurrentUser);
						break;
					case IDS_NODE_FLEETEQUIP:
						//if user clicking root node
						if(saNodeId.Length == 1)
						{
							// Cuts PagePath just before the applet folder name and drops one more
							// character, which is taken to be the separator. For a path
							// "/site/X/rm" with folder "X", IndexOf gives 6 and Substring(0,5)
							// yields "/site". If the folder name is absent, IndexOf gives -1 and
							// Substring throws, which ends in the catch.
							string svpath	= 	PagePath.Substring(0,PagePath.IndexOf(IDS_APPLET_FOLDER)-1);
							svpath += IDS_CONST_USERCONTROLS_FLEET_PATH;											
							IFleetEquipmentManagerCollection	ctlFleet				= (IFleetEquipmentManagerCollection)NewComponent("Welririx.ResourcesManager.FleetEquipmentManagerCollection");
							// The equipment component list is set up before the view swap. A
							// failure breaks out first, so the pane keeps its old view.
							r = SetEquipCompList(ctlFleet,sCurrentUser);
							if(!r.IsSuccess)
								break;		
							r = SwapView(uccInformation.ClientID,svpath);
							// The same stop when the view can't be swapped in, so no grid is set up
							// on the old view.
							if(!r.IsSuccess)
								break;
							// The grid is built for fleet equipment and respects the inquire-only
							// flag. A loan status column is then added to the "gResourceEquipment"
							// grid, and both results are combined.
							r = SetEquipGrid(IDS_Fleet,m_bInquireOnly);
							r += AddGridColumnLoanStatus("gResourceEquipment");
						}
							//if user is clicking an item
						else
						{
							sNodeId.ToUpper();
							// Any deeper node is an individual item. Its full id goes to
							// EquipmentSwapView together with the root constant, which tells which
							// kind of equipment it is.
							EquipmentSwapView(sNodeId,IDS_NODE_FLEETEQUIP);
						}
						break;
					// Follows the same order as the fleet branch, for plant equipment: build the
					// component list, swap the view, then set up the grid.
					case IDS_NODE_PLANTEQUIP:
						//if user clicking root node
						if(saNodeId.Length ==1)
						{
							IPlantEquipmentManagerCollection	ctlPlant				= (IPlantEquipmentManagerCollection)NewComponent("Welririx.ResourcesManager.PlantEquipmentManagerCollection");
							string svpath	= 	PagePath.Substring(0,PagePath.IndexOf(IDS_APPLET_FOLDER)-1);
							svpath += IDS_CONST_USERCONTROLS_PLANT_PATH;
							r = SetEquipCompList(ctlPlant,sCurrentUser);
							if(!r.IsSuccess)
								break;		
							r = SwapView(uccInformation.ClientID,svpath);
							if(!r.IsSuccess)
								break;
							r = SetEquipGrid(IDS_Plant,m_bInquireOnly);
							r += AddGridColumnLoanStatus("gResourceEquipment");
						}
							//if user is clicking an item
						else
						{
							sNodeId.ToUpper();
							EquipmentSwapView(sNodeId,IDS_NODE_PLANTEQUIP);
						}
						break;
					// Follows the same order as the fleet branch, for vehicles, with the vehicle
					// collection and user-control path.
					case IDS_NODE_VEHICLE:
						//if user clicking root node
						if(saNodeId.Length ==1)
						{
							IVehicleManagerCollection	ctlVeh				= (IVehicleManagerCollection)NewComponent("Welririx.ResourcesManager.VehicleManagerCollection");
							string svpath	= 	PagePath.Substring(0,PagePath.IndexOf(IDS_APPLET_FOLDER)-1);
							svpath += IDS_CONST_USERCONTROLS_VEHICLE_PATH;	
							r = SetEquipCompList(ctlVeh,sCurrentUser);
							if(!r.IsSuccess)
								break;		
							r = SwapView(uccInformation.ClientID,svpath);
							if(!r.IsSuccess)
								break;
							r = SetEquipGrid(IDS_Vehicle,m_bInquireOnly);
							r += AddGridColumnLoanStatus("gResourceEquipment");
						}
							//if user is clicking an item
						else
						{
							sNodeId.ToUpper();
							EquipmentSwapView(sNodeId,IDS_NODE_VEHICLE);
						}
						break;
					case IDS_NODE_INSPECTION:
						// Inspection and trusted-supervisor results are added to r, so their
						// failures reach the caller.
						r += InspectionSwapView(sNodeId,m_sCurrentUser);
						break;
					case  IDS_NODE_STOCKAREA:
						StockAreaSwapView(sNodeId,m_sCurrentUser);
						break;
					case IDS_NODE_TRUSTEDSUP:
						r += TrustedSupervisorSwapView(sNodeId);
						break;
				}
			}
			catch(Exception ex)
			{				
					OpenErrorBox(ex);
			}
			return r;
		}

		/// <summary>
		/// Loads every issue transaction of one stock area and registers the collection in CompList
		/// under "IssueTransCollection". For the id "X.A.B.P", sInfo is "A" and the stock area is
		/// "B". With three segments, both take the middle value.
		/// </summary>
		private Result GetIssueTrans(string sNodeId){
			Result r = Result.Success;
			string[] saNodeId = sNodeId.Split('.');
			// Requires at least two segments; a root id with no dot throws
			// IndexOutOfRangeException. The segment before the part number is the stock area.
			string sInfo = saNodeId[1];
			string sStockArea = saNodeId[saNodeId.Length-2];
			// The collection of an earlier call is removed before the new one is added; removal runs
			// only when the lookup finds an entry.
			IIssueTransactionCollection issueTransactions = (IIssueTransactionCollection)CompList.GetByID("IssueTransCollection");
			if(issueTransactions != null)
				CompList.Remove(issueTransactions,"IssueTransCollection");
			// The collection is added to CompList even when the load fails, so the registered
			// entry can be empty.
			issueTransactions = (IIssueTransactionCollection)NewComponent("Welririx.Inventory.IssueTransactionCollection");
			DBOperativeCollection issueFilter = new DBOperativeCollection();
			issueFilter.Add(new IDOperativeByCommonID("Inventory","IssueTransaction.StockInformation.StockArea.StockArea",ComparisonOperator.Equal,sStockArea));
			r += issueTransactions.Load(issueFilter);
			CompList.Add(issueTransactions,"IssueTransCollection");
			return r;
		}

		/// <summary>
		/// Takes the date typed into "ebDate" as the new viewed day. A null value or the
		/// NullDefault sentinel leaves everything unchanged. Any other value must be a boxed
		/// DateTime, or the cast throws.
		/// </summary>
		public Result LoadDate()
		{
			Result r = Result.Success;
			object oDate = GetControlValue("ebDate");
			if((oDate != null) && ((DateTime)oDate != NullDefault.DateTimeDefault))
			{
				SaveStateValue("ViewDate",(DateTime)oDate);
				// Open nodes are reset and the pane is blanked, so no view built for the old day
				// stays on screen.
				r+= ResetAllNodes();
				r+= SwapView("uccInformation",PagePath + "/ResourcesManagerNoInfo.ascx");
			}
			return r;
		}

		/// <summary>
		/// Moves the viewed day one day forward when blnAddDate is true, otherwise one day back.
		/// For 31 January, forward gives 1 February, because AddDays crosses month and year ends.
		/// "ViewDate" must already hold a DateTime.
		/// </summary>
		public Result SetViewDate(bool blnAddDate)
		{
			Result r = Result.Success;
			DateTime dtCurrDate = (DateTime)GetStateValue("ViewDate");
			ClearStateValue("ViewDate");
			DateTime dt = dtCurrDate;
			if(blnAddDate == true)
				dt = dtCurrDate.AddDays(1);
			else
				dt = dtCurrDate.AddDays(-1);
			// Copies each date and time part into a new value, and only the short date form is
			// shown in the box. The unchanged dt is what gets stored back into state.
			DateTime dt0 = new DateTime(dt.Year,dt.Month,dt.Day,dt.Hour,dt.Minute,dt.Second,dt.Millisecond);
			SetControlValue("ebDate",dt0.ToShortDateString());
			SaveStateValue("ViewDate",dt);
			r+= ResetAllNodes();
			r+= SwapView("uccInformation",PagePath + "/ResourcesManagerNoInfo.ascx");
			return r;
		}

		/// <summary>
		/// Does not change the tree directly. It queues client commands on the page: a reset for
		/// each root node the user is licensed for, and the context menu for the Employees node.
		/// </summary>
		private Result ResetAllNodes()
		{
			Result r = Result.Success;
			r += Page.AddCommand(new CmdResetNode(IDS_ResoucesManager_Tree,"Employees"));
			// The Employees menu follows the trust of the supervisor now shown, as LoadRootNodes builds it.
			MenuCommandCollection mcEmployees = new MenuCommandCollection();
			if (!m_bInquireOnly)
			{
				mcEmployees.Add(new MenuCommand(AddEmployeeList(), "OnAddListRule"));
				mcEmployees.Add(new MenuCommand(EmployeeCalendarViewer(), "OpenEmployeeCalendar"));
			}
			r += Page.AddCommand(new CmdAddTreeContextMenuCommands(IDS_ResoucesManager_Tree, "Employees", true, mcEmployees));
			// Asset Fleet licensing controls both the fleet equipment node and the vehicle node.
			if(CurrentUser.HasLicense("Asset Fleet"))
				r += Page.AddCommand(new CmdResetNode(IDS_ResoucesManager_Tree,IDS_NODE_FLEETEQUIP));
			if(CurrentUser.HasLicense("Asset Plant"))
				r += Page.AddCommand(new CmdResetNode(IDS_ResoucesManager_Tree,IDS_NODE_PLANTEQUIP));
			if(CurrentUser.HasLicense("Inventory Control"))
				r += Page.AddCommand(new CmdResetNode(IDS_ResoucesManager_Tree,IDS_NODE_STOCKAREA));
			if(CurrentUser.HasLicense("Asset Fleet"))
				r += Page.AddCommand(new CmdResetNode(IDS_ResoucesManager_Tree,IDS_NODE_VEHICLE));
			if(CurrentUser.HasLicense("Work Management"))
			{
				r += Page.AddCommand(new CmdResetNode(IDS_ResoucesManager_Tree,"Work Orders"));
				r += Page.AddCommand(new CmdResetNode(IDS_ResoucesManager_Tree,IDS_NODE_GP));
			}
			if(CurrentUser.HasLicense("Customer Service"))
				r += Page.AddCommand(new CmdResetNode(IDS_ResoucesManager_Tree,IDS_NODE_SERVICE));
			if(CurrentUser.HasLicense("Asset Management"))
				r += Page.AddCommand(new CmdResetNode(IDS_ResoucesManager_Tree,IDS_NODE_INSPECTION));
			// TrustedUsersVisible records whether the trusted supervisors node exists. A delete is
			// queued only then, and the node is added back only when the shown user is the applet
			// user.
			if(TrustedUsersVisible)
			{
				r += Page.AddCommand(new CmdTreeDeleteNode(IDS_ResoucesManager_Tree,IDS_NODE_TRUSTEDSUP));
				TrustedUsersVisible = false;
			}
			if(m_sCurrentUser == AppletUser)
			{
				Welririx.UI.Web.Controls.TreeNodeWeb trustedSupNode = new Welririx.UI.Web.Controls.TreeNodeWeb(IDS_NODE_TRUSTEDSUP,NodeTrustedSupervisors());
				// "none" is passed as the icon URL for this node.
				trustedSupNode.IconUrl = "none";
				trustedSupNode.ContextMenu.Add(new MenuCommand(AddTrustedSupervisorList(), "OnAddListRule"));
				r += Page.AddCommand(new CmdAddTreeNode(IDS_ResoucesManager_Tree,IDS_NODE_ROOT,trustedSupNode));
				TrustedUsersVisible = true;
			}
			return r;
		}


		/// <summary>
		/// Fills three bound collections for one plant equipment unit: work order costs, group
		/// project costs and service request inspection costs. Each is cleared first. A bound
		/// collection then keeps only the charges whose date matches ViewDate. Dates are compared
		/// as short date strings, so a charge at 14:30 on the viewed day matches and the time is
		/// ignored. sID goes through Convert.ToInt32, so non-numeric text throws a FormatException.
		/// </summary>
		private Result SetPlantEquipTimeBKGrids(DataSet ds, string sID)
		{
			Result r = Result.Success;
			string sGridName = GetDecoratedName("gd_EquipTimeBreakdown");
			Grid lcGrid = (Grid)FindControl(sGridName);
			DateTime dtCurr = (DateTime)GetStateValue("ViewDate");
			IPlantEquipmentCostCollection peWOCost = (IPlantEquipmentCostCollection)NewComponent("Welririx.WorkManagement.PlantEquipmentCostCollection");
			peWOCost.EquipmentUnit = Convert.ToInt32(sID);
			r = peWOCost.Load();
			IPlantEquipmentCostCollection ddLabCosts = (IPlantEquipmentCostCollection)CompList.GetByID(rm_WOPeqCostBind);
			r += ddLabCosts.Clear();
			// Here filtering depends on the loaded count, not on r. The group project and
			// inspection blocks below run whatever the work order load returned.
			if(peWOCost.Count > 0)
			{
				foreach(IPlantEquipmentCost wOCt in peWOCost)
				{
				    DateTime dtTemp = wOCt.ChargeDateTime;
					if(dtTemp.ToShortDateString() == dtCurr.ToShortDateString() )
						r += ddLabCosts.Add(wOCt);
				}
			}
			//Group projects.
			{
				IGroupProjectPlantEquipmentCostCollection ddGPLabCosts = (IGroupProjectPlantEquipmentCostCollection)CompList.GetByID(rm_GPPeqCostBind);
				r += ddGPLabCosts.Clear();
				{
					IGroupProjectPlantEquipmentCostCollection peWOCostGP = (IGroupProjectPlantEquipmentCostCollection)NewComponent("Welririx.WorkManagement.GroupProjectPlantEquipmentCostCollection");
					peWOCostGP.EquipmentUnit = Convert.ToInt32(sID);
					r += peWOCostGP.Load();
					if(peWOCostGP.Count > 0)
					{
						foreach(IGroupProjectPlantEquipmentCost wOCt in peWOCostGP)
						{
							DateTime dtTemp = wOCt.ChargeDateTime;
							if(dtTemp.ToShortDateString() == dtCurr.ToShortDateString() )
								r += ddGPLabCosts.Add(wOCt);
						}
					}
				}
				//Service Requests.
				{
				IPlantEquipmentInspectionCostCollection ddLabCostsIns = (IPlantEquipmentInspectionCostCollection)CompList.GetByID(rm_SRPeqCostBind);
				r += ddLabCostsIns.Clear();
				{
					IPlantEquipmentInspectionCostCollection peWOCostSR = (IPlantEquipmentInspectionCostCollection)NewComponent("Welririx.CRM.PlantEquipmentInspectionCostCollection");
					peWOCostSR.EquipmentUnit = Convert.ToInt32(sID);
					r += peWOCostSR.Load();
					if(peWOCostSR.Count > 0)
					{
						foreach(IPlantEquipmentInspectionCost wOCt in peWOCostSR)
						{
							// Inspection costs are matched on their start time,
							// ChargeDateTimeStart, not on a single charge time.
							if(wOCt.ChargeDateTimeStart.ToShortDateString() == dtCurr.ToShortDateString() )
								r += ddLabCostsIns.Add(wOCt);
						}
					}
				}
				}
			}
			return r;
		}

		/// <summary>
		/// Does the same three-way fill as the plant method, for one vehicle. Here the Clear and
		/// Add results are not added to r, so only the load results are returned.
		/// </summary>
		private Result SetVehicleTimeBKGrids(DataSet ds, string sID)
		{
			Result r = Result.Success;
			string sGridName = GetDecoratedName("gd_EquipTimeBreakdown");
			Grid lcGrid = (Grid)FindControl(sGridName);
			DateTime dtCurr = (DateTime)GetStateValue("ViewDate");
			IVehicleCostCollection vWOCost = (IVehicleCostCollection)NewComponent("Welririx.WorkManagement.VehicleCostCollection");
			IVehicleCostCollection ddLabCosts = (IVehicleCostCollection)CompList.GetByID(rm_WOVehCostBind);;
			vWOCost.Vehicle = Convert.ToInt32(sID);
			r = vWOCost.Load();
			ddLabCosts.Clear();
			if(vWOCost.Count > 0)
			{
				foreach(IVehicleCost wOCt in vWOCost)
				{
				    DateTime dtTemp = wOCt.ChargeDateTime;
					if(dtTemp.ToShortDateString() == dtCurr.ToShortDateString() )
						ddLabCosts.Add(wOCt);
					
				}
			}
			//Group projects.
			{
				IGroupProjectVehicleCostCollection ddGPLabCosts = (IGroupProjectVehicleCostCollection)CompList.GetByID(rm_GPVehCostBind);
				IGroupProjectVehicleCostCollection vWOCostGP = (IGroupProjectVehicleCostCollection)NewComponent("Welririx.WorkManagement.GroupProjectVehicleCostCollection");
				vWOCostGP.Vehicle = Convert.ToInt32(sID);
				r += vWOCostGP.Load();
				ddGPLabCosts.Clear();
				if(vWOCostGP.Count > 0)
				{
					foreach(IGroupProjectVehicleCost wOCt in vWOCostGP)
					{
						DateTime dtTemp = wOCt.ChargeDateTime;
						if(dtTemp.ToShortDateString() == dtCurr.ToShortDateString() )
							ddGPLabCosts.Add(wOCt);
					}
				}
				//Service Requests.
				{

				IVehicleInspectionCostCollection ddLabCostsIns = (IVehicleInspectionCostCollection)CompList.GetByID(rm_SRVehCostBind);
				IVehicleInspectionCostCollection vWOCostSR = (IVehicleInspectionCostCollection)NewComponent("Welririx.CRM.VehicleInspectionCostCollection");
				vWOCostSR.Vehicle = Convert.ToInt32(sID);
				r += vWOCostSR.Load();
				ddLabCostsIns.Clear();
				if(vWOCostSR.Count > 0)
				{
					foreach(IVehicleInspectionCost wOCt in vWOCostSR)
					{
						if(wOCt.ChargeDateTimeStart.ToShortDateString() == dtCurr.ToShortDateString() )
							ddLabCostsIns.Add(wOCt);
					}
				}
				}
			}
			return r;
		}

		/// <summary>
		/// Fills the bound collections for one employee for the viewed day: work order labor, group
		/// project labor, service request labor, leave, and other charges. The employee id is used
		/// as text and is not converted. Each later block tests the running r, so one failed load
		/// stops the filling of every collection after it, although each is still cleared.
		/// </summary>
		private Result SetEmployeeTimeBKGrids(DataSet ds, string sID)
		{
			Result r = Result.Success;
			DateTime dtCurr = (DateTime)GetStateValue("ViewDate");
			ILaborCostCollection ddLabCosts = (ILaborCostCollection)CompList.GetByID(rm_WOLaborCostBind);
			ILaborCostCollection wCosts = (ILaborCostCollection)NewComponent("Welririx.WorkManagement.LaborCostCollection");
			wCosts.Employee = sID;
			r = wCosts.Load();
			// The bound collections are cleared even when a load fails, so none keeps the charges
			// of the previously shown employee.
			ddLabCosts.Clear();
			if(r.IsSuccess)
			{
				foreach(ILaborCost wOCt in wCosts)
				{
				    DateTime dtTemp = wOCt.ChargeDateTime;
					if(dtTemp.ToShortDateString() == dtCurr.ToShortDateString())
						ddLabCosts.Add(wOCt);
				}
			}
			//Group projects.
			{
				IGroupProjectLaborCostCollection ddGPLabCosts = (IGroupProjectLaborCostCollection)CompList.GetByID(rm_GPLaborCostBind);
				IGroupProjectLaborCostCollection wCostsGP = (IGroupProjectLaborCostCollection)NewComponent("Welririx.WorkManagement.GroupProjectLaborCostCollection");
				wCostsGP.Employee = sID;
				r += wCostsGP.Load();
				ddGPLabCosts.Clear();
				// r includes the work order load, so a failure there leaves the group project
				// collection cleared and empty.
				if(r.IsSuccess)
				{
					foreach(IGroupProjectLaborCost wOCt in wCostsGP)
					{
						DateTime dtTemp = wOCt.ChargeDateTime;
						if(dtTemp.ToShortDateString() == dtCurr.ToShortDateString())
							ddGPLabCosts.Add(wOCt);
					}
				}
				//Service Requests.
				{

				ILaborInspectionCostCollection ddLabCostsIns = (ILaborInspectionCostCollection)CompList.GetByID(rm_SRLaborCostBind);
				ILaborInspectionCostCollection wCostsIns = (ILaborInspectionCostCollection)NewComponent("Welririx.CRM.LaborInspectionCostCollection");
				wCostsIns.Employee = sID;
				r += wCostsIns.Load();
				ddLabCostsIns.Clear();
				if(r.IsSuccess)
				{
					foreach(ILaborInspectionCost wOCt in wCostsIns)
					{
						DateTime dtTemp = wOCt.ChargeDateTimeStart;
						if(dtTemp.ToShortDateString() == dtCurr.ToShortDateString())
							ddLabCostsIns.Add(wOCt);
					}
				}
				}
			}
			{
				// In this block the new, loaded collection is ddLabCostsEmpLeave and the bound one
				// is wCostsEmpLeave. That is the opposite of how the names are used in the blocks
				// above.
				IEmployeeLeaveCollection ddLabCostsEmpLeave = (IEmployeeLeaveCollection)NewComponent("Welririx.Resources.EmployeeLeaveCollection");
				IEmployeeLeaveCollection wCostsEmpLeave = (IEmployeeLeaveCollection)CompList.GetByID(rm_EmployeeLeaveBind);
				ddLabCostsEmpLeave.Employee = sID;
				r += ddLabCostsEmpLeave.Load();
				r += wCostsEmpLeave.Clear();
				if(r.IsSuccess)
				{
					foreach(IEmployeeLeave wOCt in ddLabCostsEmpLeave)
					{
						// Leave entries are matched on LeaveDateTime, again by short date string.
						DateTime dtTemp = wOCt.LeaveDateTime;
						if(dtTemp.ToShortDateString() == dtCurr.ToShortDateString())
							wCostsEmpLeave.Add(wOCt);
					}
				}
			}
			{
				IEmployeeOtherCollection ddLabCostsEmpOther = (IEmployeeOtherCollection)NewComponent("Welririx.Resources.EmployeeOtherCollection");
				IEmployeeOtherCollection wCostsEmpOther = (IEmployeeOtherCollection)CompList.GetByID(rm_EmployeeOtherBind);
				ddLabCostsEmpOther.Employee = sID;
				// Uses += here, so a failure in any earlier block also stops the other-charges
				// collection from being refilled.
				r += ddLabCostsEmpOther.Load();
				r += wCostsEmpOther.Clear();
				if(r.IsSuccess)
				{
					foreach(IEmployeeOther wOCt in ddLabCostsEmpOther)
					{
						if(wOCt.ChargeDateTime.ToShortDateString() == dtCurr.ToShortDateString())
							wCostsEmpOther.Add(wOCt);
					}
				}
			}
			return r;
		}

		/// <summary>
		/// Does the same three-way fill for one fleet equipment unit. Like the employee method, it
		/// gates each block on the running r, so a failed work order load empties the group project
		/// and inspection collections too.
		/// </summary>
		private Result SetFleetEquipTimeBKGrids(DataSet ds, string sID)
		{
			Result r = Result.Success;
			DateTime dtCurr = (DateTime)GetStateValue("ViewDate");
			IFleetEquipmentCostCollection ddLabCosts = (IFleetEquipmentCostCollection)CompList.GetByID(rm_WOFeqCostBind);
			IFleetEquipmentCostCollection wCosts = (IFleetEquipmentCostCollection)NewComponent("Welririx.WorkManagement.FleetEquipmentCostCollection");
			wCosts.EquipmentUnit = Convert.ToInt32(sID);
			r = wCosts.Load();
			ddLabCosts.Clear();
			if(r.IsSuccess)
			{
				foreach(IFleetEquipmentCost wOCt in wCosts)
				{
				    DateTime dtTemp = wOCt.ChargeDateTime;
					if(dtTemp.ToShortDateString() == dtCurr.ToShortDateString() )
						ddLabCosts.Add(wOCt);
				}
			}
			//Group projects.
			{
				IGroupProjectFleetEquipmentCostCollection ddGPLabCosts = (IGroupProjectFleetEquipmentCostCollection)CompList.GetByID(rm_GPFeqCostBind);
				IGroupProjectFleetEquipmentCostCollection wCostsGP = (IGroupProjectFleetEquipmentCostCollection)NewComponent("Welririx.WorkManagement.GroupProjectFleetEquipmentCostCollection");
				wCostsGP.EquipmentUnit = Convert.ToInt32(sID);
				r += wCostsGP.Load();
				ddGPLabCosts.Clear();
				if(r.IsSuccess)
				{
					foreach(IGroupProjectFleetEquipmentCost wOCt in wCostsGP)
					{
						DateTime dtTemp = wOCt.ChargeDateTime;
						if(dtTemp.ToShortDateString() == dtCurr.ToShortDateString() )
							ddGPLabCosts.Add(wOCt);
					}
				}
				//Service Requests.
				{

				// This block is reached whatever came before. It always clears the inspection
				// collection, and it adds entries only if every earlier load succeeded.
				IFleetEquipmentInspectionCostCollection ddLabCostsIns = (IFleetEquipmentInspectionCostCollection)CompList.GetByID(rm_SRFeqCostBind);
				IFleetEquipmentInspectionCostCollection wCostsIns = (IFleetEquipmentInspectionCostCollection)NewComponent("Welririx.CRM.FleetEquipmentInspectionCostCollection");
				wCostsIns.EquipmentUnit = Convert.ToInt32(sID);
				r += wCostsIns.Load();
				ddLabCostsIns.Clear();
				if(r.IsSuccess)
				{
					foreach(IFleetEquipmentInspectionCost wOCt in wCostsIns)
					{
						if(wOCt.ChargeDateTimeStart.ToShortDateString() == dtCurr.ToShortDateString() )
							ddLabCostsIns.Add(wOCt);
					}
				}
				}
			}
			return r;
		}

		#endregion
		
	}
}
