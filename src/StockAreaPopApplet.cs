/*
 * Adds a stock area to the current user's managed list through a modal page. InitView records the
 * user, registers a StockAreaManager component in CompList and opens StockAreaPopup.aspx.
 * OpenStockAreaPopup launches a stock area picker whose choice StockAreaPopupClosed writes into
 * the ebStockArea box. UpdateStockAreaManagerRule checks access and duplicates, saves through
 * AddTransaction and closes the modal view with a tree refresh request. InitialLoad stores
 * CurrentPage, and CleanUpStateSettings clears it along with EmpCollection and the session's tree
 * node ids.
 */
using System;
namespace Welririx.ResourcesManager
{
    using Welririx.Core;
    using Welririx.UI.Web.Events;

	/// <summary>
	/// Summary description for StockAreaPopApplet.
	/// </summary>
    public class StockAreaPopApplet : ResourcesManagerBrowserApplet
    {
        //StockAreaManager
        private const string rm_StockAreaManagerMoniker = "Welririx.ResourcesManager.StockAreaManager";
        private const string rm_StockAreaManagerBind = "StockAreaManager";

        private const string rm_EmployeeBind = "Employee";

        //	Overriding PageUrl
        protected override string PageUrl
        {
            get
            {
                return this.PagePath + "/StockAreaPopup.aspx";
            }
        }

        //	Initiate StockAreaPopApplet
        public Result InitView(string sCurrentUser)
        {
            Result result = Result.Success;
            m_sCurrentUser = sCurrentUser;

            // Get the path
            string sNonSpecificPath = this.PagePath.Substring(0, this.PagePath.IndexOf("ResourcesManagerApplet") - 1);

            // Set default values
            result = SetDefaultValue();

            // PagePath was cut just before "ResourcesManagerApplet": "/app/ResourcesManagerApplet"
            // gives "/app", and a missing segment makes the length negative so Substring throws.
            // The modal opens only if SetDefaultValue succeeded.
            if (result.IsSuccess)
            {
                // Opens PageUrl in a modal window with the generic popup width, the stock area
                // height and a fixed title.
                result = OpenModalWindow(PageUrl, GENERIC_POPUP_WIDTH, STOCKAREA_POPUP_HEIGHT, "Add Stock Area to List");
            }

            return result;
        }

        public Result SetDefaultValue()
        {
            // Registers the manager by moniker string under the bind name that
            // UpdateStockAreaManagerRule later fetches.
            Result result = Result.Success;

            //StockAreaManager
            CompList.Add(rm_StockAreaManagerMoniker, rm_StockAreaManagerBind);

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
            this.ClearStateValue("EmpCollection");
        }

        protected override Result InitialLoad()
        {
            Result result = Result.Success;
            // CurrentPage is saved only after a successful base load.
            result = base.InitialLoad();

            if (result.IsSuccess)
            {
                string sPageName = "StockAreaPopup.aspx";
                this.SaveStateValue("CurrentPage", sPageName);
            }

            return result;
        }

        public Result UpdateStockAreaManagerRule()
        {

            Result result = Result.Success;

            // Needs SetDefaultValue to have run, since the manager is fetched by its bind name.
            StockAreaManagerBase sam = (StockAreaManagerBase)CompList.GetByID(rm_StockAreaManagerBind);

            // Validate Server-side validation
            if (ValidatePageControls())
            {
                // check to see if stock area is valid 
                if (!sam.StockArea.HasStockAreaAccess())
                {
                    // show invalid message
                    string sInvalidStockArea = "InvalidStockArea";

                    // Without access, the message is attached to ebStockArea and the method
                    // returns Success without saving.
                    LoadLocalString(ref sInvalidStockArea, sInvalidStockArea);
                    SetValidationMessage("ebStockArea", sInvalidStockArea);
                    return result;
                }

                // set EmployeeID
                sam.Manager.EmployeeID = m_sCurrentUser;

                // searching for duplicates.
                result = sam.Load();
                // Load is called after EmployeeID is set. IsLoaded is treated as an existing entry
                // for this user, so only a message is shown and the Load result is returned.
                if (sam.IsLoaded)
                {
                    string sAlreadyAdded = "Not able to add duplicate Stock Area.";
                    LoadLocalString(ref sAlreadyAdded, "sAddedStockArea");
                    OpenMessageBox(sAlreadyAdded);
                }
                else if (result.IsSuccess)
                {
                    // Reached only when Load found nothing and succeeded.
                    result = ResourcesManagerBaseMethods.AddTransaction(sam);
                    if (result.IsSuccess)
                    {
                        string sNodeId = "Stock Area." + sam.StockArea.StockArea;

                        // checks if there is a node for Stock Area.
                        if (!htHasNodeId(sNodeId))
                        {

                            // Check 2nd parent in node.
                            if (htHasNodeId(IDS_NODE_STOCKAREA))
                            {
                                sNodeId = IDS_NODE_STOCKAREA;
                            }
                            else //go to 1st parent by default
                            {
                                sNodeId = IDS_NODE_ROOT;
                            }
                        }
                        // refresh node in overview page
                        CloseModalView(RefreshNodeRuleName, new object[] { IDS_NODE_STOCKAREA });
                    }
                }
            }
            return result;
        }


        // Re-loading child nodes of a node
        public override Result RefreshNodeRule(string sNodeId)
        {
            // Reloads the given node's children for the user stored by InitView.
            return LoadChildNodes(sNodeId, m_sCurrentUser);
        }


        // Select a Stock Area from the Stock Area list
        public Result OpenStockAreaPopup()
        {

            // Get Stock Area
            string sStockArea = GetControlValueContaining("ebStockArea").ToString();

            // The current ebStockArea text is passed to the picker, and StockAreaPopupClosed
            // receives its answer.
            return CallChildApplet("Welririx.Inventory.Setup.StockAreaPopupApplet", new EventDelegate(StockAreaPopupClosed), true, sStockArea);
        }


        // return from stock area popup 
        public Result StockAreaPopupClosed(params object[] info)
        {
            string sStockArea;
            Result result = Result.Success;

            // A null or empty array, or a bool first element, leaves the box unchanged and returns
            // Success.
            if (info != null && info.Length > 0 && !(info[0] is bool))
            {
                //		Store the returned values in the page
                sStockArea = info[0].ToString();

                try
                {
                    //	Get Page's StockArea control
                    //	Update it's value
                    string sIdStockArea = GetDecoratedName("ebStockArea");
                    // Writes the picked value into ebStockArea by its decorated id; any exception
                    // is shown in an error box instead of propagating.
                    result += SetControlValue(sIdStockArea, sStockArea);

                }
                catch (Exception ex)
                {
                    OpenErrorBox(ex);
                }
            }
            return result;
        }

    }//End StockAreaPopApplet
}
