/*
 * Implements tree-driven actions for the resources manager browser: deleting time-breakdown costs
 * picked in grids, changing the date range of the work-order and group-project branches, switching
 * group projects on or off under Work Orders, and opening child applets for inventory
 * transactions, cost entry, viewers and inspection cost summaries. Most actions start from the
 * tree selection's ActionNodeId, split on '.', and choose their branch by the first segment or by
 * the segment count. The fields m_iViewRange_WO, m_iViewRange_GP and m_bHide_GP_WOs are shared
 * state: the view-range and toggle methods set them before they rebuild tree nodes or panels, and
 * SetGPWorkOrdersCompList reads m_iViewRange_GP to build its date filter. Every method adds each
 * step's Result into r with += and returns the combined value.
 */
using System;
using System.Collections;
using System.Data;
using System.Resources;
using System.Web;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.WorkManagement;
using Welririx.CRM;
using Welririx.AssetManagement;
using Welririx.Inventory;

namespace Welririx.ResourcesManager
{
	// ResourcesManagerBrowserApplet class implementation
	public partial class ResourcesManagerBrowserApplet : ResourcesManagerBase
	{
		/// <summary>
		/// Only the first entry in DeletedKeys is handled, even when several rows were deleted.
		/// Keys of 1 or less skip all work and return Success. The labor cost is deleted only after
		/// it loads successfully and finds a row.
		/// </summary>
		public Result RuleDeleteEmpTB() 
		{
			Result r = Result.Success;
			// A null grid state, or one with no deleted keys, returns Success without loading
			// anything.
			GridState gsCosts = (GridState)this.GetControlValueContaining("gd_WOEmployeeTimeBreakdown");

			if (gsCosts != null && gsCosts.DeletedKeys.Count > 0)
			{
				int costKey = Converter.CastToInt(gsCosts.DeletedKeys[0]);

				if (costKey > 1)
				{
					// The "as" cast gives null when the component does not implement ILaborCost,
					// and then nothing is loaded or deleted.
					ILaborCost cost = NewComponent( "Welririx.WorkManagement.LaborCost") as ILaborCost;
					
					if (cost != null)
					{
						cost.CostKey = costKey;
						r += cost.Load();

						// IsNoDataFound stops DeleteTransaction from running on a cost whose key
						// matched no stored row.
						if (r.IsSuccess && !r.IsNoDataFound)
						{
							r += ResourcesManagerBaseMethods.DeleteTransaction(cost);
						}
					}
				}
			}

			return r;
		}

		/// <summary>
		/// Same flow as RuleDeleteEmpTB, but for the service-request time breakdown grid, using a
		/// LaborInspectionCost component.
		/// </summary>
		public Result RuleDeleteSREmpTB() 
		{
			Result r = Result.Success;
			GridState gsCosts = (GridState)this.GetControlValueContaining("gd_SREmployeeTimeBreakdown");

			if (gsCosts != null && gsCosts.DeletedKeys.Count > 0)
			{
				int costKey = Converter.CastToInt(gsCosts.DeletedKeys[0]);

				if (costKey > 1)
				{
					ILaborInspectionCost cost = NewComponent( "Welririx.CRM.LaborInspectionCost") as ILaborInspectionCost;
					
					if (cost != null)
					{
						cost.CostKey = costKey;
						r += cost.Load();

						if (r.IsSuccess && !r.IsNoDataFound)
						{
							r += ResourcesManagerBaseMethods.DeleteTransaction(cost);
						}
					}
				}
			}

			return r;
		}

		/// <summary>
		/// Each of these wrappers is named as a menu rule in HideGroupProjects and
		/// ShowGroupProjects. Each passes a fixed day count to SetViewRange, and 0 stands for all.
		/// </summary>
		public Result SetViewRange1()
		{
			return SetViewRange(1);
		}
	
		public Result SetViewRange7()
		{
			return SetViewRange(7);
		}
	
		public Result SetViewRange14()
		{
			return SetViewRange(14);
		}
	
		public Result SetViewRange30()
		{
			return SetViewRange(30);
		}
	
		public Result SetViewRangeAll()
		{
			return SetViewRange(0);//all
		}


		/// <summary>
		/// A null tree selection returns Success. Only the "Work Orders" and IDS_NODE_GP root
		/// segments do anything; any other root falls through the switch. The Work Orders branch
		/// stores the range, queues one tree-delete command for each loaded work order, then
		/// reloads the root's children. The group-project branch stores the range and refreshes the
		/// info panel for the selected node.
		/// </summary>
		public Result SetViewRange(int days)
		{
			Result r = Result.Success;

			TreeSelectionState js = GetControlValue(IDS_ResoucesManager_Tree) as TreeSelectionState;
			ArrayList nodesToRemove = new ArrayList();
			if(js != null)
			{
				string[] nodes = js.ActionNodeId.Split('.');
				IWorkOrderCollection wos ;
				string sNodeToRemove;

				// Example: an ActionNodeId of "Work Orders.1001" splits into ["Work Orders",
				// "1001"], so the first case runs.
				switch (nodes[0])
				{
					case "Work Orders":
						wos = (IWorkOrderCollection)CompList.GetByID(rm_WorkOrdersBind);
						foreach (IWorkOrder wo in wos)
						{
							nodesToRemove.Add(wo.WorkOrderNumber);
						}

						m_iViewRange_WO = days;

						// This rewrites the selection object's action node to the root segment
						// alone, so the code after it works against the branch root.
						js.ActionNodeId = nodes[0];
						sNodeToRemove = "";
						foreach (object onode in nodesToRemove) 
						{
							// Example: work order number 1001 gives the node id "Work
							// Orders.1001". The root is rebuilt by LoadChildNodes only after all
							// the delete commands have been queued.
							sNodeToRemove = nodes[0] + "." + onode.ToString();
							r += Page.AddCommand(new CmdTreeDeleteNode(IDS_ResoucesManager_Tree, sNodeToRemove));
						}

						r += LoadChildNodes(nodes[0], m_sCurrentUser);
						break;

					case IDS_NODE_GP:
                        IGroupProjectCollection gps = (IGroupProjectCollection)CompList.GetByID(rm_GroupProjectBind);
						foreach (IGroupProject gp in gps)
						{
							nodesToRemove.Add(gp.GroupProjectKey);
						}

						// SetGPWorkOrdersCompList reads this value to set the width of its
						// scheduled-date window.
						m_iViewRange_GP = days;
						r += UpdateInfoPanel(js.ActionNodeId, m_sCurrentUser);
						break;
				}
			}

			return r;
		}

		/// <summary>
		/// Loads the work-order collection bound to rm_WorkOrdersBind, filtered on the group
		/// project key, on the scheduled date measured from the "ViewDate" state value, and on
		/// CompletedDateTime being null. Example: a ViewDate of 10:30 on day D with a range of 7
		/// gives a lower limit of midnight on D and an upper limit of midnight on D+7, which is
		/// excluded because the comparison is Lesser.
		/// </summary>
		public Result SetGPWorkOrdersCompList(int iGPKey)
		{
			Result r = Result.Success;

			// The unboxing cast needs the "ViewDate" state to hold a DateTime. The next line drops
			// the time of day, so the window starts at midnight.
			DateTime dtLimitDown = (DateTime)GetStateValue("ViewDate");
			dtLimitDown = new DateTime(dtLimitDown.Year, dtLimitDown.Month, dtLimitDown.Day, 0, 0, 0);
			DateTime dtLimitUp = dtLimitDown.AddDays(Converter.CastToDouble(m_iViewRange_GP));

			IWorkOrderCollection wos = (IWorkOrderCollection)CompList.GetByID(rm_WorkOrdersBind);
			DBOperativeCollection dos = new DBOperativeCollection();
			IDOperativeByCommonID idoGPKey = new IDOperativeByCommonID("WorkManagement", "WorkOrder.GroupProject.GroupProjectKey", ComparisonOperator.Equal, iGPKey);
            
			DBOperativeCollection dosByRange = new DBOperativeCollection();
			DBOperativeCollection dosNoRange = new DBOperativeCollection();

			// A range of 0 uses only the lower limit and the null-date condition, so work orders
			// scheduled any time from that day on are included, with no upper limit.
			if (m_iViewRange_GP == 0)//All
			{
				IDOperativeByCommonID idoDownLimitRangeNoRange = new IDOperativeByCommonID("WorkManagement", "WorkOrder.ScheduledDateTime", ComparisonOperator.GreaterEqual, dtLimitDown);
				IDOperativeByCommonID idoSchedDateIsNullNoRange = new IDOperativeByCommonID("WorkManagement", "WorkOrder.ScheduledDateTime", ComparisonOperator.IsNull);
				
				dosNoRange.Add(idoDownLimitRangeNoRange);
				dosNoRange.Add(idoSchedDateIsNullNoRange);
			}
			else
			{
				IDOperativeByCommonID idoDownLimitRangeRange = new IDOperativeByCommonID("WorkManagement", "WorkOrder.ScheduledDateTime", ComparisonOperator.GreaterEqual, dtLimitDown);
				IDOperativeByCommonID idoUpLimitRangeRange = new IDOperativeByCommonID("WorkManagement", "WorkOrder.ScheduledDateTime", ComparisonOperator.Lesser, dtLimitUp);
				IDOperativeByCommonID idoSchedDateIsNullRange = new IDOperativeByCommonID("WorkManagement", "WorkOrder.ScheduledDateTime", ComparisonOperator.IsNull);


				dosByRange.Add(idoDownLimitRangeRange);
				dosByRange.Add(idoUpLimitRangeRange);

				// In the ranged case, the two limits are wrapped in their own nested group and
				// then combined with the null-date condition.
				dosNoRange.Add(new IDOpNestCollection(dosByRange, Concatinator.And, Concatinator.Or));
				dosNoRange.Add(idoSchedDateIsNullRange);
			}
			
			// This condition is added in both cases, so only work orders with no completion date
			// are loaded.
			IDOperativeByCommonID idoCompDate = new IDOperativeByCommonID("WorkManagement", "WorkOrder.CompletedDateTime", ComparisonOperator.IsNull);

			dos.Add(idoGPKey);
			dos.Add(new IDOpNestCollection(dosNoRange, Concatinator.Or, Concatinator.And));
			dos.Add(idoCompDate);


			// If no collection is bound, the filter is built but nothing loads, and Success is
			// returned.
			if (wos != null)
				r += wos.Load(dos);

			return r;
		}

		/// <summary>
		/// Sets the flag first, because NodeWorkOrders and LoadChildNodes run after it to replace
		/// and repopulate the Work Orders root. The root's context menu is then registered again.
		/// ShowGroupProjects follows the same steps with the flag cleared, so each method's last
		/// menu entry points to the other.
		/// </summary>
		public Result HideGroupProjects() 
		{ 
			Result r = Result.Success;

			m_bHide_GP_WOs = true;

			TreeNodeWeb twTree = new TreeNodeWeb("Work Orders", this.NodeWorkOrders());
			twTree.IconUrl = "none"; // hide the icon of the tnw
			r += Page.AddCommand(new CmdTreeReplaceNode(IDS_ResoucesManager_Tree, "Work Orders", twTree));

			r += LoadChildNodes("Work Orders", m_sCurrentUser);

			MenuCommandCollection oCmdColl = new MenuCommandCollection();
			// The second argument names the rule to run. The view-range and group-project entries
			// name public methods in this class, so renaming those methods means updating these
			// strings.
			oCmdColl.Add( new MenuCommand(AddWorkOrderList(), "OnAddListRule")  );
			oCmdColl.Add( new MenuCommand(AddWorkOrder(), "OnAddWORule") );
			oCmdColl.Add( new MenuCommand(SetViewRangeLocalString("1"), "SetViewRange1") );
			oCmdColl.Add( new MenuCommand(SetViewRangeLocalString("7"), "SetViewRange7") );
			oCmdColl.Add( new MenuCommand(SetViewRangeLocalString("14"), "SetViewRange14") );
			oCmdColl.Add( new MenuCommand(SetViewRangeLocalString("30"), "SetViewRange30") );
			oCmdColl.Add( new MenuCommand(SetViewRangeLocalString("all"), "SetViewRangeAll") );
			// Passing false chooses the label for the "show" action, which is paired with
			// ShowGroupProjects. ShowGroupProjects passes true and pairs it with
			// HideGroupProjects.
			oCmdColl.Add( new MenuCommand(GroupProjectLocalString(false), "ShowGroupProjects") );


			CmdAddTreeContextMenuCommands cmdMenu = new CmdAddTreeContextMenuCommands(IDS_ResoucesManager_Tree, "Work Orders", true, oCmdColl);

			r += Page.AddCommand(cmdMenu);

			return r; 
		}
	
		/// <summary>
		/// Mirror of HideGroupProjects: it clears m_bHide_GP_WOs, rebuilds the root, and registers
		/// a menu whose last entry hides group projects again.
		/// </summary>
		public Result ShowGroupProjects() 
		{ 
			Result r = Result.Success;

			m_bHide_GP_WOs = false;

			TreeNodeWeb twTree = new TreeNodeWeb("Work Orders", this.NodeWorkOrders());
			twTree.IconUrl = "none"; // hide the icon of the tnw
			r += Page.AddCommand(new CmdTreeReplaceNode(IDS_ResoucesManager_Tree, "Work Orders", twTree));

			r += LoadChildNodes("Work Orders", m_sCurrentUser);

			MenuCommandCollection oCmdColl = new MenuCommandCollection();
			oCmdColl.Add( new MenuCommand(AddWorkOrderList(), "OnAddListRule")  );
			oCmdColl.Add( new MenuCommand(AddWorkOrder(), "OnAddWORule") );
			oCmdColl.Add( new MenuCommand(SetViewRangeLocalString("1"), "SetViewRange1") );
			oCmdColl.Add( new MenuCommand(SetViewRangeLocalString("7"), "SetViewRange7") );
			oCmdColl.Add( new MenuCommand(SetViewRangeLocalString("14"), "SetViewRange14") );
			oCmdColl.Add( new MenuCommand(SetViewRangeLocalString("30"), "SetViewRange30") );
			oCmdColl.Add( new MenuCommand(SetViewRangeLocalString("all"), "SetViewRangeAll") );
			oCmdColl.Add( new MenuCommand(GroupProjectLocalString(true), "HideGroupProjects") );

			CmdAddTreeContextMenuCommands cmdMenu = new CmdAddTreeContextMenuCommands(IDS_ResoucesManager_Tree, "Work Orders", true, oCmdColl);

			r += Page.AddCommand(cmdMenu);

			return r; 
		}

		/// <summary>
		/// Opens TransactionsApplet in "Reserve" mode with arguments chosen by how many segments
		/// the node id has. With five segments, the entity type is at index 3 and the key at index
		/// 4. With four, they are at indexes 2 and 3. Any other count passes "Reserve", segment 1
		/// as an int, and segment 0, in that changed order. Example: "a.b.c.Item.42" gives {"Item",
		/// "Reserve", "42"}.
		/// </summary>
		public Result ReserveTransaction() 
		{
			Result r = Result.Success;
			string sEntityType = "";
			string sEntityKey = "";
			TreeSelectionState sel = (TreeSelectionState)GetControlValueContaining(IDS_ResoucesManager_Tree);

			if (sel != null)
			{			
				string[] nodes = sel.ActionNodeId.Split('.');
				if (nodes.Length == 5) 
				{
					sEntityType = nodes[3];
					sEntityKey = nodes[4];					
					r += this.CallChildApplet( "Welririx.Inventory.Transactions.TransactionsApplet", null, new object[] {sEntityType, "Reserve", sEntityKey} );
				}
				else if (nodes.Length == 4) // Stock Item Node selected
				{
					sEntityType = nodes[2];
					sEntityKey = nodes[3];					
					r += this.CallChildApplet( "Welririx.Inventory.Transactions.TransactionsApplet", null, new object[] {sEntityType, "Reserve", sEntityKey} );					
				}
				else  // Transaction Node selected
				{
					int id = Converter.CastToInt(nodes[1]);	
					r += this.CallChildApplet( "Welririx.Inventory.Transactions.TransactionsApplet", null, new object[] {"Reserve", id, nodes[0].ToString()} );					
				}
			}

			return r;
		}

		/// <summary>
		/// Any segment count other than five is read as four segments. With no selection, the
		/// applet is still opened, with empty strings for the type and key.
		/// </summary>
		public Result ReceiptTransaction() 
		{
			Result r = Result.Success;
			string sEntityType = "";
			string sEntityKey = "";
			TreeSelectionState sel = (TreeSelectionState)GetControlValueContaining(IDS_ResoucesManager_Tree);

			if (sel != null)
			{			
				string[] nodes = sel.ActionNodeId.Split('.');
				if (nodes.Length == 5)
				{
					sEntityType = nodes[3];
					sEntityKey = nodes[4];					
				}
				else // Stock Item Node selected
				{
					sEntityType = nodes[2];
					sEntityKey = nodes[3];					
				}
			}
			r += this.CallChildApplet( "Welririx.Inventory.Transactions.TransactionsApplet", null, new object[] {sEntityType, "Receipt", sEntityKey} );
			
			return r;
		}

		/// <summary>
		/// Same selection rules as ReceiptTransaction, but opens the applet in "Adjustment" mode.
		/// </summary>
		public Result AdjustTransaction() 
		{
			Result r = Result.Success;
			string sEntityType = "";
			string sEntityKey = "";
			TreeSelectionState sel = (TreeSelectionState)GetControlValueContaining(IDS_ResoucesManager_Tree);

			if (sel != null)
			{			
				string[] nodes = sel.ActionNodeId.Split('.');

				if (nodes.Length == 5) // Transaction Node Selected
				{
					sEntityType = nodes[3];
					sEntityKey = nodes[4];					
				}
				else // Stock Item Node selected -- reserver button not available
				{
					sEntityType = nodes[2];
					sEntityKey = nodes[3];					
				}				
			}
			r += this.CallChildApplet( "Welririx.Inventory.Transactions.TransactionsApplet", null, new object[] {sEntityType, "Adjustment", sEntityKey} );
			
			return r;
		}

		/// <summary>
		/// Same selection rules as ReceiptTransaction, but opens the applet in "Transfer" mode.
		/// </summary>
		public Result TransferTransaction() 
		{
			Result r = Result.Success;
			string sEntityType = "";
			string sEntityKey = "";
			TreeSelectionState sel = (TreeSelectionState)GetControlValueContaining(IDS_ResoucesManager_Tree);

			if (sel != null)
			{			
				string[] nodes = sel.ActionNodeId.Split('.');

				if (nodes.Length == 5) // Transaction Node Selected
				{
					sEntityType = nodes[3];
					sEntityKey = nodes[4];					
				}
				else // Stock Item Node selected -- reserver button not available
				{
					sEntityType = nodes[2];
					sEntityKey = nodes[3];					
				}
			}
			r += this.CallChildApplet( "Welririx.Inventory.Transactions.TransactionsApplet", null, new object[] {sEntityType, "Transfer", sEntityKey} );
			
			return r;
		}

		/// <summary>
		/// Follows the three-way layout of ReserveTransaction in "Issue" mode. The argument order
		/// changes for the last case in the same way.
		/// </summary>
		public Result IssueTransaction() 
		{
			Result r = Result.Success;
			TreeSelectionState sel = (TreeSelectionState)GetControlValueContaining(IDS_ResoucesManager_Tree);
			
			if (sel != null)
			{			
				string[] nodes = sel.ActionNodeId.Split('.');

				if (nodes.Length == 5) // Transaction Node selected
				{
					string sEntityType = nodes[3];
					string sEntityKey = nodes[4];
					r += this.CallChildApplet( "Welririx.Inventory.Transactions.TransactionsApplet", null, new object[] {sEntityType, "Issue", sEntityKey} );
				}
				else 
					if (nodes.Length == 4) // Stock Item Node selected
				{
					string sEntityType = nodes[2];
					string sEntityKey = nodes[3];					
					r += this.CallChildApplet( "Welririx.Inventory.Transactions.TransactionsApplet", null, new object[] {sEntityType, "Issue", sEntityKey} );
				}
				else  // Reservation
				{
					int id = Converter.CastToInt(nodes[1]);	
					r += this.CallChildApplet( "Welririx.Inventory.Transactions.TransactionsApplet", null, new object[] {"Issue", id, nodes[0].ToString()} );					
				}
			}
			
			return r;
		}
		
		/// <summary>
		/// Reads the work order key from the third node segment and opens the work order cost-add
		/// applet with false. InsertCostFromSchedules passes true for the same applet.
		/// </summary>
		public Result InsertCostFromEstimates()
		{			
			Result r = Result.Success;

			TreeSelectionState js = GetControlValue(IDS_ResoucesManager_Tree) as TreeSelectionState;
			string[] nodes = js.ActionNodeId.Split('.');
			string sSourceNode = nodes[0];
			int iWOKey = Converter.CastToInt(nodes[2]);

			r += this.CallChildApplet( "Welririx.WorkManagement.WorkOrderCostsAddApplet", null, new object[] {iWOKey, false} );
			
			return r;
		}

		/// <summary>
		/// The root segment picks the cost-add applet, and the third segment is the key. Example:
		/// "Work Orders.x.57" opens WorkOrderCostsAddApplet with {57, true}. Roots that match no
		/// case open nothing and return Success.
		/// </summary>
		public Result InsertCostFromSchedules()
		{
			Result r = Result.Success;

			TreeSelectionState js = GetControlValue(IDS_ResoucesManager_Tree) as TreeSelectionState;
			string[] nodes = js.ActionNodeId.Split('.');
			string sSourceNode = nodes[0];
			string sKey = nodes[2];
			int iKey = Converter.CastToInt(sKey);

			switch (sSourceNode)
			{
				case "Work Orders":
					r += this.CallChildApplet( "Welririx.WorkManagement.WorkOrderCostsAddApplet", null, new object[] {iKey, true} );
					break;
				case IDS_NODE_GP:
					r += this.CallChildApplet( "Welririx.WorkManagement.GroupProjectCostsAddApplet", null, new object[] {iKey} );
					break;
				case IDS_NODE_SERVICE:
                    r += this.CallChildApplet("Welririx.CRM.CRMCostsAddApplet", null, new object[] { iKey });
					break;
				case IDS_NODE_INSPECTION:
                    r += this.CallChildApplet("Welririx.AssetManagement.INSPCostsAddApplet", null, new object[] { iKey, true });
					break;
			}			
			
			return r;
		}

		/// <summary>
		/// The viewer opens only when the argument is a boxed int. Any other value, such as the
		/// string "5" or null, returns Success without doing anything.
		/// </summary>
		public Result OpenWorkOrder(object oWO)
		{
			Result r = Result.Success;

			if (oWO is int)
			{
				int iWOKey = Converter.CastToInt(oWO);

                r += this.CallChildApplet("Welririx.WorkManagement.WorkOrderViewerApplet", null, new object[] { iWOKey });
			}

			return r;
		}
		
		/// <summary>
		/// Same rule as OpenWorkOrder: only a boxed int key opens the group project viewer.
		/// </summary>
		public Result OpenGroupProject(object oGP)
		{
			Result r = Result.Success;

			if (oGP is int)
			{
				int iGPKey = Converter.CastToInt(oGP);

                r += this.CallChildApplet("Welririx.WorkManagement.GroupProjectViewerApplet", null, new object[] { iGPKey });
			}

			return r;
		}

		/// <summary>
		/// Same rule as OpenWorkOrder: only a boxed int key opens the service request viewer.
		/// </summary>
		public Result OpenServiceRequest(object oSR)
		{
			Result r = Result.Success;

			if (oSR is int)
			{
				int iSRKey = Converter.CastToInt(oSR);

				r += this.CallChildApplet("Welririx.CRM.SRInfoViewerChildApplet", null, new object[] { iSRKey });
			}

			return r;
		}

        /// <summary>
        /// Creates a one-table DataSet holding the summary grid's columns, then passes it by ref to
        /// LoadInspectionCost four times: for labor, fleet equipment, plant equipment and vehicle
        /// costs. Each call gets its own collection, entity name and node constant. The usage,
        /// units and cost columns are added without a type, so DataColumn makes them strings.
        /// </summary>
        private Result SummarizeInspectionCosts(out DataSet ds, int iAssetType, int iInspectionKey, string sInspectionSource)
        {
            Result r = Result.Success;
            ds = new DataSet();
            ds.Tables.Add();
            ds.Tables[0].Columns.Add("gcSummaryOrdinal", System.Type.GetType("System.String"));
            ds.Tables[0].Columns.Add("gcSummaryCostKey", System.Type.GetType("System.Int32"));
            ds.Tables[0].Columns.Add("gcSummaryChargeFrom", typeof(DateTime));
            ds.Tables[0].Columns.Add("gcSummaryChargeEnd", typeof(DateTime));
            ds.Tables[0].Columns.Add("gcSummaryUsageType", System.Type.GetType("System.String"));
            ds.Tables[0].Columns.Add("gcSummaryItemType", System.Type.GetType("System.String"));
            ds.Tables[0].Columns.Add("gcSummaryItem", System.Type.GetType("System.String"));
            ds.Tables[0].Columns.Add("gcSummaryDescription", System.Type.GetType("System.String"));
            ds.Tables[0].Columns.Add("gcSummaryUsage");
            ds.Tables[0].Columns.Add("gcSummaryUnits");
            ds.Tables[0].Columns.Add("gcSummaryCost");
            ds.Tables[0].Columns.Add("gcSummarySourceBudgetNum", System.Type.GetType("System.String"));
            ds.Tables[0].Columns.Add("gcSummaryDestBudgetNum", System.Type.GetType("System.String"));
            ds.Tables[0].Columns.Add("gcSummaryComments", System.Type.GetType("System.String"));
            ds.Tables[0].Columns.Add("gcEmployeeName", System.Type.GetType("System.String"));

            //labour
            Welririx.AssetManagement.IAssetInspectionLaborCostCollection InspectionLaborCostCol =
                (Welririx.AssetManagement.IAssetInspectionLaborCostCollection) NewComponent("Welririx.AssetManagement.AssetInspectionLaborCostCollection");

            // Each load runs even if an earlier one failed. Their results are combined into r, so
            // a failure in any of the four shows in the returned Result.
            r += LoadInspectionCost(  InspectionLaborCostCol, 
                        "AssetManagement",
                        "AssetInspectionLaborCost", 
                        ref ds, 
                        iAssetType, 
                        iInspectionKey,
                        sInspectionSource,
                        IDS_NODE_LABOR);
            //equipment

            Welririx.AssetManagement.IAssetInspectionFleetEquipmentCostCollection InspectionFleetEquipmentCostCol =
                (Welririx.AssetManagement.IAssetInspectionFleetEquipmentCostCollection) NewComponent("Welririx.AssetManagement.AssetInspectionFleetEquipmentCostCollection");

            r += LoadInspectionCost( InspectionFleetEquipmentCostCol, 
                        "AssetManagement",
                        "AssetInspectionFleetEquipmentCost", 
                        ref ds, 
                        iAssetType, 
                        iInspectionKey,
                        sInspectionSource,
                        IDS_NODE_FLEETEQUIP );

            Welririx.AssetManagement.IAssetInspectionPlantEquipmentCostCollection InspectionPlantEquipmentCostCol =
                (Welririx.AssetManagement.IAssetInspectionPlantEquipmentCostCollection) NewComponent("Welririx.AssetManagement.AssetInspectionPlantEquipmentCostCollection");

            r += LoadInspectionCost( InspectionPlantEquipmentCostCol, 
                        "AssetManagement",
                        "AssetInspectionPlantEquipmentCost", 
                        ref ds, 
                        iAssetType, 
                        iInspectionKey,
                        sInspectionSource,
                        IDS_NODE_PLANTEQUIP);

            Welririx.AssetManagement.IAssetInspectionVehicleCostCollection InspectionVehicleCostCol =
                (Welririx.AssetManagement.IAssetInspectionVehicleCostCollection) NewComponent("Welririx.AssetManagement.AssetInspectionVehicleCostCollection");

            r += LoadInspectionCost(  InspectionVehicleCostCol, 
                        "AssetManagement",
                        "AssetInspectionVehicleCost", 
                        ref ds, 
                        iAssetType, 
                        iInspectionKey,
                        sInspectionSource,
                        IDS_NODE_VEHICLE);

            return r;

        }

    }
}
