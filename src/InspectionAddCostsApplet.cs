/*
 * Drives a popup for adding or editing labor, fleet equipment, plant equipment and vehicle cost
 * lines on an asset inspection. An InitView overload records the cost type, the inspection number
 * and the cost key, loads the inspection to prefill the matching cost component, and opens the
 * page for that cost type. SetDefaultValues registers one component per cost type in CompList, and
 * every later step reads and writes those shared instances by their rm_ IDs. The rule methods
 * check the charge times, then either update the loaded record or split the entry into records
 * through ResourceUsageUtils callbacks, each inside transactions. Field values carry across
 * requests only through the state save and retrieve overrides, which must use matching keys.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.AssetManagement;
using Welririx.Inventory;
using Welririx.Resources;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.WorkManagement;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.ResourcesManager
{
    [WelririxComponent("ASSET-3741", "[#local=ASSET-3741]", ComponentState.Current, ComponentVisibility.Internal, Module.Package, 1.0, "AM.1008001", 0, "5.2.0.0", "")]
    public class InspectionAddCostsApplet : Welririx.UI.Web.ChildVisualApplet
    {
        #region Member Variables

        /// <summary>
        /// Parsed from the sTypeNumber argument. InitView uses it as the CommonInspectionKey of the
        /// inspection it loads. Throughout the class, a value above 1 selects the path opened from
        /// an inspection tab, and 1 or less selects the menu path.
        /// </summary>
        private int m_TypeNumber;
        
        //Note the page name in the AppletConfiguration.xml must be localized based on PageURL
        protected override string PageUrl { get { return PagePath + "/Inspections" + m_Page; } }

        /// <summary>
        /// IDs under which SetDefaultValues adds the four cost components to CompList. Every
        /// GetByID call in this class looks them up by these same strings, so renaming one here
        /// renames it for all lookups.
        /// </summary>
        private string rm_LaborCost = "LaborCost";
        private string rm_FleetEquipmentCost = "FleetEquipmentCost";
        private string rm_PlantEquipmentCost = "PlantEquipmentCost";
        private string rm_VehicleCost = "VehicleCost";

        private string m_Type = "";           //Type: Helper field - type of Inspection cost, used to determine which page to load
        /// <summary>
        /// Compared case-sensitively against the exact strings "Labor", "Fleet Equipment", "Plant
        /// Equipment" and "Vehicle". The InitView switch, CheckChargeFields, the Add and Update
        /// methods and LoadComponentWithKey all branch on it.
        /// </summary>
        private string m_CostType = "";           //Type: Helper field - type of Inspection cost, used to determine which page to load
        /// <summary>
        /// Starts with a slash and is appended to PagePath + "/Inspections" by PageUrl. For
        /// example, "/INSPCostNewVehicle.aspx" yields PagePath +
        /// "/Inspections/INSPCostNewVehicle.aspx". InitView sets it before OpenWindow reads
        /// PageUrl.
        /// </summary>
        private string m_Page = "";           //Type: string
        /// <summary>
        /// Set only by the three-argument InitView overload. It is kept across requests through the
        /// state save and retrieve methods.
        /// </summary>
        private string m_sCurrentUser = "";   //Type: string
        /// <summary>
        /// A value of 1 or less means a new cost is being added, and a value above 1 is the key of
        /// an existing cost being edited. InitialLoad, the Rule methods and LoadComponentWithKey
        /// all branch on this threshold.
        /// </summary>
        private int m_CostKey = 1;
        #endregion

        /// <summary>
        /// CheckChargeFields places these values in Result.Code. The two Rule methods compare the
        /// code against them to decide when to show the result description in a message box.
        /// </summary>
        public enum AppletErrorCode : int
        {
            DATESIncorrect = 1,
            TIMEIncorrect = 2,
        }

        #region Initialization of component - This is called by the Cancel button on AssetInspectionAddCostsApplet.cs
        /// <summary>
        /// Added sCurrentUser and used it to replace CurrentUser
        /// </summary>
        /// <param name="sCostType"></param>
        /// <param name="sCurrentUser"></param>
        /// <returns></returns>
        public Result InitView(string sCostType, string sCurrentUser, bool bUnused)
        {
            Result res = Result.Success;
            // Stores the user name for the state round trip, then runs the single-argument
            // InitView. m_TypeNumber and m_CostKey therefore keep whatever values they already
            // hold.
            m_sCurrentUser = sCurrentUser;
            res += InitView(sCostType);
            return res;
        }


        [Method(Scope.Public | Scope.Action | Scope.WebMethod, "Initializes the applet.", IsMacroCallable = false, OnApplet = true), NoScriptAccess]
        public Result InitView(string sCostType)
        {
            Result res = Result.Success;

            // Set first because the switch below, and every later method that picks a component,
            // reads it.
            m_CostType = sCostType;

            //Get the InspectionKey, InspectionNumber and InspectionType from assetinspection
            int intAssetType = 0;
            int intInspection = 0;
            int intInspectionType = 0;

            // Loads the inspection using m_TypeNumber as its key. If the component is null, the
            // load fails or no data is found, the three ints stay 0, and those zeros are what the
            // prefill below copies.
            IAssetInspection aInsp = (IAssetInspection)NewComponent("Welririx.AssetManagement.AssetInspection");
            if (aInsp != null)
            {
                aInsp.CommonInspectionKey = m_TypeNumber;
                res += aInsp.Load();
                if (res.IsSuccess && !res.IsNoDataFound)
                {
                    intAssetType = aInsp.AssetType.AssetType;
                    intInspection = aInsp.InspectionNumber;
                    // Looks up the component name for the asset type's inspection-type table. A
                    // result of length 0 or 1 skips the type lookup and leaves intInspectionType
                    // at 0.
                    string strTableName = BaseClassUtil.GetAssetInspectionTypeTableMoniker(intAssetType, "S");
                    if (strTableName.Length > 1)
                    {
                        IComponent itype = NewComponent(strTableName);
                        if (itype != null)
                        {
                            // Looks up the inspection type row from the inspection's
                            // InspectionType. The cost components receive the row's
                            // InspectionTypeKey, not the raw InspectionType.
                            res += itype.SetProperty("InspectionType", aInsp.InspectionType);
                            res += itype.Load();
                            intInspectionType = Converter.CastToInt(itype.GetProperty("InspectionTypeKey"));
                        }
                    }
                }
            }

            // An unmatched cost type sets no page and prefills nothing. On a first call m_Page is
            // still empty, so PageUrl then ends at "/Inspections".
            switch (m_CostType)
            {
                case "Labor":
                    {
                        m_Page = "/INSPCostNewLabor.aspx";

                        // The shared component is prefilled only on the inspection-tab path. On
                        // the menu path InitialLoad enables the ebInspection box so the user
                        // supplies the inspection instead.
                        if (m_TypeNumber > 1)   //from inspection equipment and vehicle tab
                        {
                            IAssetInspectionLaborCost laborCost = (IAssetInspectionLaborCost)CompList.GetByID(rm_LaborCost);
                            laborCost.AssetType.AssetType = intAssetType;
                            laborCost.InspectionKey = intInspection;
                            // Every record created or changed from this popup is marked with
                            // ASSETUI as its source, here and again in each record callback.
                            laborCost.Source = AssetInspectionSource.ASSETUI;
                            laborCost.InspectionType = intInspectionType;
                        }
                        break;
                    }
                case "Fleet Equipment":
                    {
                        m_Page = "/INSPCostNewFleetEquipment.aspx";

                        if (m_TypeNumber > 1)   //from inspection equipment and vehicle tab
                        {
                            IAssetInspectionFleetEquipmentCost fleetCost = (IAssetInspectionFleetEquipmentCost)CompList.GetByID(rm_FleetEquipmentCost);
                            fleetCost.AssetType.AssetType = intAssetType;
                            fleetCost.InspectionKey = intInspection;
                            fleetCost.Source = AssetInspectionSource.ASSETUI;
                            fleetCost.InspectionType = intInspectionType;
                        }
                        break;
                    }
                case "Plant Equipment":
                    {
                        m_Page = "/INSPCostNewPlantEquipment.aspx";

                        if (m_TypeNumber > 1)   //from inspection equipment and vehicle tab
                        {
                            IAssetInspectionPlantEquipmentCost plantCost = (IAssetInspectionPlantEquipmentCost)CompList.GetByID(rm_PlantEquipmentCost);
                            plantCost.AssetType.AssetType = intAssetType;
                            plantCost.InspectionKey = intInspection;
                            plantCost.Source = AssetInspectionSource.ASSETUI;
                            plantCost.InspectionType = intInspectionType;
                        }
                        break;
                    }
                case "Vehicle":
                    {
                        m_Page = "/INSPCostNewVehicle.aspx";

                        if (m_TypeNumber > 1)   //from inspection equipment and vehicle tab
                        {
                            IAssetInspectionVehicleCost vehicleCost = (IAssetInspectionVehicleCost)CompList.GetByID(rm_VehicleCost);
                            vehicleCost.AssetType.AssetType = intAssetType;
                            vehicleCost.InspectionKey = intInspection;
                            vehicleCost.Source = AssetInspectionSource.ASSETUI;
                            vehicleCost.InspectionType = intInspectionType;
                        }
                        break;
                    }
            }

            // The window is opened at 520 by 456. The returned result is the OpenWindow result
            // alone, so the inspection load above only affects which fields are prefilled.
            res = OpenWindow(PageUrl, 520, 456);

            return res;
        }
        #endregion

        #region Overload Initialization of component   Called by AssetInspectionAddCostsApplet
        public Result InitView(string sCostType, string sTypeNumber)
        {
            Result res = Result.Success;
            // Convert.ToInt32 turns a null string into 0, which selects the menu path, and throws
            // FormatException on text that is not a whole number.
            m_TypeNumber = Convert.ToInt32(sTypeNumber);
            // Runs the shared setup with the parsed inspection number in place.
            res = InitView(sCostType);
            return res;
        }
        #endregion

        #region Overload Initialization of component   Called from the Add Cost links on AssetInspectionEditApplet
        /// <summary>
        /// This overload of InitView is used when the user chooses to Add Labor, Fleet Equipment, Plant Equipment or Vehicle Costs.
        /// This method is actually called from the AssetInspectionAddCostsApplet.
        /// </summary>
        /// <param name="sCostType">This is the type of the new cost to be added.  It can be Labor, Fleet Equipment, Plant Equipment or Vehicle</param>
        /// <param name="sTypeNumber">This is the AssetType number, passed in using the AssetTypes global enum member definitions</param>
        /// <param name="intCostKey">This is the Cost Key to use.  If the user is editing an equipment cost, this value will be greater than 1.</param>
        /// <returns></returns>
        public Result InitView(string sCostType, string sTypeNumber, int intCostKey)
        {
            Result res = Result.Success;
            // Stored before delegating so that InitialLoad and the Rule methods later see an edit
            // when the key is above 1. For example, 57 edits cost 57, and 1 adds a new cost.
            m_CostKey = intCostKey;
            res = InitView(sCostType, sTypeNumber);
            return res;
        }
        #endregion

        #region InitialLoad - Called by LoadInitialView
        protected override Result InitialLoad()
        {
            Result res = Result.Success;
            // The base load runs first so the page controls exist before FindControl and
            // SetControlValue touch them.
            res = base.InitialLoad();
            // On the menu path the inspection box is enabled for input. A page without that box is
            // skipped by the null check.
            if (m_TypeNumber <= 1)  //came from menu item
            {
                EditBox objEditBox = (EditBox)FindControl("ebInspection");
                if (objEditBox != null)
                {
                    objEditBox.Enabled = true;
                }
            }
            else
            {
                // Only edits prefill the time boxes. New costs leave them as the page renders
                // them.
                if (m_CostKey > 1)  //This is an edit
                {
                    string strChargeStartTime = string.Empty;
                    string strChargeEndTime = string.Empty;
                    DateTime dtChargeStart = NullDefault.DateTimeDefault;
                    DateTime dtChargeEnd = NullDefault.DateTimeDefault;

                    IComponent oComp = null;
                    // Loads the record for m_CostKey into the shared CompList component of the
                    // current type. oComp stays null when nothing is found, which leaves the time
                    // boxes untouched.
                    res += LoadComponentWithKey(out oComp);

                    if (oComp != null)
                    {
                        dtChargeStart = (DateTime)oComp.GetProperty("ChargeDateTime");
                        dtChargeEnd = (DateTime)oComp.GetProperty("ChargeDateTimeEnd");
                        // Hours and minutes are joined without padding. For example, 9:05 becomes
                        // "9:5" and 14:30 becomes "14:30". CheckChargeFields splits on the colon
                        // and converts each part to an int, so unpadded text compares the same.
                        strChargeStartTime = dtChargeStart.Hour + ":" + dtChargeStart.Minute;
                        strChargeEndTime = dtChargeEnd.Hour + ":" + dtChargeEnd.Minute;

                        // Each box is written only if the page has it, so a page variant without
                        // one of the time boxes still loads.
                        EditBox oEditBoxFrom = (EditBox)FindControl("ebChargeFromTime");
                        if (oEditBoxFrom != null)
                        {
                            SetControlValue("ebChargeFromTime", strChargeStartTime);
                        }

                        EditBox oEditBoxTo = (EditBox)FindControl("ebChargeToTime");
                        if (oEditBoxTo != null)
                        {
                            SetControlValue("ebChargeToTime", strChargeEndTime);
                        }
                    }
                }
            }

            return res;
        }
        #endregion

        #region Clean up, load, save and set default State settings
        protected override void CleanUpStateSettings()
        {
            // The keys cleared here must match those written in SaveStateSettings and read in
            // RetrieveStateSettings.
            base.CleanUpStateSettings();
            //Remove all of the Applet state setting.
            ClearStateValue("_TypeNumber");
            ClearStateValue("_CostType");
            ClearStateValue("_Type");
            ClearStateValue("_CurrPage");
            ClearStateValue("m_sCurrentUser");
            ClearStateValue("COSTKEY");
        }

        protected override Result RetrieveStateSettings()
        {
            //Get the Applet state settings
            m_TypeNumber = (int)GetStateValue("_TypeNumber");
            // These reads expect every key written by SaveStateSettings. The int casts on
            // _TypeNumber and COSTKEY would fail to unbox if no value were stored under those
            // keys.
            m_CostType = (string)GetStateValue("_CostType");
            m_Type = (string)GetStateValue("_Type");
            m_Page = (string)GetStateValue("_CurrPage");
            m_sCurrentUser = (string)GetStateValue("m_sCurrentUser");
            m_CostKey = (int)GetStateValue("COSTKEY");

            // The base class restores its own state after the applet fields are read.
            return base.RetrieveStateSettings();
        }

        protected override void SaveStateSettings(bool final)
        {
            //Save the Applet state settings.
            SaveStateValue("m_sCurrentUser", m_sCurrentUser);
            // Each key here pairs with a read in RetrieveStateSettings and a clear in
            // CleanUpStateSettings. The order of the saves does not matter, but the names must
            // match exactly.
            SaveStateValue("_TypeNumber", m_TypeNumber);
            SaveStateValue("_CostType", m_CostType);
            SaveStateValue("_Type", m_Type);
            SaveStateValue("_CurrPage", m_Page);
            SaveStateValue("COSTKEY", m_CostKey);

            // Base state is saved after the applet's own values.
            base.SaveStateSettings(final);
        }

        protected override Result SetDefaultValues()
        {
            // When the base call fails, none of the four cost components are registered, yet every
            // later GetByID lookup depends on them.
            Result res = base.SetDefaultValues();

            if (res.IsSuccess)
            {
                //Set up the Collections for all of the Cost Types and add them to CompList
                IAssetInspectionLaborCost laborCost = (IAssetInspectionLaborCost)NewComponent("Welririx.AssetManagement.AssetInspectionLaborCost");
                // All four cost types get a component regardless of m_CostType, so InitView can
                // prefill whichever type it is given without further setup.
                CompList.Add(laborCost, rm_LaborCost);

                IAssetInspectionFleetEquipmentCost fleetCost = (IAssetInspectionFleetEquipmentCost)NewComponent("Welririx.AssetManagement.AssetInspectionFleetEquipmentCost");
                CompList.Add(fleetCost, rm_FleetEquipmentCost);

                IAssetInspectionPlantEquipmentCost plantCost = (IAssetInspectionPlantEquipmentCost)NewComponent("Welririx.AssetManagement.AssetInspectionPlantEquipmentCost");
                CompList.Add(plantCost, rm_PlantEquipmentCost);

                IAssetInspectionVehicleCost vehicleCost = (IAssetInspectionVehicleCost)NewComponent("Welririx.AssetManagement.AssetInspectionVehicleCost");
                CompList.Add(vehicleCost, rm_VehicleCost);
            }

            return res;
        }
        #endregion

        #region Calling rules for adding equipment/vehicle and labor
        public Result RuleAddLaborUsage()
        {
            Result res = Result.Success;

            // When the labor component is not found, the method returns Success and does nothing.
            IAssetInspectionLaborCost laborCost = (IAssetInspectionLaborCost)CompList.GetByID(rm_LaborCost);

            if (laborCost != null)
            {

                // Times are checked before either path writes anything, so a rejected entry leaves
                // the database untouched.
                res = CheckChargeFields();

                if (res.IsSuccess)
                {
                    // A key above 1, set by InitView or restored from state, means an existing
                    // labor cost is updated. Otherwise a new one is split and added.
                    if (m_CostKey > 1)
                    {
                        res = UpdateLaborUsage();
                    }
                    else
                    {
                        res = AddNewLaborUsage();
                    }
                }
                else
                {
                    // Both known time errors are shown to the user, and the result becomes the
                    // message box result. Any other failure code is returned unchanged.
                    if (res.Code == (long)AppletErrorCode.TIMEIncorrect)
                    {
                        res = OpenMessageBox(res.Description);
                    }
                    else if (res.Code == (long)AppletErrorCode.DATESIncorrect)
                    {
                        res = OpenMessageBox(res.Description);
                    }
                }
            }

            return res;
        }

        
        /// <summary>
        /// RuleAddEquipUsage - this will decide of whether to add new or update existing usage
        /// </summary>
        /// <returns></returns>
        public Result RuleAddEquipUsage()
        {
            Result res = Result.Success;

            // When page validation fails, Success is returned and nothing is checked or saved.
            if (ValidatePageControls() == true)
            {

                res = CheckChargeFields();

                if (res.IsSuccess)
                {
                    // Same add-or-update choice as the labor rule, driven by m_CostKey.
                    if (m_CostKey > 1)
                    {
                        res = UpdateEquipUsage();
                    }
                    else
                    {
                        res = AddNewEquipUsage();
                    }
                }
                else
                {
                    // The same message box handling as RuleAddLaborUsage applies to the two time
                    // error codes.
                    if (res.Code == (long)AppletErrorCode.TIMEIncorrect)
                    {
                        res = OpenMessageBox(res.Description);
                    }
                    else if (res.Code == (long)AppletErrorCode.DATESIncorrect)
                    {
                        res = OpenMessageBox(res.Description);
                    }
                }
            }
            return res;
        }
        #endregion

        #region CheckChargeFields
        /// <summary>
        /// CheckChargeFields
        /// </summary>
        /// <returns></returns>
        private Result CheckChargeFields()
        {
            Result res = Result.Success;
            IComponent oComponent = null;

            // Picks the shared component for the current cost type. Any type other than the three
            // equipment names, including "Labor", falls through to the labor component.
            if (m_CostType == "Fleet Equipment")
            {
                oComponent = (IAssetInspectionFleetEquipmentCost)CompList.GetByID(rm_FleetEquipmentCost);
            }
            else if (m_CostType == "Plant Equipment")
            {
                oComponent = (IAssetInspectionPlantEquipmentCost)CompList.GetByID(rm_PlantEquipmentCost);
            }
            else if (m_CostType == "Vehicle")
            {
                oComponent = (IAssetInspectionVehicleCost)CompList.GetByID(rm_VehicleCost);
            }
            else
            {
                oComponent = (IAssetInspectionLaborCost)CompList.GetByID(rm_LaborCost);
            }


            DateTime chargeEnd = NullDefault.DateTimeDefault;
            // Both charge properties are unboxed as DateTime values, so the component must hold
            // DateTime values in them.
            DateTime chargeFrom = (DateTime)oComponent.GetProperty("ChargeDateTime");
            DateTime chargeTo = (DateTime)oComponent.GetProperty("ChargeDateTimeEnd");
            // Zero ticks means no end was entered. The end then becomes a copy of the start and is
            // written back to the component, so the date comparison below sees equal values. For
            // example, a start of 08:00 with no end passes.
            if (chargeTo.Ticks == 0)
            {
                // Rebuilding from parts keeps the value to the millisecond and gives it an
                // unspecified DateTimeKind.
                chargeEnd = new DateTime(chargeFrom.Year, chargeFrom.Month, chargeFrom.Day, chargeFrom.Hour, chargeFrom.Minute, chargeFrom.Second, chargeFrom.Millisecond);
                oComponent.SetProperty("ChargeDateTimeEnd", chargeEnd);
                chargeTo = chargeEnd;
            }

            #region Time check - Do not allow an end time of -before- the starting time.
            //Do not allow the entry of Equipment where the End Time is before the Start Time.
            object objFrom = null;
            object objTo = null;
            string[] timeResultFrom = null;
            string[] timeResultTo = null;
            string strValueFrom = "";
            string strValueTo = "";

            // A missing box leaves its text empty, which the format check below rejects.
            objFrom = GetControlValueContaining("ebChargeFromTime");
            if (objFrom != null)
            {
                strValueFrom = objFrom.ToString();
            }
            objTo = GetControlValueContaining("ebChargeToTime");
            if (objTo != null)
            {
                strValueTo = objTo.ToString();
            }

            // "8:30" splits into ["8","30"]. "830" or an empty string yields a single element,
            // which fails the length check that follows.
            timeResultFrom = strValueFrom.Split(new char[] { ':' });
            timeResultTo = strValueTo.Split(new char[] { ':' });
            //A time without a colon (or an empty box) is refused with the time error.
            if (timeResultFrom.Length < 2 || timeResultTo.Length < 2)
            {
                string strFormat = "Enter the charge times as H:M.";
                // The English fallback text is passed by reference with the ChargeTimeFormat key,
                // and the result carries the TIMEIncorrect code.
                LoadLocalString(ref strFormat, "ChargeTimeFormat");
                return new Result((long)AppletErrorCode.TIMEIncorrect, ResultSeverity.Error, strFormat);
            }
            //Create DateTime variables and call DateTime.Compare to compare the two dates.
            DateTime oStartDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, Converter.CastToInt(timeResultFrom[0]), Converter.CastToInt(timeResultFrom[1]), 0);
            // Today's date only carries the typed times, so these two values compare hours and
            // minutes alone. An hour outside 0–23 or a minute outside 0–59 makes the DateTime
            // constructor throw. The test below applies only when both charge dates fall on the
            // same short date. For example, 22:00 to 06:00 on consecutive days passes, while the
            // same times on one day give TIMEIncorrect.
            DateTime oEndDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, Converter.CastToInt(timeResultTo[0]), Converter.CastToInt(timeResultTo[1]), 0);
            //The Critical condition to this check is that it only be performed only when we are checking a single day. (Not a circular - midnight crossover date scenario)
            if (oEndDate < oStartDate && chargeFrom.ToShortDateString() == chargeTo.ToShortDateString())
            {
                //These messages should have TIMEIncorrect and DATESIncorrect respectively.
                string strMsg = "ChargeToLessThanChargeFromTime";
                // The same string serves as both the fallback text and the lookup key.
                LoadLocalString(ref strMsg, strMsg);
                res += new Result((long)AppletErrorCode.TIMEIncorrect, ResultSeverity.Error, strMsg);
            }
            //Predicate is used to eliminate overlapping verifications. If we have failed the Time equality test, this must be skipped.
            if (res.IsSuccess)
            {
                // Runs only when the time check passed, so one bad entry raises at most one error.
                // It compares the full stored date-times. For example, a start on a later day than
                // the end gives DATESIncorrect.
                if ((DateTime)oComponent.GetProperty("ChargeDateTimeEnd") < (DateTime)oComponent.GetProperty("ChargeDateTime"))
                {
                    //These messages should have TIMEIncorrect and DATESIncorrect respectively.
                    string strError = "ChargeToLessThanChargeFrom";
                    // The lookup result is replaced and then combined with the DATESIncorrect
                    // error that the Rule methods match.
                    res = LoadLocalString(ref strError, strError);
                    res += new Result((long)AppletErrorCode.DATESIncorrect, ResultSeverity.Error, strError);
                }
            }
            #endregion

            return res;
        }
        #endregion

        #region AddNewLaborUsage
        /// <summary>
        /// AddNewLaborUsage
        /// </summary>
        /// <returns></returns>
        private Result AddNewLaborUsage()
        {
            Result res = Result.Success;
            // The shared component holds the values bound from the form and acts as the template
            // for each record the callback creates.
            IAssetInspectionLaborCost inspLaborComp = (IAssetInspectionLaborCost)CompList.GetByID(rm_LaborCost);

            bool ok = true;

            //Do Employee validation
            if (inspLaborComp.Employee.EmployeeID != "")
            {
                // The employee check runs only when an ID was entered. An empty ID skips the
                // lookup and leaves ok true.
                IEmployee emp = (IEmployee)NewComponent("Welririx.Resources.Employee");
                if (emp != null)
                {
                    emp.EmployeeID = inspLaborComp.Employee.EmployeeID;
                    res = emp.LoadByID();
                    if (res.IsSuccess && !res.IsNoDataFound)
                    {
                        // A default expiry means no expiry. An expiry earlier than the charge end
                        // blocks saving. For example, an expiry at noon and a charge ending at
                        // 17:00 on the same day is refused.
                        if (emp.ExpireDate != NullDefault.DateTimeDefault && emp.ExpireDate < inspLaborComp.ChargeDateTimeEnd)
                        {
                            string strError = "ExpiredEmployee";
                            LoadLocalString(ref strError, strError, inspLaborComp.Employee.EmployeeID);
                            OpenMessageBox(strError, CmdShowMessageBox.MessageBoxType.Warning);
                            ok = false;
                        }
                    }
                    else
                    {
                        // Reached when the lookup fails or finds no row. The ID is shown in the
                        // warning, and saving is blocked.
                        string strError = "InvalidEmployee";
                        LoadLocalString(ref strError, strError, inspLaborComp.Employee.EmployeeID);
                        OpenMessageBox(strError, CmdShowMessageBox.MessageBoxType.Warning);
                        ok = false;
                    }
                }
            }

            //Handle record DestinationBudget

            IBudgetNumber oDestBudget = (IBudgetNumber)NewComponent("Welririx.Resources.BudgetNumber");
            // Each budget box follows three cases. A non-empty code that loads is attached. An
            // empty code clears the key to null. A box the page lacks leaves the key as it was.
            IBudgetNumber oSourceBudget = (IBudgetNumber)NewComponent("Welririx.Resources.BudgetNumber");

            object objSourceBudget;
            object objDestBudget;
            string strBudgetCodeSource = "";
            string strBudgetCodeDest = "";

            // The control is found by a partial ID match on the budget search editor inside the
            // user control.
            objSourceBudget = GetControlValueContaining("uccSourceBudgetNum_Content_SearchEdit_ebBudgetNumber");
            if (objSourceBudget != null)
            {
                strBudgetCodeSource = objSourceBudget.ToString();
                if (oSourceBudget != null && strBudgetCodeSource != "")
                {
                    oSourceBudget.Code = strBudgetCodeSource;
                    res += oSourceBudget.Load();

                    if (res.IsSuccess && oSourceBudget.IsLoaded)
                    {
                        inspLaborComp.SourceBudgetKey = oSourceBudget;
                    }
                }
                else
                {
                    // Reached when the code is empty, or when the budget component could not be
                    // created.
                    inspLaborComp.SourceBudgetKey = null;
                }

            }

            objDestBudget = GetControlValueContaining("uccDestBudgetNum_Content_SearchEdit_ebBudgetNumber"); //BudgetNumber
            if (objDestBudget != null)
            {
                strBudgetCodeDest = objDestBudget.ToString();
                if (oDestBudget != null && strBudgetCodeDest != "")
                {
                    oDestBudget.Code = strBudgetCodeDest;
                    res += oDestBudget.Load();

                    if (res.IsSuccess && oDestBudget.IsLoaded)
                    {
                        inspLaborComp.DestinationBudgetKey = oDestBudget;
                    }
                }
                else
                {
                    inspLaborComp.DestinationBudgetKey = null;
                }

            }

            // These come from the date pickers bound to the component. Only their date parts are
            // used below, combined with the typed times.
            DateTime chargeStart = inspLaborComp.ChargeDateTime;
            DateTime chargeEnd = inspLaborComp.ChargeDateTimeEnd;
            //ASSET-6432
            object objChargeStartTime;
            object objChargeEndTime;
            string strChargeStartTime = "";
            string strChargeEndTime = "";
            // The typed times are read again here because the component's date-times may carry a
            // different time of day.
            objChargeStartTime = GetControlValueContaining("ebChargeFromTime");
            if (objChargeStartTime != null)
            {
                strChargeStartTime = objChargeStartTime.ToString();
            }
            objChargeEndTime = GetControlValueContaining("ebChargeToTime");
            if (objChargeEndTime != null)
            {
                strChargeEndTime = objChargeEndTime.ToString();
            }
            // PR1VZP7C: chargeEnd may not be set if user only changes the To time.
            if (chargeEnd == NullDefault.DateTimeDefault)
            {                
                // When no end date was picked, the start date is used. For example, a start date D
                // with end text "17:15" gives D 17:15.
                chargeEnd = DateTime.Parse(chargeStart.ToShortDateString() + " " + strChargeEndTime);
            }

            // DateTime.Parse reads the current culture's short date plus the typed time. Text that
            // does not parse throws FormatException.
            DateTime chargeStartTime = DateTime.Parse(chargeStart.ToShortDateString() + " " + strChargeStartTime);
            DateTime chargeEndTime = DateTime.Parse(chargeEnd.ToShortDateString() + " " + strChargeEndTime);     // if the date is overwritten from the datepicker

            // When the employee check failed, nothing is saved. The result from the employee
            // lookup is returned after the warning has been shown.
            if (ok)
            {
                // The outer transaction is begun even if a budget load failed. In that case the
                // result is no longer a success, so the rollback branch runs.
                res += inspLaborComp.BeginTransaction("AddInspCost");
                if (res.IsSuccess)
                {
                    // The utility receives both the date anchors and the full times, and calls
                    // AddLaborUsageRecord for each record it creates. Each call passes that
                    // record's own start, end, days and hour percentage.
                    res += ResourceUsageUtils.ResourceUsageDateAndTimeCosting(
                        chargeStart, chargeEnd,
                        chargeStartTime, chargeEndTime,
                        new ResourceUsageParams(),
                        new ResourceUsageUtils.AddUsageRecord(AddLaborUsageRecord),
                        CurrentUser);
                }

                if (res.IsSuccess)
                {
                    res += inspLaborComp.CommitTransaction("AddInspCost");
                    // On the inspection-tab path the view closes back to the inspection's labor
                    // list. On the menu path it closes to the employee's labor view.
                    if (m_TypeNumber > 1)  //came from asset type inspection with detail bar open, go to work order usage tab
                    {
                        res += CloseView(m_TypeNumber, "Inspection", "Labor");
                    }
                    else //came from menu item, go to employee screen
                    {
                        res += CloseView(inspLaborComp.Employee.EmployeeID, "Labor");
                    }
                }
                else
                {
                    // Undoes the work of every callback done under the AddInspCost name.
                    res += inspLaborComp.RollBackTransaction("AddInspCost");
                }
            }
            return res;
        }
        #endregion

        #region AddLaborUsageRecord
        /// <summary>
        /// AddLaborUsageRecord - callback method of ResourceUsageUtils.ResourceUsageDateAndTimeCosting
        /// </summary>
        /// <param name="chargeStart"></param>
        /// <param name="chargeEnd"></param>
        /// <param name="days"></param>
        /// <param name="percentageHours"></param>
        /// <param name="laborParams"></param>
        /// <returns></returns>
        private Result AddLaborUsageRecord(DateTime chargeStart, DateTime chargeEnd, double days, double percentageHours, ResourceUsageParams laborParams)
        {
            Result res = Result.Success;

            //Get the inspLabor component to use to create the inspLaborNew component.  I want the inspLaborNew component to contain default properties and values from the inspLabor component.

            IAssetInspectionLaborCost inspLabor = (IAssetInspectionLaborCost)CompList.GetByID(rm_LaborCost);

            // A fresh component is made for each callback, so the shared form component stays
            // unchanged for the next split record.
            IAssetInspectionLaborCost inspLaborNew = (IAssetInspectionLaborCost)NewComponent("Welririx.AssetManagement.AssetInspectionLaborCost");

            // Each record has its own transaction name, inside the AddInspCost work begun by the
            // caller.
            res = inspLaborNew.BeginTransaction("AddLaborCosts");

            // With days above 0, CalculateHoursWorked rewrites hours for this slice from the
            // entered total, the day count and the percentage. Otherwise the full entered
            // HoursWorked is used.
            double hours = inspLabor.HoursWorked;
            // added for splitting and chopping the cost
            if (days > 0)
                res += inspLaborNew.CalculateHoursWorked(inspLabor.HoursWorked, days, percentageHours, ref hours);

            //Hard code the ones that might not be correct.
            inspLaborNew.Employee.EmployeeID = inspLabor.Employee.EmployeeID;
            // Only the fields set here are copied from the template. Any other property keeps
            // whatever the new component starts with.
            inspLaborNew.JobClassification.Code = inspLabor.JobClassification.Code;
            inspLaborNew.HoursWorked = hours;
            inspLaborNew.Comments = inspLabor.Comments;
            // The start and end come from the utility's slice, not from the form, so split records
            // cover consecutive parts of the entered span.
            inspLaborNew.ChargeDateTime = chargeStart;
            inspLaborNew.ChargeDateTimeEnd = chargeEnd;
            inspLaborNew.PayType.Code = inspLabor.PayType.Code;

            //assetinspection
            inspLaborNew.AssetType.AssetType = inspLabor.AssetType.AssetType;
            inspLaborNew.InspectionKey = inspLabor.InspectionKey;
            // The inspection link is copied from the template that InitView prefilled, or that the
            // page bound on the menu path.
            inspLaborNew.Source = AssetInspectionSource.ASSETUI;
            inspLaborNew.InspectionType = inspLabor.InspectionType;

            inspLaborNew.Rate = inspLabor.Rate;
            inspLaborNew.DestinationBudgetKey = inspLabor.DestinationBudgetKey;
            inspLaborNew.SourceBudgetKey = inspLabor.SourceBudgetKey;

            // The record is added only when beginning the transaction and the hours calculation
            // both succeeded.
            if (res.IsSuccess)
            {
                res = inspLaborNew.Add();
            }

            if (res.IsSuccess)
            {
                // A failed Add is rolled back under this record's own name. The caller sees the
                // failure and rolls back AddInspCost as well.
                res = inspLaborNew.CommitTransaction("AddLaborCosts");
            }
            else
            {
                res += inspLaborNew.RollBackTransaction("AddLaborCosts");
            }

            return res;
        }
        #endregion

        #region AddNewEquipmentUsage
        /// <summary>
        /// AddNewEquipUsage
        /// </summary>
        /// <returns></returns>
        private Result AddNewEquipUsage()
        {
            Result res = Result.Success;

            IComponent oCostComp = null;
            IEquipmentAsset oEquipmentAsset = null;

            // Each equipment type pairs its cost component with its own asset class. Vehicles are
            // looked up by Vehicle.ID, while fleet and plant items use EquipmentUnit.ID.
            if (m_CostType == "Fleet Equipment")
            {

                IAssetInspectionFleetEquipmentCost fleetCost = (IAssetInspectionFleetEquipmentCost)CompList.GetByID(rm_FleetEquipmentCost);
                if (fleetCost != null)
                {
                    oCostComp = fleetCost;
                    // The asset is loaded by the ID the user typed, so that the asset key stored
                    // below matches an existing asset.
                    oEquipmentAsset = (IEquipmentAsset)NewComponent("Welririx.AssetManagement.Fleet.FleetEquipment");
                    oEquipmentAsset.ID = fleetCost.EquipmentUnit.ID;
                    res += oEquipmentAsset.LoadByID();

                }

            }
            else if (m_CostType == "Plant Equipment")
            {

                IAssetInspectionPlantEquipmentCost plantCost = (IAssetInspectionPlantEquipmentCost)CompList.GetByID(rm_PlantEquipmentCost);
                if (plantCost != null)
                {
                    oCostComp = plantCost;
                    oEquipmentAsset = (IEquipmentAsset)NewComponent("Welririx.AssetManagement.Plant.PlantEquipment");
                    oEquipmentAsset.ID = plantCost.EquipmentUnit.ID;
                    res += oEquipmentAsset.LoadByID();

                }

            }
            else if (m_CostType == "Vehicle")
            {

                IAssetInspectionVehicleCost vehicleCost = (IAssetInspectionVehicleCost)CompList.GetByID(rm_VehicleCost);
                if (vehicleCost != null)
                {

                    oCostComp = vehicleCost;
                    oEquipmentAsset = (IEquipmentAsset)NewComponent("Welririx.AssetManagement.Fleet.Vehicle");
                    oEquipmentAsset.ID = vehicleCost.Vehicle.ID;
                    res += oEquipmentAsset.LoadByID();

                }

            }

            // Continues only when the typed asset was found. Otherwise an InvalidEquipmentId
            // message is shown, and the load result is returned.
            if (res.IsSuccess && !res.IsNoDataFound)
            {

                IBudgetNumber oDestBudget = (IBudgetNumber)NewComponent("Welririx.Resources.BudgetNumber");
                IBudgetNumber oSourceBudget = (IBudgetNumber)NewComponent("Welririx.Resources.BudgetNumber");

                object objSourceBudget;
                object objDestBudget;
                string strBudgetCodeSource = "";
                string strBudgetCodeDest = "";

                // The budget boxes follow the same three cases as in the labor path, but they are
                // applied through SetProperty on the untyped component.
                objSourceBudget = GetControlValueContaining("uccSourceBudgetNum_Content_SearchEdit_ebBudgetNumber");
                if (objSourceBudget != null)
                {
                    strBudgetCodeSource = objSourceBudget.ToString();
                    if (oSourceBudget != null && strBudgetCodeSource != "")
                    {
                        oSourceBudget.Code = strBudgetCodeSource;
                        res += oSourceBudget.Load();

                        if (res.IsSuccess && oSourceBudget.IsLoaded)
                        {
                            res += oCostComp.SetProperty("SourceBudgetKey", oSourceBudget);
                        }
                    }
                    else
                    {
                        res += oCostComp.SetProperty("SourceBudgetKey", null);
                    }

                }

                objDestBudget = GetControlValueContaining("uccDestBudgetNum_Content_SearchEdit_ebBudgetNumber"); //BudgetNumber
                if (objDestBudget != null)
                {
                    strBudgetCodeDest = objDestBudget.ToString();
                    if (oDestBudget != null && strBudgetCodeDest != "")
                    {
                        oDestBudget.Code = strBudgetCodeDest;
                        res += oDestBudget.Load();

                        if (res.IsSuccess && oDestBudget.IsLoaded)
                        {
                            res += oCostComp.SetProperty("DestinationBudgetKey", oDestBudget);
                        }
                    }
                    else
                    {
                        res += oCostComp.SetProperty("DestinationBudgetKey", null);
                    }

                }
                // The loaded asset's key replaces whatever key the form held. Vehicles store it
                // under Vehicle and other equipment under EquipmentUnit.
                if (m_CostType != "Vehicle")
                {
                    res += oCostComp.SetProperty("EquipmentUnit.AssetKey", oEquipmentAsset.AssetKey);
                }
                else
                {
                    res += oCostComp.SetProperty("Vehicle.AssetKey", oEquipmentAsset.AssetKey);
                }

                // The picked dates are read here. Only their date parts are combined with the
                // typed times below.
                DateTime chargeStart = (DateTime)oCostComp.GetProperty("ChargeDateTime");
                DateTime chargeEnd = (DateTime)oCostComp.GetProperty("ChargeDateTimeEnd");


                //ASSET-6432
                object objChargeStartTime;
                object objChargeEndTime;
                string strChargeStartTime = "";
                string strChargeEndTime = "";
                objChargeStartTime = GetControlValueContaining("ebChargeFromTime");
                if (objChargeStartTime != null)
                {
                    strChargeStartTime = objChargeStartTime.ToString();
                }
                objChargeEndTime = GetControlValueContaining("ebChargeToTime");
                if (objChargeEndTime != null)
                {
                    strChargeEndTime = objChargeEndTime.ToString();
                }
                // PR1VZP7C: chargeEnd may not be set if user only changes the To time.
                if (chargeEnd == NullDefault.DateTimeDefault)
                {
                    // With no end date picked, the start date supplies the end's date.
                    chargeEnd = DateTime.Parse(chargeStart.ToShortDateString() + " " + strChargeEndTime);
                }
                // Each typed time is joined to its own date. For example, start date D with "7:30"
                // and end date E with "16:00" give D 07:30 and E 16:00.
                DateTime chargeStartTime = DateTime.Parse(chargeStart.ToShortDateString() + " " + strChargeStartTime);
                DateTime chargeEndTime = DateTime.Parse(chargeEnd.ToShortDateString() + " " + strChargeEndTime);     // if the date is overwritten from the datepicker


                // Split records are written under this outer transaction on the shared component.
                // The utility calls AddEquipmentUsageRecord for each slice.
                res += oCostComp.BeginTransaction("AddInspCost");
                if (res.IsSuccess)
                {
                    res += ResourceUsageUtils.ResourceUsageDateAndTimeCosting(
                       chargeStart, chargeEnd,
                       chargeStartTime, chargeEndTime,
                       new ResourceUsageParams(),
                       new ResourceUsageUtils.AddUsageRecord(AddEquipmentUsageRecord),
                       CurrentUser);
                }
                if (res.IsSuccess)
                {
                    // The cost work is committed before the asset is touched, so a failed
                    // total-usage update below does not undo the saved costs.
                    res += oCostComp.CommitTransaction("AddInspCost");

                    //Update total Usage
                    string strTotalUsage = GetControlValueContaining("ebTotalUsage").ToString();

                    // Total usage is written only when text was entered and converts to a value
                    // above 0. For example, "1520.5" updates the asset, while "" or "0" leaves it
                    // unchanged.
                    if (strTotalUsage.Length > 0 && oEquipmentAsset != null)
                    {

                        double dblTotalUsage = Converter.CastToDouble(strTotalUsage);
                        oEquipmentAsset.TotalUsage = dblTotalUsage;
                        // The asset update runs in its own transaction named EquipmentTotalUsage.
                        if (oEquipmentAsset.TotalUsage > 0)
                        {
                            res += oEquipmentAsset.BeginTransaction("EquipmentTotalUsage");

                            if (res.IsSuccess)
                            {
                                res += oEquipmentAsset.Update();
                                if (res.IsSuccess)
                                {
                                    res += oEquipmentAsset.CommitTransaction("EquipmentTotalUsage");
                                }
                                else
                                {
                                    res += oEquipmentAsset.RollBackTransaction("EquipmentTotalUsage");
                                }
                            }
                        }
                    }

                }
                else
                {
                    res += oCostComp.RollBackTransaction("AddInspCost");
                }

                if (res.IsSuccess)
                {
                    // By default the view returns to the asset's cost list, keyed by the asset
                    // key.
                    string strLocation = m_CostType;
                    string strKey = "";
                    if (m_CostType == "Vehicle")
                    {
                        strKey = oCostComp.GetProperty("Vehicle.AssetKey").ToString();
                    }
                    else
                    {
                        strKey = oCostComp.GetProperty("EquipmentUnit.AssetKey").ToString();
                    }
                    //Handle to return to the equiment screen
                    if (m_TypeNumber > 1)  //came from asset type inspection with detail bar open, go to work order usage tab
                    {
                        // On the inspection-tab path the view returns to the inspection instead,
                        // keyed by the inspection number.
                        strLocation = "Inspection";
                        strKey = m_TypeNumber.ToString();
                    }

                    // CloseView receives the key, the location and the cost type, in that order.
                    res += base.CloseView(new object[] { strKey, strLocation, m_CostType });
                }
            }
            else
            {

                //This is an invalid Equipment ID
                string strMessage = "InvalidEquipmentId";
                // The InvalidEquipmentId message is shown, and no transaction has been begun at
                // this point.
                LoadLocalString(ref strMessage, strMessage);
                OpenMessageBox(strMessage);
            }

            return res;
        }
        #endregion

        #region AddEquipmentUsageRecord
        /// <summary>
        /// AddEquipmentUsageRecord - callback method of ResourceUsageUtils.ResourceUsageDateAndTimeCosting
        /// </summary>
        /// <param name="chargeStart"></param>
        /// <param name="chargeEnd"></param>
        /// <param name="eqParams"></param>
        /// <returns></returns>
        private Result AddEquipmentUsageRecord(DateTime chargeStart, DateTime chargeEnd, double days, double percentageHours, ResourceUsageParams eqParams)
        {
            Result res = Result.Success;
            IComponent oCostComp = null;
            IComponent oCostCompPrev = null;
            IEquipmentAsset oEquipmentAsset = null;

            //Handle AddNewEquipUsage 
            if (m_CostType == "Fleet Equipment")
            {
                // The shared component is the template. The asset is reloaded for each slice, and
                // a new cost component receives the copied values, so the template is not changed
                // between slices.
                IAssetInspectionFleetEquipmentCost fleetCost = (IAssetInspectionFleetEquipmentCost)CompList.GetByID(rm_FleetEquipmentCost);
                if (fleetCost != null)
                {
                    oCostCompPrev = fleetCost;
                    oEquipmentAsset = (IEquipmentAsset)NewComponent("Welririx.AssetManagement.Fleet.FleetEquipment");
                    oEquipmentAsset.ID = fleetCost.EquipmentUnit.ID;
                    res += oEquipmentAsset.LoadByID();

                    //Create a new component so that the Attr member is not changed in this component
                    IAssetInspectionFleetEquipmentCost fleetCostNew = (IAssetInspectionFleetEquipmentCost)NewComponent("Welririx.AssetManagement.AssetInspectionFleetEquipmentCost");
                    if (fleetCostNew != null)
                    {
                        oCostComp = fleetCostNew;
                    }
                }
            }
            else if (m_CostType == "Plant Equipment")
            {
                IAssetInspectionPlantEquipmentCost plantCost = (IAssetInspectionPlantEquipmentCost)CompList.GetByID(rm_PlantEquipmentCost);
                if (plantCost != null)
                {
                    oCostCompPrev = plantCost;
                    oEquipmentAsset = (IEquipmentAsset)NewComponent("Welririx.AssetManagement.Plant.PlantEquipment");
                    oEquipmentAsset.ID = plantCost.EquipmentUnit.ID;
                    res += oEquipmentAsset.LoadByID();

                    //Create a new component so that the Attr member is not changed in this component
                    IAssetInspectionPlantEquipmentCost plantCostNew = (IAssetInspectionPlantEquipmentCost)NewComponent("Welririx.AssetManagement.AssetInspectionPlantEquipmentCost");
                    if (plantCostNew != null)
                    {
                        oCostComp = plantCostNew;
                    }
                }
            }
            else if (m_CostType == "Vehicle")
            {
                IAssetInspectionVehicleCost vehicleCost = (IAssetInspectionVehicleCost)CompList.GetByID(rm_VehicleCost);
                if (vehicleCost != null)
                {
                    oCostCompPrev = vehicleCost;
                    oEquipmentAsset = (IEquipmentAsset)NewComponent("Welririx.AssetManagement.Fleet.Vehicle");
                    oEquipmentAsset.ID = vehicleCost.Vehicle.ID;
                    res += oEquipmentAsset.LoadByID();

                    //Create a new component so that the Attr member is not changed in this component
                    IAssetInspectionVehicleCost vehicleCostNew = (IAssetInspectionVehicleCost)NewComponent("Welririx.AssetManagement.AssetInspectionVehicleCost");
                    if (vehicleCostNew != null)
                    {
                        // Vehicle costs copy the vehicle type code and asset key at creation.
                        // Fleet and plant costs get their unit key and type code in the block
                        // below.
                        vehicleCostNew.VehicleType.Code = oCostCompPrev.GetProperty("VehicleType.Code").ToString();
                        vehicleCostNew.Vehicle.AssetKey = Converter.CastToInt(oCostCompPrev.GetProperty("Vehicle.AssetKey"));
                        oCostComp = vehicleCostNew;
                    }
                }
            }

            // Non-vehicle costs take the equipment unit key and equipment type code from the
            // template.
            if (m_CostType != "Vehicle")
            {
                res += oCostComp.SetProperty("EquipmentUnit.AssetKey", oCostCompPrev.GetProperty("EquipmentUnit.AssetKey"));
                res += oCostComp.SetProperty("EquipmentType.Code", oCostCompPrev.GetProperty("EquipmentType.Code"));
            }




            // The template quantity is parsed with the current culture. Text that is not a number
            // throws FormatException.
            double quantityUsed = double.Parse(oCostCompPrev.GetProperty("QuantityUsed").ToString());

            // With days above 0, the quantity is scaled to this slice from the total, the day
            // count and the percentage. Otherwise the full quantity goes on the record.
            if (days > 0)
                res += ResourceUsageUtils.CalculateUsagePercentage(quantityUsed, days, percentageHours, ref quantityUsed);

            // Asset.AssetKey comes from the asset reloaded above, not from the template.
            res += oCostComp.SetProperty("Asset.AssetKey", oEquipmentAsset.AssetKey);

            //assetinspection
            res += oCostComp.SetProperty("AssetType.AssetType", Converter.CastToInt(oCostCompPrev.GetProperty("AssetType.AssetType")));
            // The inspection link and type are copied so that each split record attaches to the
            // same inspection.
            res += oCostComp.SetProperty("InspectionKey", Converter.CastToInt(oCostCompPrev.GetProperty("InspectionKey")));
            res += oCostComp.SetProperty("Source", AssetInspectionSource.ASSETUI);
            res += oCostComp.SetProperty("InspectionType", oCostCompPrev.GetProperty("InspectionType"));

            // The operator, comments and rate are copied unchanged. Only the quantity and the
            // charge span differ between slices.
            res += oCostComp.SetProperty("Operator.EmployeeID", oCostCompPrev.GetProperty("Operator.EmployeeID"));
            res += oCostComp.SetProperty("QuantityUsed", quantityUsed);
            res += oCostComp.SetProperty("Comments", oCostCompPrev.GetProperty("Comments"));
            res += oCostComp.SetProperty("ChargeDateTime", chargeStart);
            res += oCostComp.SetProperty("ChargeDateTimeEnd", chargeEnd);
            res += oCostComp.SetProperty("Rate", oCostCompPrev.GetProperty("Rate"));
            // Budgets are copied through their key subproperties rather than as budget objects.
            res += oCostComp.SetProperty("DestinationBudgetKey.BudgetNumberKey", oCostCompPrev.GetProperty("DestinationBudgetKey.BudgetNumberKey"));
            res += oCostComp.SetProperty("SourceBudgetKey.BudgetNumberKey", oCostCompPrev.GetProperty("SourceBudgetKey.BudgetNumberKey"));

            // The transaction starts only if every SetProperty succeeded. The begin result then
            // replaces the accumulated result.
            if (res.IsSuccess)
            {
                res = oCostComp.BeginTransaction("AddEquipCost");
            }

            // The record is added only after a successful begin.
            if (res.IsSuccess && oCostComp != null)
            {
                res = oCostComp.Add();
            }

            if (res.IsSuccess)
            {
                res += oCostComp.CommitTransaction("AddEquipCost");
            }
            else
            {
                // A failed property copy, begin or add all land here. The caller then rolls back
                // AddInspCost.
                res += oCostComp.RollBackTransaction("AddEquipCost");
            }

            return res;
        }
        #endregion

        #region Popups for Equipment and Vehicle
        /// <summary>
        /// FEQPopup
        /// </summary>
        /// <returns></returns>
        public Result FEQPopup()
        {
            Result res = Result.Success;
            // Opens the system search for fleet equipment, bound to the FleetEquipment.ID field.
            // PEQPopup and VEHPopup follow the same pattern for plant equipment and vehicles.
            res += SystemPopupSearch("Welririx.AssetManagement.Fleet.FleetEquipment", "FleetEquipment.ID");
            return res;
        }

        public Result PEQPopup()
        {
            return SystemPopupSearch("Welririx.AssetManagement.Plant.PlantEquipment", "PlantEquipment.ID");
        }

        public Result VEHPopup()
        {
            return SystemPopupSearch("Welririx.AssetManagement.Fleet.Vehicle", "Vehicle.ID");
        }

        public Result OpenPartPopup()
        {
            Result res = Result.Success;

            // The child part popup calls ReturnFromOpenPartPopup when it closes.
            res += CallChildApplet("Welririx.Inventory.Setup.PartPopupApplet", new EventDelegate(ReturnFromOpenPartPopup));

            return res;
        }

        public Result ReturnFromOpenPartPopup(params object[] parameters)
        {
            Result res = Result.Success;

            // Only a string first parameter is taken as the part ID and written to ebPartNumber.
            // Anything else, or no parameters, leaves the box as it was.
            if (parameters != null && parameters.Length > 0 && parameters[0] is string)
            {
                string partID = parameters[0].ToString();
                res += SetControlValue("ebPartNumber", partID);
            }
            return res;
        }
        #endregion

        #region LoadComponentWithKey
        /// <summary>
        /// LoadComponentWithKey
        /// </summary>
        /// <returns></returns>        
        private Result LoadComponentWithKey(out IComponent oComp)
        {
            Result res = Result.Success;
            // Starts null, so a missing record or an unknown cost type returns a null component.
            oComp = null;

            // Only the four known cost types load anything. Any other type returns Success with a
            // null component.
            if (m_CostType == "Fleet Equipment")
            {

                IAssetInspectionFleetEquipmentCost fleetCost = (IAssetInspectionFleetEquipmentCost)CompList.GetByID(rm_FleetEquipmentCost);
                fleetCost.CostKey = m_CostKey;
                // The record loads into the shared CompList instance, so the update methods later
                // save this same object with the form's changes.
                res = fleetCost.LoadByKey();
                if (res.IsSuccess && !res.IsNoDataFound)
                {
                    oComp = fleetCost;
                }

            }
            else if (m_CostType == "Plant Equipment")
            {

                IAssetInspectionPlantEquipmentCost plantCost = (IAssetInspectionPlantEquipmentCost)CompList.GetByID(rm_PlantEquipmentCost);
                plantCost.CostKey = m_CostKey;
                res = plantCost.LoadByKey();
                if (res.IsSuccess && !res.IsNoDataFound)
                {
                    oComp = plantCost;
                }

            }
            else if (m_CostType == "Vehicle")
            {

                IAssetInspectionVehicleCost vehicleCost = (IAssetInspectionVehicleCost)CompList.GetByID(rm_VehicleCost);
                vehicleCost.CostKey = m_CostKey;
                res = vehicleCost.LoadByKey();
                if (res.IsSuccess && !res.IsNoDataFound)
                {
                    oComp = vehicleCost;
                }

            }
            else if (m_CostType == "Labor")
            {

                IAssetInspectionLaborCost laborCost = (IAssetInspectionLaborCost)CompList.GetByID(rm_LaborCost);
                laborCost.CostKey = m_CostKey;
                res = laborCost.LoadByKey();
                if (res.IsSuccess && !res.IsNoDataFound)
                {
                    oComp = laborCost;
                }

            }

            return res;
        }

        #endregion

        #region UpdateEquipmentUsage
        /// <summary>
        /// UpdateEquipmentUsage
        /// </summary>
        /// <returns></returns>
        private Result UpdateEquipUsage()
        {
            Result res = Result.Success;
            IComponent oCostComp = null;

            // This name pairs the begin, commit and rollback calls below.
            string strTransName = "UpdateEquipCosts";
            IEquipmentAsset oEquipmentAsset = null;

            if (m_CostType == "Fleet Equipment")
            {

                IAssetInspectionFleetEquipmentCost fleetCost = (IAssetInspectionFleetEquipmentCost)CompList.GetByID(rm_FleetEquipmentCost);
                // The branches fetch the shared component without a null check, because
                // SetDefaultValues registered it. The asset is reloaded from the ID on the form.
                oEquipmentAsset = (IEquipmentAsset)NewComponent("Welririx.AssetManagement.Fleet.FleetEquipment");
                oEquipmentAsset.ID = fleetCost.EquipmentUnit.ID;
                res += oEquipmentAsset.LoadByID();
                oCostComp = fleetCost;

            }
            else if (m_CostType == "Plant Equipment")
            {

                IAssetInspectionPlantEquipmentCost plantCost = (IAssetInspectionPlantEquipmentCost)CompList.GetByID(rm_PlantEquipmentCost);
                oEquipmentAsset = (IEquipmentAsset)NewComponent("Welririx.AssetManagement.Plant.PlantEquipment");
                oEquipmentAsset.ID = plantCost.EquipmentUnit.ID;
                res += oEquipmentAsset.LoadByID();
                oCostComp = plantCost;

            }
            else if (m_CostType == "Vehicle")
            {

                IAssetInspectionVehicleCost vehicleCost = (IAssetInspectionVehicleCost)CompList.GetByID(rm_VehicleCost);
                oEquipmentAsset = (IEquipmentAsset)NewComponent("Welririx.AssetManagement.Fleet.Vehicle");
                oEquipmentAsset.ID = vehicleCost.Vehicle.ID;
                res += oEquipmentAsset.LoadByID();
                oCostComp = vehicleCost;

            }

            // The update proceeds only when the asset was found. Otherwise the InvalidEquipmentId
            // message below is shown.
            if (res.IsSuccess && !res.IsNoDataFound)
            {
                object objChargeStartTime;
                object objChargeEndTime;
                string strChargeStartTime = "";
                string strChargeEndTime = "";

                //PR1-87DU5E: the charge times are rebuilt from the date parts and the time inputs.
                DateTime chargeFrom = (DateTime)oCostComp.GetProperty("ChargeDateTime");
                // The picked dates supply the date parts, and the time boxes supply the times of
                // day.
                DateTime chargeTo = (DateTime)oCostComp.GetProperty("ChargeDateTimeEnd");

                objChargeStartTime = GetControlValueContaining("ebChargeFromTime");
                if (objChargeStartTime != null)
                {
                    strChargeStartTime = objChargeStartTime.ToString();
                }
                objChargeEndTime = GetControlValueContaining("ebChargeToTime");
                if (objChargeEndTime != null)
                {
                    strChargeEndTime = objChargeEndTime.ToString();
                }

                //PR1-87DU5E:
                if (chargeTo == NullDefault.DateTimeDefault)
                {
                    // With no end date picked, the end takes the start's date.
                    chargeTo = DateTime.Parse(chargeFrom.ToShortDateString() + " " + strChargeEndTime);
                }

                // Both stored values are rebuilt as their own date plus the typed time. For
                // example, date D with "9:15" becomes D 09:15. Text that does not parse throws
                // FormatException.
                res += oCostComp.SetProperty("ChargeDateTime", DateTime.Parse(chargeFrom.ToShortDateString() + " " + strChargeStartTime));
                res += oCostComp.SetProperty("ChargeDateTimeEnd", DateTime.Parse(chargeTo.ToShortDateString() + " " + strChargeEndTime));

                //Handle updating of budgetnumber
                IBudgetNumber oDestBudget = (IBudgetNumber)NewComponent("Welririx.Resources.BudgetNumber");
                // Same three budget cases as the add paths: attach a loaded code, clear on an
                // empty code, or leave the key unchanged when the box is missing.
                IBudgetNumber oSourceBudget = (IBudgetNumber)NewComponent("Welririx.Resources.BudgetNumber");

                object objSourceBudget;
                object objDestBudget;
                string strBudgetCodeSource = "";
                string strBudgetCodeDest = "";

                objSourceBudget = GetControlValueContaining("uccSourceBudgetNum_Content_SearchEdit_ebBudgetNumber");
                if (objSourceBudget != null)
                {
                    strBudgetCodeSource = objSourceBudget.ToString();
                    if (oSourceBudget != null && strBudgetCodeSource != "")
                    {
                        oSourceBudget.Code = strBudgetCodeSource;
                        res += oSourceBudget.Load();

                        if (res.IsSuccess && oSourceBudget.IsLoaded)
                        {
                            res += oCostComp.SetProperty("SourceBudgetKey", oSourceBudget);
                        }
                    }
                    else
                    {
                        res += oCostComp.SetProperty("SourceBudgetKey", null);
                    }

                }

                objDestBudget = GetControlValueContaining("uccDestBudgetNum_Content_SearchEdit_ebBudgetNumber"); //BudgetNumber
                if (objDestBudget != null)
                {
                    strBudgetCodeDest = objDestBudget.ToString();
                    if (oDestBudget != null && strBudgetCodeDest != "")
                    {
                        oDestBudget.Code = strBudgetCodeDest;
                        res += oDestBudget.Load();

                        if (res.IsSuccess && oDestBudget.IsLoaded)
                        {
                            res += oCostComp.SetProperty("DestinationBudgetKey", oDestBudget);
                        }
                    }
                    else
                    {
                        res += oCostComp.SetProperty("DestinationBudgetKey", null);
                    }

                }

                //Commit the component
                if (res.IsSuccess)
                {
                    // Updates the loaded record in place rather than adding split records. A
                    // failed begin or update is rolled back under the same name.
                    res = oCostComp.BeginTransaction(strTransName);

                    if (res.IsSuccess)
                    {
                        res = oCostComp.Update();
                    }

                    if (res.IsSuccess)
                    {
                        res += oCostComp.CommitTransaction(strTransName);
                    }
                    else
                    {
                        res += oCostComp.RollBackTransaction(strTransName);
                    }

                }

                //Update total Usage
                if (res.IsSuccess)
                {
                    // Same total-usage rule as the add path. It is written only after the cost
                    // update succeeded, and only for a value above 0.
                    string strTotalUsage = GetControlValueContaining("ebTotalUsage").ToString();

                    if (strTotalUsage.Length > 0 && oEquipmentAsset != null)
                    {
                        double dblTotalUsage = Converter.CastToDouble(strTotalUsage);
                        oEquipmentAsset.TotalUsage = dblTotalUsage;

                        if (oEquipmentAsset.TotalUsage > 0)
                        {
                            res += oEquipmentAsset.BeginTransaction("EquipmentTotalUsage");

                            if (res.IsSuccess)
                            {
                                res += oEquipmentAsset.Update();
                                if (res.IsSuccess)
                                {
                                    res += oEquipmentAsset.CommitTransaction("EquipmentTotalUsage");
                                }
                                else
                                {
                                    res += oEquipmentAsset.RollBackTransaction("EquipmentTotalUsage");
                                }
                            }
                        }
                    }
                }

                //Handle close
                if (res.IsSuccess)
                {
                    // The view closes to the asset's cost list, or to the inspection when the
                    // popup was opened from an inspection tab.
                    string strLocation = m_CostType;
                    string strKey = "";
                    if (m_CostType == "Vehicle")
                    {
                        strKey = oCostComp.GetProperty("Vehicle.AssetKey").ToString();
                    }
                    else
                    {
                        strKey = oCostComp.GetProperty("EquipmentUnit.AssetKey").ToString();
                    }
                    //Handle to return to the equiment screen
                    if (m_TypeNumber > 1)  //came from asset type inspection with detail bar open, go to work order usage tab
                    {
                        strLocation = "Inspection";
                        strKey = m_TypeNumber.ToString();
                    }

                    res += base.CloseView(new object[] { strKey, strLocation, m_CostType });
                }
            }
            else
            {
                // The InvalidEquipmentId message is shown, and nothing was saved.
                string strMessage = "InvalidEquipmentId";
                LoadLocalString(ref strMessage, strMessage);
                OpenMessageBox(strMessage);
            }

            return res;

        }

        #endregion

        #region UpdateLaborUsage
        /// <summary>
        /// UpdateLaborUsage
        /// </summary>
        /// <returns></returns>
        private Result UpdateLaborUsage()
        {
            Result res = Result.Success;
            // The shared component holds the record loaded by InitialLoad, with the form's edits
            // applied.
            IAssetInspectionLaborCost inspLabor = (IAssetInspectionLaborCost)CompList.GetByID(rm_LaborCost);
            bool ok = true;

            //Do Employee validation
            if (inspLabor.Employee.EmployeeID != "")
            {
                // Same employee check as the add path. An empty ID skips it.
                IEmployee emp = (IEmployee)NewComponent("Welririx.Resources.Employee");
                if (emp != null)
                {
                    emp.EmployeeID = inspLabor.Employee.EmployeeID;
                    res = emp.LoadByID();
                    if (res.IsSuccess && !res.IsNoDataFound)
                    {
                        // A default expiry means no expiry. An expiry before the charge end blocks
                        // the update.
                        if (emp.ExpireDate != NullDefault.DateTimeDefault && emp.ExpireDate < inspLabor.ChargeDateTimeEnd)
                        {
                            string strError = "ExpiredEmployee";
                            LoadLocalString(ref strError, strError, inspLabor.Employee.EmployeeID);
                            OpenMessageBox(strError, CmdShowMessageBox.MessageBoxType.Warning);
                            ok = false;
                        }
                    }
                    else
                    {
                        string strError = "InvalidEmployee";
                        LoadLocalString(ref strError, strError, inspLabor.Employee.EmployeeID);
                        OpenMessageBox(strError, CmdShowMessageBox.MessageBoxType.Warning);
                        ok = false;
                    }
                }
            }

            if (ok)
            {
                // These values feed the fallback below when no end date was picked.
                DateTime chargeFrom = inspLabor.ChargeDateTime;
                DateTime chargeTo = inspLabor.ChargeDateTimeEnd;

                object objChargeStartTime;
                object objChargeEndTime;
                string strChargeStartTime = "";
                string strChargeEndTime = "";

                objChargeStartTime = GetControlValueContaining("ebChargeFromTime");
                if (objChargeStartTime != null)
                {
                    strChargeStartTime = objChargeStartTime.ToString();
                }
                objChargeEndTime = GetControlValueContaining("ebChargeToTime");
                if (objChargeEndTime != null)
                {
                    strChargeEndTime = objChargeEndTime.ToString();
                }

                if (chargeTo == NullDefault.DateTimeDefault) // in case user didn't change the date
                {
                    // With no end date picked, the end is built from the start date and the typed
                    // end time.
                    chargeTo = DateTime.Parse(chargeFrom.ToShortDateString() + " " + strChargeEndTime);
                }

                //PR1-87DU5E: Times need to be built from the pieces provided by the time panel and the calendar.
                inspLabor.ChargeDateTime = DateTime.Parse(inspLabor.ChargeDateTime.ToShortDateString() + " " + strChargeStartTime);
                // Each stored value keeps its own date and takes the typed time. For example, a
                // start dated D with "7:45" becomes D 07:45.
                inspLabor.ChargeDateTimeEnd = DateTime.Parse(inspLabor.ChargeDateTimeEnd.ToShortDateString() + " " + strChargeEndTime);

                //Handle updating of budgetnumber
                IBudgetNumber oDestBudget = (IBudgetNumber)NewComponent("Welririx.Resources.BudgetNumber");
                // Same budget cases as the other paths, applied directly to the labor component's
                // properties.
                IBudgetNumber oSourceBudget = (IBudgetNumber)NewComponent("Welririx.Resources.BudgetNumber");

                object objSourceBudget;
                object objDestBudget;
                string strBudgetCodeSource = "";
                string strBudgetCodeDest = "";

                objSourceBudget = GetControlValueContaining("uccSourceBudgetNum_Content_SearchEdit_ebBudgetNumber");
                if (objSourceBudget != null)
                {
                    strBudgetCodeSource = objSourceBudget.ToString();
                    if (oSourceBudget != null && strBudgetCodeSource != "")
                    {
                        oSourceBudget.Code = strBudgetCodeSource;
                        res += oSourceBudget.Load();

                        if (res.IsSuccess && oSourceBudget.IsLoaded)
                        {
                            inspLabor.SourceBudgetKey = oSourceBudget;
                        }
                    }
                    else
                    {
                        inspLabor.SourceBudgetKey = null;
                    }

                }

                objDestBudget = GetControlValueContaining("uccDestBudgetNum_Content_SearchEdit_ebBudgetNumber"); //BudgetNumber
                if (objDestBudget != null)
                {
                    strBudgetCodeDest = objDestBudget.ToString();
                    if (oDestBudget != null && strBudgetCodeDest != "")
                    {
                        oDestBudget.Code = strBudgetCodeDest;
                        res += oDestBudget.Load();

                        if (res.IsSuccess && oDestBudget.IsLoaded)
                        {
                            inspLabor.DestinationBudgetKey = oDestBudget;
                        }
                    }
                    else
                    {
                        inspLabor.DestinationBudgetKey = null;
                    }

                }

                //Commit the component
                if (res.IsSuccess)
                {
                    // The labor record is updated in place under the UpdateCosts transaction.
                    res = inspLabor.BeginTransaction("UpdateCosts");

                    if (res.IsSuccess)
                    {
                        res = inspLabor.Update();
                    }

                    if (res.IsSuccess)
                    {
                        // The commit result replaces the update result, so a successful commit
                        // leaves a clean success for the close step.
                        res = inspLabor.CommitTransaction("UpdateCosts");
                    }
                    else
                    {
                        res += inspLabor.RollBackTransaction("UpdateCosts");
                    }

                }

                //Handle close
                if (res.IsSuccess)
                {
                    // Closes to the inspection's labor list on the inspection-tab path, and to the
                    // employee's labor view on the menu path.
                    if (m_TypeNumber > 1)  //came from asset type inspection with detail bar open, go to work order usage tab
                    {
                        res += CloseView(m_TypeNumber, "Inspection", "Labor");
                    }
                    else //came from menu item, go to employee screen
                    {
                        res += CloseView(inspLabor.Employee.EmployeeID, "Labor");
                    }
                }
            }
            return res;

        }
        #endregion
    }
}
