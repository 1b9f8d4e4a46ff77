/*
 * Adds a service request to the current user's managed list. InitView records the user, registers
 * a fresh ServiceRequestManager component in CompList and opens a service request search whose
 * selection comes back to ReturnFromPopup. That callback hands the chosen number to
 * UpdateServiceRequestRule, which rejects duplicates for the same manager, saves a new record
 * through AddTransaction, reloads a tree node and closes the applet. InitialLoad sets the
 * CurrentPage state, and CleanUpStateSettings clears it and drops the cached tree node ids from
 * session.
 */
using System;
using Welririx.Core;
namespace Welririx.ResourcesManager
{
    using Welririx.Core.Data;
    using Welririx.UI.Web.Controls;
    using Welririx.UI.Web.Events;

    /// <summary>
    /// Summary description for ServicePopApplet.
    /// </summary>
    public class ServicePopApplet : ResourcesManagerBrowserApplet
    {
        /// <summary>
        /// Moniker of the component created in SetDefaultValue; the matching Bind name is the key
        /// used to fetch it back from CompList.
        /// </summary>
        private const string rm_ServiceRequestManagerMoniker = "Welririx.ResourcesManager.ServiceRequestManager";
        private const string rm_ServiceRequestMoniker = "Welririx.CRM.ServiceRequest";
        private const string rm_ServiceRequestBind = "ServiceRequest";
        private const string rm_ServiceRequestManagerBind = "ServiceRequestManager";
        private const string rm_EmployeeBind = "Employee";

        // Overriding PageUrl
        protected override string PageUrl
        {
            get
            {
                return this.PagePath + "/ServicePopup.aspx";
            }
        }

        // Initiate ServicePopApplet
        public Result InitView(string sCurrentUser)
        {

            // SetDefaultValue's result is then combined with the search window's result, so the
            // search opens even if registration reports failure.
            Result result = Result.Success;
            m_sCurrentUser = sCurrentUser;

            // Set default values
            result = SetDefaultValue();

            // Open Search Applet
            result += this.OpenGenericSearchWindow(new EventDelegate(ReturnFromPopup),
                true, false, rm_ServiceRequestMoniker, "ServiceRequest.ServiceRequestNumber");

            return result;
        }


        public Result ReturnFromPopup(params object[] parameters)
        {

            Result result = Result.Success;

            // Only a GridState from the search is acted on; any other, null or empty callback
            // returns Success with no changes.
            if (parameters != null && parameters.Length > 0 && parameters[0] is GridState)
            {
                GridState gridState = (GridState)parameters[0];

                if (gridState.SelectedRows.Count > 0)
                {
                    // Only the first selected row's first cell is used; a row whose first cell is
                    // 1042 passes "1042" on.
                    string sServiceRequest = gridState.SelectedRows[0].Cells[0].Value.ToString(); //Service Request Number

                    result += UpdateServiceRequestRule(sServiceRequest);
                }
            }

            return result;
        }

        public Result SetDefaultValue()
        {
            Result result = Result.Success;

            // Create new for ServiceRequestManager
            CompList.Add(NewComponent(rm_ServiceRequestManagerMoniker), rm_ServiceRequestManagerBind);

            return result;
        }

        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();

            if (VContext.Session != null)
            {

                if (VContext.Session["htTreeNodeIds"] != null)
                {
                    VContext.Session.Remove("htTreeNodeIds");
                }
            }

            this.ClearStateValue("CurrentPage");

        }


        protected override Result InitialLoad()
        {

            Result result = Result.Success;
            // The page name is stored only when the base load succeeded.
            result = base.InitialLoad();

            if (result.IsSuccess)
            {
                string sPageName = "ServicePopup.aspx";
                this.SaveStateValue("CurrentPage", sPageName);
            }

            return result;
        }

        public Result UpdateServiceRequestRule(string sServiceRequest)
        {

            Result result = Result.Success;

            // SetDefaultValue must have run first, since the manager is looked up by the bind name
            // it registers.
            ServiceRequestManagerBase srm = (ServiceRequestManagerBase)CompList.GetByID(rm_ServiceRequestManagerBind);

            // Clear EmployeeID
            srm.Clear();

            // Search for duplicates
            DBOperativeCollection dboc_CheckDup = new DBOperativeCollection();
            DBOperativeCollection dboc_CheckDupNest = new DBOperativeCollection();

            // Duplicate filter: the manager is the current supervisor AND the request number matches, so
            // the same request for a different manager is not treated as a duplicate.
            dboc_CheckDup.Add(new IDOperativeByCommonID("ResourcesManager", "ServiceRequestManager.Manager.EmployeeID", ComparisonOperator.Equals, m_sCurrentUser));
            // Convert.ToInt32 parses the number here, before validation, so a non-numeric value
            // throws FormatException out of this method.
            dboc_CheckDupNest.Add(new IDOperativeByCommonID("ResourcesManager", "ServiceRequestManager.ServiceRequest.ServiceRequestNumber", ComparisonOperator.Equals, Convert.ToInt32(sServiceRequest)));
            dboc_CheckDup.Add(new IDOpNestCollection(dboc_CheckDupNest, Concatinator.And));

            // Validate Server-side validation
            if (ValidatePageControls())
            {
                // Reached only when page validation passes; if it fails, the method returns
                // Success and saves nothing.
                result = srm.Load(dboc_CheckDup);
                // A loaded record means this manager already has the request, so only the message
                // is shown and the Load result is returned.
                if (srm.IsLoaded)
                {
                    string sAlreadyAdded = "Not able to add duplicate Service Request.";
                    LoadLocalString(ref sAlreadyAdded, "sAddedService");
                    OpenMessageBox(sAlreadyAdded);
                }
                else if (result.IsSuccess)
                {
                    // set EmployeeID
                    srm.Manager.EmployeeID = m_sCurrentUser;
                    srm.ServiceRequest.ServiceRequestNumber = Convert.ToInt32(sServiceRequest);

                    // The fields are set on the cleared component before it is saved, so the new
                    // row carries the current user and the selected number.
                    result = ResourcesManagerBaseMethods.AddTransaction(srm);

                    if (result.IsSuccess)
                    {
                        // For request 1042 this gives "Services.1042". If the tree has no such
                        // node, the service group node is reloaded instead, and failing that, the
                        // root.
                        string sNodeId = "Services." + srm.ServiceRequest.ServiceRequestNumber;

                        // checks if there is a node for Service Request.
                        if (!htHasNodeId(sNodeId))
                        {

                            // Check 2nd parent in node.
                            if (htHasNodeId(IDS_NODE_SERVICE))
                            {
                                sNodeId = IDS_NODE_SERVICE;
                            }
                            else //go to 1st parent by default
                            {
                                sNodeId = IDS_NODE_ROOT;
                            }
                        }

                        // Child nodes are reloaded before the applet closes, and both results are
                        // added to the returned Result.
                        result += LoadChildNodes(sNodeId, m_sCurrentUser);

                        // Close the current applet.
                        result += CloseApplet(true);
                    }
                }
            }
            return result;
        }

        // Re-loading child nodes of a node
        public override Result RefreshNodeRule(string sNodeId)
        {
            // Reloads the given node's children for the user recorded by InitView.
            return LoadChildNodes(sNodeId, m_sCurrentUser);
        }
    }
}
