namespace Welririx.ResourcesManager
{
	using System;
	using Welririx.Core;
	using Welririx.Core.Data;
	using Welririx.Inventory;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web.Events;
	using Welririx.AssetManagement;

	/// <summary>
	/// A FM browser applet
	/// </summary>
	public partial class ResourcesManagerBrowserApplet : ResourcesManagerBase
	{
		#region Load

        /// <summary>
        /// Load the inspection node hierarchy 
        /// </summary>
        /// <param name="sNodeId">id of the current selected inspection node</param>
        /// <returns></returns>
        private Result LoadInspectionNodes(string sNodeId, bool bInquireOnly)
        {
            // The node is reset before children are added, so reloading does not duplicate
            // inspection nodes.
            Result rReturn = ResetNode(sNodeId);
            MenuCommandCollection mcAdd = new MenuCommandCollection();
            mcAdd.Add(new MenuCommand("Open Inspection", "OpenViewerRule"));

            object oTree = FindControl(IDS_ResoucesManager_Tree);
            

            IAssetInspectionCollection assetInspections = (IAssetInspectionCollection)CompList.GetByID(rm_InspectionsBind);
            // A missing inspection collection leaves the node as reset with no children. An empty
            // one marks the node as having no more children.
            if ( assetInspections !=  null)
            {
                if( assetInspections.Count > 0)
                {
                    foreach (IAssetInspection assetInspection in assetInspections)
                    {
                      string inspectionKey = assetInspection.CommonInspectionKey.ToString();
                      string inspectionText = assetInspection.InspectionNumber + " " + assetInspection.InspectionType;
                      // Child ids are the parent id plus "." plus the inspection key, e.g. parent
                      // "X" with key 42 gives "X.42". Only the last LoadTreeNodes result is
                      // returned.
                      rReturn = LoadTreeNodes(oTree, sNodeId + "." + inspectionKey, inspectionText , "page", mcAdd, sNodeId);

                    }
                }else
                    rReturn = NoMoreTreeNodes(sNodeId);
            }

            return rReturn;
        }
        /// <summary>
        /// Load a menu into the tree and load the component
        /// </summary>
        /// <param name="sNodeId">id of the current selected node</param>
        /// <param name="sCurrentUser">current user</param>
        /// <returns></returns>
        private Result LoadEmployee(string sNodeId, string sCurrentUser)
		{
			Result rReturn = Result.Success;
			string[] sNodeComponents = sNodeId.Split('.');

			// The depth of the dot-separated node id selects the work. One component is the
			// Employees root and two is a direct child. Any other depth falls through and returns
			// Success without touching the tree.
			switch (sNodeComponents.Length)
			{
				case 1:
				{
					rReturn = this.SetEmpCompList(sCurrentUser);
					if( rReturn.IsSuccess )
					{
						// load the node of the employees where the current user is a supervisor
                        // or it is the currrent user
                        rReturn = this.LoadEmployeeNodes(sNodeId, this.m_bInquireOnly, this.m_sCurrentUser);

						// Combining with += keeps a failure from either the employee nodes or the
						// time bank node, so the info view is swapped in only when both succeed.
						rReturn += this.LoadEmployeeTimeBank(sNodeId);
						
						if (rReturn.IsSuccess)
						{
                            string sCurrentPage;
                            // The path is trimmed only when "Employee" appears after its first
                            // character. The extra minus one also drops the separator before it,
                            // so "App/Employee" gives "App". A path with no match, or with
                            // "Employee" at index 0, is used whole.
                            if (PagePath.IndexOf("Employee") > 0)
                                sCurrentPage = PagePath.Substring(0, PagePath.IndexOf("Employee") - 1);
                            else
                                sCurrentPage = PagePath;
                            // The employee info control is always resolved under the trimmed base
                            // path, so the result does not depend on whether the current page
                            // already sits under Employee.
                            rReturn = this.SwapView("uccInformation",sCurrentPage + "/Employee/EmployeeInfo.ascx" );

                            // In inquiry-only mode the employee grid loses its zoom link and its
                            // add, delete and edit abilities, so the user can only read it.
                            if (this.m_bInquireOnly)
                            {
                                Grid employeeGrid = (Grid)FindControl("EmployeeGrid1");
                                if (employeeGrid != null)
                                {
                                    employeeGrid.Columns[0].ZoomColumn = "";
                                    employeeGrid.Columns[0].Zoom = "";
                                    employeeGrid.CanAdd = false;
                                    employeeGrid.CanDelete = false;
                                    employeeGrid.CanEdit = false;
                                }
                            }
						}
					}

					break;
				}
				case 2:
				{
					if (rReturn.IsSuccess)
					{
						// "EMPTIMEBANKNODE" is the second component of the time bank node id
						// "Employees.EMPTIMEBANKNODE" that LoadEmployeeTimeBank creates. That node
						// is a leaf, so it gets no sub nodes and no info view.
						if (sNodeComponents[1] != "EMPTIMEBANKNODE")
						{
							rReturn = this.LoadEmployeeSubNodes(sNodeId);
							if (rReturn.IsSuccess)
							{
								rReturn = this.SwapView("uccInformation", this.PagePath + "/ResourcesManagerNoInfo.ascx");
							}
						}
						else
						{
							rReturn += this.NoMoreTreeNodes(sNodeId);
						}
					}
					break;
				}
			}

			return rReturn; 
        }
        /// <summary>
        /// Load the time bank node under employee node
        /// </summary>
        /// <param name="sNodeId">id</param>
        /// <returns></returns>
        public Result LoadEmployeeTimeBank(string sNodeId)
        {		
            Result rReturn = Result.Success;

            // This id is built to have exactly two components, which is the shape LoadEmployee's
            // two-component branch checks for.
            const string rm_NODE_TIMEBANK = "Employees.EMPTIMEBANKNODE";
            const string TIMEBANK = "none"; 
            MenuCommandCollection mcTimeBankCommands = new MenuCommandCollection();
            string nodeId;
            string bindID;
            string filter = TIMEBANK;

            object oTree = FindControl(IDS_ResoucesManager_Tree);

            nodeId = rm_NODE_TIMEBANK;
            bindID = IDS_NODE_TIMEBANK;
            // The time bank node is added under the "Employees" parent with an empty command
            // collection, so it has no context menu.
            rReturn = LoadTreeNodes(oTree, nodeId, bindID, filter, mcTimeBankCommands, "Employees");

            return rReturn;

        }
        /// <summary>
        /// Load all root level nodes with menu commands
        /// </summary>
        /// <param name="objTree"></param>
        /// <returns></returns>
		public Result LoadRootNodes(object objTree)
		{

			Result rReturn;

			MenuCommandCollection mcEmployeeCommands = new MenuCommandCollection();
            // In inquiry-only mode every root node is still shown, but with an empty command menu.
            if (!this.m_bInquireOnly)
            {
                mcEmployeeCommands.Add(new MenuCommand(AddEmployeeList(), "OnAddListRule"));
                mcEmployeeCommands.Add(new MenuCommand(EmployeeCalendarViewer(), "OpenEmployeeCalendar"));
            }
			rReturn = this.LoadTreeNodes(objTree, "Employees", NodeEmployees(), "none", mcEmployeeCommands, IDS_NODE_ROOT);


			// need to check if the fleet equipment license exists
			if (base.CurrentUser.HasLicense("Asset Fleet"))
			{
				MenuCommandCollection mcFleetCommands = new MenuCommandCollection();
                if (!this.m_bInquireOnly)
                {
                    mcFleetCommands.Add(new MenuCommand(AddFleetEquipmentList(), "OnAddListRule"));
                }
				rReturn += this.LoadTreeNodes(objTree, IDS_NODE_FLEETEQUIP, NodeFleetEquipment(), "none", mcFleetCommands, IDS_NODE_ROOT);
			}

			if (base.CurrentUser.HasLicense("Asset Plant"))
			{
				MenuCommandCollection mcPlantCommands = new MenuCommandCollection();
                if (!this.m_bInquireOnly)
                {
                    mcPlantCommands.Add(new MenuCommand(AddPlantEquipmentList(), "OnAddListRule"));
                }
				rReturn += this.LoadTreeNodes(objTree, IDS_NODE_PLANTEQUIP, NodePlantEquipment(), "none", mcPlantCommands, IDS_NODE_ROOT);
			}

            if (base.CurrentUser.HasLicense("Inventory Control"))
            {
                MenuCommandCollection mcStockAreaCommands = new MenuCommandCollection();
                if (!this.m_bInquireOnly)
                {
                    mcStockAreaCommands.Add(new MenuCommand(AddStockAreaList(), "OnAddListRule"));
                }
                rReturn += this.LoadTreeNodes(objTree, IDS_NODE_STOCKAREA, NodeStockArea(), "none", mcStockAreaCommands, IDS_NODE_ROOT);
            }

			if (base.CurrentUser.HasLicense("Asset Fleet"))
			{
				MenuCommandCollection mcVehicleCommands = new MenuCommandCollection();
                if (!this.m_bInquireOnly)
                {
                    mcVehicleCommands.Add(new MenuCommand(AddVehicleList(), "OnAddListRule"));
                }
				rReturn += this.LoadTreeNodes(objTree, IDS_NODE_VEHICLE, NodeVehicle(), "none", mcVehicleCommands, IDS_NODE_ROOT);
			}


			// "Work Management" controls both the Work Orders and the group project nodes. The
			// view range commands offer 1, 7, 14, 30 or all.
			if (base.CurrentUser.HasLicense("Work Management"))
			{
				MenuCommandCollection mcWkCommands = new MenuCommandCollection();
                if (!this.m_bInquireOnly)
                {
                    mcWkCommands.Add(new MenuCommand(AddWorkOrderList(), "OnAddListRule"));
                    mcWkCommands.Add(new MenuCommand(AddWorkOrder(), "OnAddWORule"));
                    mcWkCommands.Add(new MenuCommand(SetViewRangeLocalString("1"), "SetViewRange1"));
                    mcWkCommands.Add(new MenuCommand(SetViewRangeLocalString("7"), "SetViewRange7"));
                    mcWkCommands.Add(new MenuCommand(SetViewRangeLocalString("14"), "SetViewRange14"));
                    mcWkCommands.Add(new MenuCommand(SetViewRangeLocalString("30"), "SetViewRange30"));
                    mcWkCommands.Add(new MenuCommand(SetViewRangeLocalString("all"), "SetViewRangeAll"));
                    mcWkCommands.Add(new MenuCommand(GroupProjectLocalString(true), "HideGroupProjects"));
                }
				rReturn += this.LoadTreeNodes(objTree, "Work Orders", NodeWorkOrders(), "none", mcWkCommands, IDS_NODE_ROOT);

				MenuCommandCollection mcGPCommands = new MenuCommandCollection();
                if (!this.m_bInquireOnly)
                {
                    mcGPCommands.Add(new MenuCommand(AddGroupProjectList(), "OnAddListRule"));
                    mcGPCommands.Add(new MenuCommand(AddGroupProject(), "OnAddGPRule"));
                }
				rReturn += this.LoadTreeNodes(objTree, IDS_NODE_GP, NodeGroupProject(), "none", mcGPCommands, IDS_NODE_ROOT);
			}

			if (base.CurrentUser.HasLicense("Customer Service"))
			{
				MenuCommandCollection mcServiceCommands = new MenuCommandCollection();
                if (!this.m_bInquireOnly)
                {
                    mcServiceCommands.Add(new MenuCommand(AddServiceRequestList(), "OnAddListRule"));
                    mcServiceCommands.Add(new MenuCommand(AddServiceRequest(), "OnAddSRRule"));
                }
				rReturn += this.LoadTreeNodes(objTree, IDS_NODE_SERVICE, NodeServices(), "none", mcServiceCommands, IDS_NODE_ROOT);
			
			}

            if (base.CurrentUser.HasLicense("Asset Management"))
            {
                MenuCommandCollection mcInspectionCommands = new MenuCommandCollection();
                if (!this.m_bInquireOnly)
                {
                    mcInspectionCommands.Add(new MenuCommand(NodeAddInspection(), "OnAddListRule"));
                }
                // The inspection node is bound to rm_InspectionsBind, the same component id that
                // LoadInspectionNodes reads its collection from.
                rReturn += this.LoadTreeNodes(objTree, IDS_NODE_INSPECTION, rm_InspectionsBind, "none", mcInspectionCommands, IDS_NODE_ROOT);
            }
            // Only the applet user is able to add trusted supervisors
            if (this.m_sCurrentUser == this.AppletUser)
            {
                MenuCommandCollection mcUserCommands = new MenuCommandCollection();
                mcUserCommands.Add(new MenuCommand(AddTrustedSupervisorList(), "OnAddListRule"));
                rReturn += this.LoadTreeNodes(objTree, IDS_NODE_TRUSTEDSUP, NodeTrustedSupervisors(), "none", mcUserCommands, IDS_NODE_ROOT);
                rReturn += this.NoMoreTreeNodes(IDS_NODE_TRUSTEDSUP);
            }

			return rReturn;
		}

		#endregion

        #region Operations

        #region Add and Update

        /// <summary>
        /// Add a new stock area to the current list of employees area list
        /// </summary>
        /// <param name="obj">a StockArea key</param>
        /// <returns></returns>
        public Result OnAddStockArea(params object[] obj)
        {
            Result rReturn = Result.Success;
            string stockAreaKey = "";
            // Only a non-empty string in the first argument does anything. Otherwise the method
            // returns Success with no change.
            if (obj.Length > 0 && obj[0] is string)
            {
                stockAreaKey = obj[0].ToString();
                if (stockAreaKey.Length > 0)
                {
                    IStockArea sa = (IStockArea)this.NewComponent("Welririx.Inventory.StockArea");
                    IStockAreaManager sam = (IStockAreaManager) this.NewComponent(rm_StockAreaManagerMoniker);

                    sa.StockArea = stockAreaKey;
                    // The stock area is loaded by its id before being attached, so the manager
                    // link refers to a loaded stock area.
                    sa.LoadByID();

                    if (sam != null)
                    {
                        sam.Manager.EmployeeID = this.m_sCurrentUser;
                        sam.StockArea = sa;

                        // The load looks up the existing link for this employee and stock area.
                        // IsLoaded then means the pair already exists, which is reported as a
                        // duplicate instead of adding it again.
                        sam.Load();

                        if (sam.IsLoaded)
                        {
                            string sDuplicateMsg = "Not able to add duplicate Stock Area.";
                            // The literal is the fallback text passed by reference to
                            // LoadLocalString under "sAddedStockArea".
                            LoadLocalString(ref sDuplicateMsg, "sAddedStockArea");
                            this.OpenMessageBox(sDuplicateMsg);
                        }
                        else
                            rReturn = ResourcesManagerBaseMethods.AddTransaction(sam);
                    }

                    if (rReturn.IsSuccess)
                    {
                        string sStockAreaNode = IDS_NODE_STOCKAREA;
                        // The stock area node is reset and then its children are reloaded, so the
                        // newly added area shows up in the tree.
                        rReturn = this.Page.AddCommand(new CmdResetNode(IDS_ResoucesManager_Tree, sStockAreaNode));

                        if (rReturn.IsSuccess)
                            rReturn = this.LoadChildNodes(sStockAreaNode, this.m_sCurrentUser);
                    }
                }
            }

            return rReturn;
        }

        #endregion

		#region Bind

        /// <summary>
        /// Sets the page to users selected stock part detail grid
        /// </summary>
        /// <param name="sNodeId">id of the node</param>
        /// <returns></returns>
		private Result SetStockPartGrid(string sNodeId)
		{
			Result rReturn = Result.Success;
			string sCurrentPage;
			
            string[] sNodeComponents = sNodeId.Split('.');
            
            // node structure: <employee id>.STOCKAREANODE.<stock area>.PARTNODE.<part number>
            string sStockArea = sNodeComponents[sNodeComponents.Length - 2];
            string sPartNumber = sNodeComponents[sNodeComponents.Length - 1];

            // filters the grid for the valid issue transactions
            rReturn = GetIssueTrans(sNodeId);
				
			sCurrentPage = this.PagePath + "/StockArea/StockAreaItem.ascx";
			this.SaveStateValue("CurrentPage", sCurrentPage);

			if( rReturn.IsSuccess )
            {
                IPartCatalog compPartCatalog = (IPartCatalog)CompList.GetByID(m_PARTCATALOG);
                // Any part catalog left over from an earlier selection is removed first. A new one
                // is registered only after it and its stock information load successfully, so a
                // failed load leaves no catalog in the list.
                if (compPartCatalog != null)
                    CompList.Remove(compPartCatalog, m_PARTCATALOG);

                // populate the component first with the part number being the identifier
                compPartCatalog = (IPartCatalog)NewComponent("Welririx.Inventory.PartCatalog");
                compPartCatalog.PartNumber = sPartNumber;
                rReturn = compPartCatalog.LoadByID();

                // populate the component with the selected stock information
                if (rReturn.IsSuccess)
                {
                    DBOperativeCollection dbopCollection = new DBOperativeCollection();
                    dbopCollection.Add(new IDOperativeByCommonID("Inventory", "StockInformation.StockArea.StockArea", ComparisonOperator.EqualTo, sStockArea));
                    dbopCollection.Add(new IDOperativeByCommonID("Inventory", "StockInformation.Part.PartNumber", ComparisonOperator.EqualTo, sPartNumber));
                    // Only stock information rows with IsDeleted equal to 0 are loaded, for this
                    // exact stock area and part number.
                    dbopCollection.Add(new IDOperativeByCommonID("Inventory", "StockInformation.IsDeleted", ComparisonOperator.EqualTo, 0));
                    rReturn += compPartCatalog.PartStockInformation.Load(dbopCollection);

                    if (rReturn.IsSuccess)
                    {
                        // The catalog is registered before the view swap so the swapped-in control
                        // can find it by m_PARTCATALOG.
                        this.CompList.Add(compPartCatalog, m_PARTCATALOG);
                        // update the grid decoration according to the new part component
                        rReturn += this.SwapView("uccInformation", sCurrentPage);
                    }
                }

            }

			return rReturn;
		}


        /// <summary>
        /// Sets the page to users selected stock area grid
        /// </summary>
        /// <param name="sNodeId"></param>
        /// <returns></returns>
		private Result SetStockPartDetailGrid(string sNodeId)
		{
			Result rReturn = Result.Success;

			string[] sNodeComponents = sNodeId.Split('.');
            
            // node structure: <employee id>.{PARTNODE|CLASSNODE.<class>}.<detail node>.<stock area>.<part number>,
            // as LoadStockAreaPartNodes builds it
            string sPartNumber = sNodeComponents[sNodeComponents.Length - 1];
            string sStockArea = sNodeComponents[sNodeComponents.Length - 2];          

            string sCurrentPage;

            IStockInformationCollection compStockInformationCollection = (IStockInformationCollection)NewComponent("Welririx.Inventory.StockInformationCollection"); 
            IStockArea stockArea = (IStockArea)NewComponent("Welririx.Inventory.StockArea");

            if (compStockInformationCollection != null && stockArea != null)
            {
                stockArea.StockArea = sStockArea;
                stockArea.LoadByID();

                compStockInformationCollection.MaxCollectionRecords = 0;
                compStockInformationCollection.StockArea = stockArea.StockAreaKey;
                rReturn = compStockInformationCollection.Load();

                IPartCatalog compPartCatalog = (IPartCatalog)NewComponent("Welririx.Inventory.PartCatalog");
                compPartCatalog.PartNumber = sPartNumber;

                rReturn += compPartCatalog.Load();

                if (rReturn.IsSuccess)
                {
                    // Stock Reserves
                    if (sNodeId.IndexOf(IDS_NODE_RESERVES) > 0)
                    {
                        sCurrentPage = this.PagePath + "/StockArea/StockAreaReserves.ascx";
                        this.SaveStateValue("CurrentPage", sCurrentPage);

                        IPartReserveTransactionCollection compPartReserveTransactionCollection = (IPartReserveTransactionCollection)NewComponent("Welririx.Inventory.PartReserveTransactionCollection");
                        compPartReserveTransactionCollection.Part = compPartCatalog.PartKey;
                        compPartReserveTransactionCollection.StockArea = stockArea.StockAreaKey;
                        rReturn += compPartReserveTransactionCollection.Load();

                        // The reserve transactions are added to the component list under
                        // rm_ReserveTrans before the view swap, so the reserves control can bind
                        // to them.
                        CompList.Add(compPartReserveTransactionCollection, rm_ReserveTrans);
                        rReturn += this.SwapView("uccInformation", sCurrentPage);

                    }

                    // This is for the bind info for the requisitions if it is selected from the node
                    else if (sNodeId.IndexOf("Requisitions") > 0)
                    {
                        sCurrentPage = this.PagePath + "/StockArea/StockAreaReqs.ascx";
                        this.SaveStateValue("CurrentPage", sCurrentPage);

                        rReturn = this.LoadRequisitionsGrid(compPartCatalog, stockArea.StockAreaKey);

                        sCurrentPage = this.PagePath + "/StockArea/StockAreaReqs.ascx";
                        rReturn += this.SwapView("uccInformation", sCurrentPage);
                    }

                    // This is for the binding infor for the purchase order is the stock area is selected from the node
                    else if (sNodeId.IndexOf("Purchase Orders") > 0)
                    {
                        sCurrentPage = this.PagePath + "/StockArea/StockAreaPOs.ascx";
                        this.SaveStateValue("CurrentPage", sCurrentPage);

                        rReturn = this.LoadPurchaseOrdersGrid(compPartCatalog, stockArea.StockAreaKey);

                        sCurrentPage = this.PagePath + "/StockArea/StockAreaPOs.ascx";
                        rReturn += this.SwapView("uccInformation", sCurrentPage);
                    }

                    // Load the Work Orders filtered by the stock area and part catalog
                    else if (sNodeId.IndexOf("Work Orders") > 0)
                    {
                        sCurrentPage = this.PagePath + "/StockArea/StockAreaWorkOrders.ascx";
                        this.SaveStateValue("CurrentPage", sCurrentPage);

                        rReturn = this.LoadWorkOrdersGrid(compPartCatalog, stockArea.StockAreaKey);

                        sCurrentPage = this.PagePath + "/StockArea/StockAreaWorkOrders.ascx";
                        rReturn += this.SwapView("uccInformation", sCurrentPage);
                    }
                }
            }

            return rReturn;
        }


        #endregion

        #region Rules

        /// <summary>
        /// Rule to add work order into the manager list
        /// </summary>
        /// <returns></returns>
        public Result RuleAddWorkOrderList()
        {
            Result rReturn = Result.Success;
            // The work order popup returns through ReturnFromAddWorkOrder, which handles the
            // chosen keys.
            rReturn += this.CallChildApplet("Welririx.WorkManagement.WorkOrderPopupApplet", new EventDelegate(this.ReturnFromAddWorkOrder));
            return rReturn;
        }

        /// <summary>
        /// Rule to open the Delet list screen for servie request and remove srs
        /// from the manager list
        /// </summary>
        /// <returns></returns>
        public Result RuleDeleteServiceRequestList()
        {
            Result rReturn = Result.Success;
            GridState gs = GetControlValueContaining("gdSearch") as GridState;

            int intKey = 0;
            if (gs != null && gs.DeletedKeys != null)
            {
                intKey = Convert.ToInt32(gs.DeletedKeys[0]);

                // checks if the record contains a valid key
                // i.e. -1 = unsaved record, > 1 saved record w/ valid key
                if (intKey > 1 && rReturn.IsSuccess)
                {
                    IServiceRequestManager srManager = (IServiceRequestManager)NewComponent("Welririx.ResourcesManager.ServiceRequestManager");
                    DBOperativeCollection dop = new DBOperativeCollection();
                    DBOperativeCollection dopSubClause = new DBOperativeCollection();

                    dop.Add(new IDOperativeByCommonID("ResourcesManager", "ServiceRequestManager.Manager.EmployeeID", ComparisonOperator.EqualTo, this.m_sCurrentUser));
                    dopSubClause.Add(new IDOperativeByCommonID("ResourcesManager", "ServiceRequestManager.ServiceRequest.ServiceRequestNumber", ComparisonOperator.EqualTo, intKey));

                    // The key condition is nested with And onto the manager condition. Only the
                    // link between this manager and the record is loaded and deleted, never a link
                    // that belongs to another manager.
                    dop.Add(new IDOpNestCollection(dopSubClause,Concatinator.And, Concatinator.And));

                    rReturn = srManager.Load(dop);

                    // checks before calling delete if there is a record loaded and
                    // that there are records to delete
                    if (rReturn.IsSuccess && !rReturn.IsNoDataFound)
                    {
                        // The delete runs inside a named transaction that is committed on success
                        // and rolled back on failure. The same name must be passed to begin,
                        // commit and roll back.
                        rReturn = srManager.BeginTransaction("DeleteManagerList");
                        if (rReturn.IsSuccess)
                        {

                            rReturn = srManager.Delete();
                            if (rReturn.IsSuccess)
                                rReturn = srManager.CommitTransaction("DeleteManagerList");
                            else
                                rReturn = srManager.RollBackTransaction("DeleteManagerList");
                        }
                    }
                    else if (rReturn.IsNoDataFound)
                    {
                        string sInvalidRecordRemoval = LoadLocalString(IDS_INVALID_RECORD_REMOVAL);
                        OpenMessageBox(sInvalidRecordRemoval, CmdShowMessageBox.MessageBoxType.Error);
                    }
                }

                if (rReturn.IsSuccess)
                    rReturn += LoadChildNodes(IDS_NODE_SERVICE, this.m_sCurrentUser);
            }

            return rReturn;
            
        }

        /// <summary>
        /// Rule for open the delete list screem for group projects and removes
        /// gps from the manager list
        /// </summary>
        /// <returns></returns>
        public Result RuleDeleteGroupProjectList()
        {

            Result rReturn = Result.Success;
            GridState gs = GetControlValue(GetDecoratedName("gdGroupProject")) as GridState;

            int intKey = 0;
            if (gs != null && gs.DeletedKeys != null)
            {
                intKey = Convert.ToInt32(gs.DeletedKeys[0]);

                // checks if the record contains a valid key
                // i.e. -1 = unsaved record, > 1 saved record w/ valid key
                if (intKey > 1 && rReturn.IsSuccess)
                {
                    IGroupProjectManager gpManager = (IGroupProjectManager)NewComponent("Welririx.ResourcesManager.GroupProjectManager");
                    DBOperativeCollection dop = new DBOperativeCollection();
                    DBOperativeCollection dopSubClause = new DBOperativeCollection();

                    dop.Add(new IDOperativeByCommonID("ResourcesManager", "GroupProjectManager.Manager.EmployeeID", ComparisonOperator.EqualTo, this.m_sCurrentUser));
                    // Group projects are matched by GroupProjectKey, whereas service requests and
                    // work orders are matched by their number.
                    dopSubClause.Add(new IDOperativeByCommonID("ResourcesManager", "GroupProjectManager.GroupProject.GroupProjectKey", ComparisonOperator.EqualTo, intKey));

                    dop.Add(new IDOpNestCollection(dopSubClause, Concatinator.And, Concatinator.And));

                    // Unlike the other delete rules, this one has no separate no-data branch.
                    // Anything counted as success moves on to the delete.
                    rReturn = gpManager.Load(dop);

                    // checks before calling delete if there is a record loaded and
                    // that there are records to delete
                    if (rReturn.IsSuccess)
                    {
                        rReturn = gpManager.BeginTransaction("DeleteManagerList");
                        if (rReturn.IsSuccess)
                        {

                            rReturn = gpManager.Delete();
                            if (rReturn.IsSuccess)
                                rReturn = gpManager.CommitTransaction("DeleteManagerList");
                            else
                                rReturn = gpManager.RollBackTransaction("DeleteManagerList");
                        }
                    }
                }

                if (rReturn.IsSuccess)
                {
                    LoadChildNodes(IDS_NODE_GP, this.m_sCurrentUser);
                }
            }


            return rReturn;
        }



        /// <summary>
        /// Rule to delete the work order list and remove wos from 
        /// manager's list
        /// </summary>
        /// <returns></returns>
        public Result RuleDeleteWorkOrderList()
        {
            Result rReturn = Result.Success;
            GridState gs = GetControlValue(GetDecoratedName("gdWorkOrder")) as GridState;

            int intKey = 0;
            if (gs != null && gs.DeletedKeys != null)
            {
                intKey = Convert.ToInt32(gs.DeletedKeys[0]);

                // checks if the record contains a valid key
                // i.e. -1 = unsaved record, > 1 saved record w/ valid key
                if (intKey > 1 && rReturn.IsSuccess)
                {
                    IWorkOrderManager woManager = (IWorkOrderManager)NewComponent("Welririx.ResourcesManager.WorkOrderManager");
                    DBOperativeCollection dop = new DBOperativeCollection();
                    DBOperativeCollection dopSubClause = new DBOperativeCollection();

                    dop.Add(new IDOperativeByCommonID("ResourcesManager", "WorkOrderManager.Manager.EmployeeID", ComparisonOperator.EqualTo, this.m_sCurrentUser));
                    dopSubClause.Add(new IDOperativeByCommonID("ResourcesManager", "WorkOrderManager.WorkOrder.WorkOrderNumber", ComparisonOperator.EqualTo, intKey));

                    dop.Add(new IDOpNestCollection(dopSubClause, Concatinator.And, Concatinator.And));

                    rReturn = woManager.Load(dop);

                    // checks before calling delete if there is a record loaded and
                    // that there are records to delete
                    if (rReturn.IsSuccess && !rReturn.IsNoDataFound)
                    {
                        rReturn = woManager.BeginTransaction("DeleteWorkOrderManager");
                        if (rReturn.IsSuccess)
                        {

                            rReturn = woManager.Delete();
                            if (rReturn.IsSuccess)
                                rReturn = woManager.CommitTransaction("DeleteWorkOrderManager");
                            else
                                rReturn = woManager.RollBackTransaction("DeleteWorkOrderManager");

                            // Remove the node from the tree so you dont get an error if they click on the
                            // deleted node
                            if (rReturn.IsSuccess)
                            {
                                string nodeId = "";
                                nodeId = "Work Orders." + woManager.WorkOrder.WorkOrderNumber;
                                RemoveTreeNode(nodeId);
                            }
                        }
                    }
                    else if (rReturn.IsNoDataFound)
                    {
                        string sInvalidRecordRemoval = LoadLocalString(IDS_INVALID_RECORD_REMOVAL);
                        OpenMessageBox(sInvalidRecordRemoval, CmdShowMessageBox.MessageBoxType.Error);
                    }
                }


                // The Work Orders branch is reloaded after removal so the list reflects the
                // manager's remaining orders.
                if (rReturn.IsSuccess)
                    LoadChildNodes("Work Orders", this.m_sCurrentUser);	
			}


			return rReturn;
		}

        /// <summary>
        /// Callback function for New Work order creation
        /// </summary>
        /// <param name="keys"></param>
        /// <returns></returns>
        public Result onNewWorkOrderClosed(params object[] keys)
        {
            Result rReturn = Result.Success;
            // this gets run if the add work order dialogbox is closed
            // without adding a new work order
            return rReturn;
        }



        // Group Project:

        /// <summary>
        /// Adds a new gp and loads the return values to the manager links the gps to the 
        /// manager
        /// </summary>
        /// <returns></returns>
        public Result RuleAddGroupProject()
        {
            Result rReturn = Result.Success;
            // The chosen group project is passed back through ReturnFromAddGroupProject.
            rReturn = CallChildApplet("Welririx.WorkManagement.GroupProjectLookupApplet", new EventDelegate(this.ReturnFromAddGroupProject), true, false, 0, true);
            return rReturn;
        }


        /// <summary>
        /// Callback function for new GP creation
        /// </summary>
        /// <param name="keys"></param>
        /// <returns></returns>
        public Result onNewGroupProjectClosed(params object[] keys)
        {
            Result rReturn = Result.Success;

            // this gets run if the add gp dialogbox is closed
            // without adding a new gp
            return rReturn;
        }

        /// <summary>
        /// Launches the service request lookup to add a new service request
        /// to the manager
        /// </summary>
        /// <returns></returns>
        public Result RuleAddServiceRequest()
        {
            Result rReturn = Result.Success;
            // The chosen service request is passed back through ReturnFromAddServiceRequest.
            rReturn = CallChildApplet("Welririx.CRM.SRLookupApplet", new EventDelegate(this.ReturnFromAddServiceRequest), true, false, 0, true);
            return rReturn;
        }


        /// <summary>
        /// Callback function for new service request
        /// </summary>
        /// <param name="keys"></param>
        /// <returns></returns>
        public Result onNewServiceRequestClosed(params object[] keys)
        {
			Result rReturn = Result.Success;

			// this gets run if the add sr dialogbox is closed
			// without adding a new service request
			return rReturn;
        }


        /// <summary>
        /// Callback function for scheduled dates from calendar view
        /// </summary>
        /// <param name="keys">keys of the schedules</param>
        /// <returns></returns>
        public Result OnScheduledClosed(params object[] keys)
        {
            Result rReturn = Result.Success;

            // Reload the formula assigned grid
            string employeeId = (string)((Applet)this).GetStateValue("_EmpId");

            if (employeeId != null)
            {
                rReturn = LoadEmpAssignedGrid(employeeId);
            }
            else
            {
                TreeSelectionState tssSelectNode = GetControlValue(IDS_ResoucesManager_Tree) as TreeSelectionState;
                string selectedNode = tssSelectNode.ActionNodeId;
                string[] nodeComponents = selectedNode.Split('.');
                string currentUser = nodeComponents[0];

                LoadAssigedSchedulesGrids(currentUser, nodeComponents[nodeComponents.Length - 1]);
            }

            // Grid states are refreshed after either reload path so the grids reflect the new
            // schedules.
            UpdateGridStates();

            return rReturn;
        }


        /// <summary>
        /// Callback function for addition of Grouprojects to the schedule window
        /// </summary>
        /// <param name="keys"></param>
        /// <returns></returns>
        public Result onScheduledClosedGP(params object[] keys)
        {
            Result rReturn = Result.Success;

            // Adding group projects to the schedule window triggers no reload here.
            return rReturn;
        }


        /// <summary>
        /// Callback function for addition of SR to the schedule window
        /// </summary>
        /// <param name="keys"></param>
        /// <returns></returns>
        public Result onScheduledClosedSR(params object[] keys)
        {
            Result rReturn = Result.Success;

            // Adding service requests to the schedule window triggers no reload here.
            return rReturn;
        }


        /// <summary>
        /// Callback function for addition of WO to the schedule window
        /// </summary>
        /// <param name="keys">KEys</param>
        /// <returns></returns>
        public Result onScheduledClosedWO(params object[] keys)
        {
            Result rReturn = Result.Success;
            TreeSelectionState tssSelectNode = GetControlValue(IDS_ResoucesManager_Tree) as TreeSelectionState;
            string selectedNode = tssSelectNode.ActionNodeId;
            string[] nodeComponents = selectedNode.Split('.');
            // The user is the first component of the action node id and the item is the last one,
            // as in the other schedule callbacks.
            string currentUser = nodeComponents[0];

            LoadAssigedSchedulesGrids(currentUser, nodeComponents[nodeComponents.Length - 1]);
            
            return rReturn;
        }


        /// <summary>
        /// Callback function for scheduled dates of fleet and plant equipment
        /// </summary>
        public Result OnScheduledEquipClosed(params object[] keys)
        {
            Result rReturn = Result.Success;
            string equipNumber = (string)((Applet)this).GetStateValue("_EquipId");
            // m_EquipType is refreshed from state even when no equipment number is stored.
            m_EquipType = (string)((Applet)this).GetStateValue("_EquipType");
            if (equipNumber != null)
            {
                // The equipment grid reload needs both the number and the type, because fleet and
                // plant equipment share this callback.
                rReturn = LoadEquipAssignedGrid(equipNumber, m_EquipType);
            }
            else
            {
                TreeSelectionState tssSelectNode = GetControlValue(IDS_ResoucesManager_Tree) as TreeSelectionState;
                string selectedNode = tssSelectNode.ActionNodeId;
                string[] nodeComponents = selectedNode.Split('.');
                string currentUser = nodeComponents[0];

                LoadAssigedSchedulesGrids(currentUser, nodeComponents[nodeComponents.Length - 1]);
            }

            UpdateGridStates();

            return rReturn;
        }


        #endregion
        #endregion
	}
}
