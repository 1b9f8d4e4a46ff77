/*
 * Drives the popup that lets the current user take over open asset inspections. InitView stores
 * the user, replaces the stock area component in the shared component list with a new one, and
 * opens PageUrl as a modal window. InitialLoad fills the asset-type dropdown when the page loads.
 * OnSearch reads the chosen asset type and an optional inspection number, loads the matching
 * inspections and puts them in the inspections grid, with each inspection's key in gcKey.
 * RuleAddInspection reads that key back from each selected row and assigns the inspection, and any
 * type-specific record, to the stored user. It then closes the popup and refreshes the inspection
 * node.
 */
using System;
using System.Data;
using Welririx.AssetManagement;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core.Data;
using Welririx.Inventory;

namespace Welririx.ResourcesManager
{
    /// <summary>
    /// This module is used to locate asset inspection in Resource Manager
    /// </summary>
    public class InspectionPopApplet : ResourcesManagerBrowserApplet
    {
        #region Const
        /// <summary>
        /// Built on base.PagePath, so the popup page sits in the Inspections folder under the
        /// applet's own page path; InitView opens it.
        /// </summary>
        protected override string PageUrl
        {
            get { return base.PagePath + "/Inspections/InspectionAddPopup.aspx"; }
        }

        private const string rm_StockAreaManagerMoniker = "Welririx.ResourcesManager.StockAreaManager";
        /// <summary>
        /// Key under which SetDefaultValue keeps the popup's stock area component in CompList; the
        /// lookup, the removal and the add all use this same key.
        /// </summary>
        private const string rm_StockAreaBind = "TransactionListing.StockArea";
        private const string rm_StockAreaManagerBind = "StockAreaManager";
        private const string rm_EmployeeBind = "Employee";
        #endregion

        /// <summary>
        /// Initialize popupbox
        /// </summary>
        public Result InitView(string sCurrentUser)
        {
            Result result = Result.Success;
            // Kept in a field because RuleAddInspection, which runs in a later call, writes this
            // user ID into AssignedTo.
            this.m_sCurrentUser = sCurrentUser;

            string applet = PagePath.Substring(0, PagePath.IndexOf("ResourcesManagerApplet") - 1);
            // Overwrites the initial Success, so if resetting the stock area fails, the modal
            // window is not opened.
            result = SetDefaultValue();
            if (result.IsSuccess)
            {
                string sModalTitle = "AddInspection";
                // The key is passed both as the ref target and as the lookup key, so sModalTitle
                // is updated in place before it becomes the window title.
                result += LoadLocalString(ref sModalTitle, sModalTitle);
                // Opens the popup page at 700 by 486.
                result = OpenModalWindow(PageUrl, 700, 486, sModalTitle);
            }
            return result;
        }

        /// <summary>
        /// Replaces any stock area stored under rm_StockAreaBind with a newly created one. The add
        /// runs even when the removal reports a failure, and the result returned is only that of
        /// the removal.
        /// </summary>
        public Result SetDefaultValue()
        {
            Result result = Result.Success;
            IStockArea lsa = (IStockArea)this.CompList.GetByID(rm_StockAreaBind);
            if (lsa != null)
            {
                //remove from global list if already exists
                result = CompList.Remove(lsa, rm_StockAreaBind);
            }

            lsa = (IStockArea)this.NewComponent("Welririx.Inventory.StockArea");

            this.CompList.Add(lsa, rm_StockAreaBind);

            return result;
        }

        /// <summary>
        /// Base cleanup runs first. The null checks below let cleanup proceed when there is no
        /// session or when the tree node table was never stored in it.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();

            //clean up any session value.
            if (this.VContext.Session != null && this.VContext.Session["htTreeNodeIds"] != null)
            {
                this.VContext.Session.Remove("htTreeNodeIds");
            }


            ClearStateValue("CurrentPage");
            ClearStateValue("EmpCollection");
        }

        /// <summary>
        /// The base load must succeed before this popup's state and dropdown are set up.
        /// </summary>
        protected override Result InitialLoad()
        {
            Result result = Result.Success;
            result = base.InitialLoad();
            if (result.IsSuccess)
            {
                string curpage = "StockAreaPopup.aspx";

                // Recorded in state here and cleared again by CleanUpStateSettings.
                this.SaveStateValue("CurrentPage", curpage);

                DropDownBox ddb = (DropDownBox)this.FindControl("ddbAssetType");
                // If the page has no ddbAssetType control, the dropdown step is skipped and the
                // result stays that of the base load.
                if (ddb != null)
                {
                    IAssetTypeCollection atc = ServerApplication.NewComponent<IAssetTypeCollection>();
                    result += atc.Load();
                    if (result.IsSuccess)
                    {
                        // Only purchased asset types are offered. Each item shows the full display
                        // name and carries the asset type number as text, which OnSearch turns
                        // back into an int with CastToInt.
                        foreach (IAssetType lat in atc.PurchasedAssetTypes)
                        {
                            DropDownItem ddi = new DropDownItem(lat.FullDisplayName, lat.AssetType.ToString(), "");
                            ddb.AddItem(ddi);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// perform search
        /// </summary>
        public Result OnSearch()
        {
            Result result = Result.Success;

            int nAssetType = Converter.CastToInt(GetControlValueContaining("ddbAssetType"));
            int nInspecNumber = Converter.CastToInt(GetControlValueContaining("ebInspectionNumber"));

            // The filters are built and loaded only when the component was created.
            IAssetInspectionCollection iAIC = (IAssetInspectionCollection)NewComponent("Welririx.AssetManagement.AssetInspectionCollection");
            if (iAIC != null)
            {
                DBOperativeCollection dbc = new DBOperativeCollection();
                // Lists only open inspections (no completed time) of the chosen type that nobody
                // is assigned to.
                dbc.Add(new IDOperativeByCommonID("AssetManagement", "AssetInspection.AssetType", ComparisonOperator.Equal, nAssetType));
                dbc.Add(new IDOperativeByCommonID("AssetManagement", "AssetInspection.CompletedDateTime", ComparisonOperator.IsNull, null));
                dbc.Add(new IDOperativeByCommonID("AssetManagement", "AssetInspection.AssignedTo", ComparisonOperator.IsNull, null));
                // An inspection number of 0 (none typed) is treated as no filter.
                if (nInspecNumber > 0)
                {
                    dbc.Add(new IDOperativeByCommonID("AssetManagement", "AssetInspection.InspectionNumber", ComparisonOperator.Equal, nInspecNumber));
                }
                result += iAIC.Load(dbc);

            }

            // If there is no grid state, no table is built, but the search result is still
            // returned.
            GridState gsInspections = (GridState)GetControlValueContaining("gdInspections");
            if (gsInspections != null)
            {
                DataTable dtInspections = new DataTable();
                dtInspections.Columns.Add("gcInspectionNumber", typeof(int));
                dtInspections.Columns.Add("gcInspectionType", typeof(string));
                dtInspections.Columns.Add("gcInspectionSchedule", typeof(DateTime));
                // gcKey holds the CommonInspectionKey that RuleAddInspection reads back from the
                // selected rows.
                dtInspections.Columns.Add("gcKey", typeof(int));

                foreach (IAssetInspection lai in iAIC)
                {
                    // The values are given in the same order as the four columns added above.
                    dtInspections.Rows.Add(lai.InspectionNumber, lai.InspectionType, lai.ScheduledDateTime, lai.CommonInspectionKey);
                }

                result += gsInspections.AddData(dtInspections);
            }

            return result;
        }

        /// <summary>
        /// adding inspection based on inspection selected
        /// </summary>
        public Result RuleAddInspection()
        {
            Result result = Result.Success;

            GridState gsInspections = (GridState)GetControlValueContaining("gdInspections");
            int nInspectionKey;

            // One component is reused for every selected row; setting CommonInspectionKey and
            // calling LoadByKey fills it with that row's inspection before it is changed.
            IAssetInspection inspection = (IAssetInspection)NewComponent("Welririx.AssetManagement.AssetInspection");
            foreach (GridState.GridRow row in gsInspections.SelectedRows)
            {
                nInspectionKey = Converter.CastToInt(row.Cells["gcKey"].Value);

                inspection.CommonInspectionKey = nInspectionKey;
                result += inspection.LoadByKey();
                inspection.AssignedTo.EmployeeID = m_sCurrentUser;
                // Each inspection is saved in its own transaction, so a row saved earlier stays
                // assigned even if a later row fails.
                result += ResourcesManagerBaseMethods.UpdateTransaction(inspection);
                // Gets the moniker of the asset type's own inspection table, passing the "S"
                // argument as given.
                string tableMoniker = BaseClassUtil.GetAssetInspectionTableMoniker(inspection.AssetType.AssetType, "S");
                // A moniker of one character or less is treated as no type table, so only the main
                // inspection is assigned.
                if (tableMoniker.Length > 1)
                {
                    //find the corresponding component
                    IComponent typeTableRecord = NewComponent(tableMoniker);
                    // The type record is found by the inspection number set before Load, then
                    // given the same user and saved in its own transaction.
                    result += typeTableRecord.SetProperty("InspectionNumber", inspection.InspectionNumber);
                    result += typeTableRecord.Load();
                    result += typeTableRecord.SetProperty("AssignedTo.EmployeeID", m_sCurrentUser);
                    result += ResourcesManagerBaseMethods.UpdateTransaction(typeTableRecord);
                }
            }

            // The popup closes and the inspection node refreshes only when every step succeeded
            // and at least one row was selected; otherwise the popup stays open and the result is
            // returned.
            if (result.IsSuccess)
            {
                if (gsInspections.SelectedRows.Count > 0)
                {
                    result += CloseModalView(RefreshNodeRuleName, IDS_NODE_INSPECTION);
                }
            }

            return result;
        }

    }
}
