/*
 * Runs a popup where the current user picks work orders from a generic search window and links
 * each one to that user through a work order manager component. InitView registers the manager
 * through SetDefaultValue, stores the user and opens the search with ReturnFromPopup as its
 * callback. ReturnFromPopup passes each selected row's number to UpdateWorkOrderRule. That method
 * looks for an existing user and work order pairing and warns if it finds one. Otherwise it adds
 * the pairing, reloads a tree node and closes the popup. The current user is kept across requests
 * by the state save and retrieve overrides.
 */
using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.WorkManagement;
using Welririx.Resources;



namespace Welririx.ResourcesManager
{
    public class WorkOrderPopApplet : ResourcesManagerBrowserApplet
    {
		#region Variables
        
		private const string rm_WorkOrderBind = "WorkOrder";
        private const string rm_WorkOrderManagerBind = "WorkOrderManager";
        private const string rm_WorkOrderMoniker = "Welririx.WorkManagement.WorkOrder";
		
		#endregion

		#region Applet Lifecycle Methods
		#region RetrieveStateSettings
		protected override Result RetrieveStateSettings()
		{
			// Restores the user that SaveStateSettings stored, so UpdateWorkOrderRule and
			// RefreshNodeRule still see it on later requests.
			this.m_sCurrentUser = (string)GetStateValue("m_sCurrentUser");
			return base.RetrieveStateSettings();
		}
		#endregion
		#region InitialLoad
		protected override Result InitialLoad()
		{
			Result r = Result.Success;
			r = base.InitialLoad();
			if (r.IsSuccess)
			{
				string sPageUrl = "/WorkOrder/WorkOrderPopup.aspx";
				// Recorded only when the base load succeeded; CleanUpStateSettings clears it
				// again.
				this.SaveStateValue("CurrentPage", sPageUrl);
			}
			return r;
		}
		#endregion
		#region CleanUpStateSettings
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			// The session can be null, so it is checked before the tree node table is removed.
			if(VContext.Session != null)
			{
				if(VContext.Session["htTreeNodeIds"] != null)
				{
					VContext.Session.Remove("htTreeNodeIds");
				}

			}
			ClearStateValue("CurrentPage");
			ClearStateValue( "m_sCurrentUser" );
		}
		#endregion
		#region SaveStateSettings
		protected override void SaveStateSettings()
		{
			base.SaveStateSettings();
			SaveStateValue("m_sCurrentUser", this.m_sCurrentUser);
		}
		#endregion
		#endregion
		#region Properties
		protected override string PageUrl
		{
			get
			{
				return PagePath + "/WorkOrderPopup.aspx";
			}
		}
		#endregion
		#region Methods
		#region InitView

		public Result InitView(string sCurrentUser)
		{
			Result r = Result.Success;

			// Runs first so the manager is already in CompList when selections come back; later
			// results are added to r with +=.
			r = SetDefaultValue();

			m_sCurrentUser = sCurrentUser;
			r += OpenGenericSearchWindow(new EventDelegate(ReturnFromPopup), true, false, rm_WorkOrderMoniker, rm_WorkOrderBind + ".WorkOrderNumber");
			return r;
        }

		#endregion
		#region ReturnFromPopup
		public Result ReturnFromPopup(params object[] parameters)
		{
			Result r = Result.Success;

			// No arguments, or a first argument that is not a GridState, is ignored and the method
			// returns success.
			if (parameters != null && parameters.Length > 0 && parameters[0] is GridState)
			{
				GridState gs = (GridState) parameters[0];
                if (gs.SelectedRows.Count > 0)
				{
                    foreach (GridState.GridRow gr in gs.SelectedRows)
					{                        
                        // The first cell is taken as the work order number, and
                        // UpdateWorkOrderRule converts it with Convert.ToInt32, which throws if
                        // the text is not numeric.
                        string sWorkOrder = gr.Cells[0].Value.ToString();
                        // Results are summed, so a failed row does not stop the rows after it.
                        r += UpdateWorkOrderRule(sWorkOrder);						
					}
				}
			}
			return r;
		}
		#endregion
        #region SetDefaultValue
        public Result SetDefaultValue()
		{
			Result r = Result.Success;
			IWorkOrderManager woManager = (IWorkOrderManager) NewComponent("Welririx.ResourcesManager.WorkOrderManager");
			// Registered under this key so UpdateWorkOrderRule can find the manager with GetByID.
			CompList.Add(woManager, rm_WorkOrderManagerBind);										        

			return r;
        }
        #endregion			
		#region RefreshNodeRule
		public override Result RefreshNodeRule(string sNodeId)
		{
			return LoadChildNodes(sNodeId, m_sCurrentUser);
		}
		#endregion		
		#region UpdateWorkOrderRule
		public Result UpdateWorkOrderRule(string sWorkOrder)
		{
			Result r = Result.Success;


            // If SetDefaultValue has not run, no manager is found and the method does nothing and
            // returns success.
            IWorkOrderManager woManager = (IWorkOrderManager)CompList.GetByID(rm_WorkOrderManagerBind);
            if (woManager != null)
            {
                // Cleared before each search because the same component is reused for every
                // selected row.
                woManager.Clear();
                DBOperativeCollection dbOpSearch = new DBOperativeCollection();
                DBOperativeCollection dbOpInnerSearch = new DBOperativeCollection();

                // Filters on the manager's EmployeeID equal to the current user. For example, user
                // E1 picking order 42 searches for an existing E1 and 42 pairing.
                dbOpSearch.Add(new IDOperativeByCommonID("ResourcesManager", rm_WorkOrderManagerBind + ".Manager.EmployeeID", ComparisonOperator.Equal, m_sCurrentUser));
                dbOpInnerSearch.Add(new IDOperativeByCommonID("ResourcesManager", rm_WorkOrderManagerBind + "." + rm_WorkOrderBind + ".WorkOrderNumber", ComparisonOperator.Equal, System.Convert.ToInt32(sWorkOrder)));
                dbOpSearch.Add(new IDOpNestCollection(dbOpInnerSearch, Concatinator.Concat, Concatinator.Concat));

                if (ValidatePageControls())
                {
                    r = woManager.Load(dbOpSearch);

                    // A loaded record means the pairing already exists, so only a message is shown
                    // and nothing is added.
                    if (woManager.IsLoaded)
                    {
                        string sMessage = "Not able to add duplicate Work Order.";
                        LoadLocalString(ref sMessage, "sAddedWorkOrder");
                        OpenMessageBox(sMessage);
                    }
                    else if (r.IsSuccess)
                    {
                        woManager.Manager.EmployeeID = m_sCurrentUser;
                        woManager.WorkOrder.WorkOrderNumber = System.Convert.ToInt32(sWorkOrder);
                        // Adds the pairing only when nothing was loaded and the load itself
                        // succeeded.
                        r = ResourcesManagerBaseMethods.AddTransaction(woManager);
                        if (r.IsSuccess)
                        {
                         
						    // Refreshes the new order's own node if it exists, such as Work
						    // Orders.42, then falls back to the work order folder node, then to
						    // the root.
						    string sNodeId = "Work Orders." + woManager.WorkOrder.WorkOrderNumber;			
						    if(!htHasNodeId(sNodeId))
						    {
							    if (htHasNodeId(IDS_NODE_WO))
								    sNodeId = IDS_NODE_WO;
							    else
								    sNodeId = IDS_NODE_ROOT;
						    }						            			
						    r += LoadChildNodes(sNodeId, m_sCurrentUser);	
						    // The popup closes only after a successful add; after a duplicate or a
						    // failure it stays open.
						    r += CloseApplet(false);                                   
                        }
                    }
                }
            }
			return r;
		}
        #endregion	
		#endregion
	}
}
