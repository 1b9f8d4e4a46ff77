/*
 * Backs a pop-up page that records labor, fleet equipment, plant equipment, vehicle and material
 * costs against a group project, either adding new cost records or updating the one named by a
 * cost key. An InitView overload picks the cost type and page, SetDefaultValues registers one
 * page-bound component per cost type in CompList, and the Rule methods validate the page and then
 * route to an add or update helper depending on whether m_CostKey exceeds 1. Labor and equipment
 * adds hand a date range and clock times to ResourceUsageUtils, giving AddLaborUsageRecord or
 * AddEquipmentUsageRecord as the callback that writes each record. Cost type, group project key,
 * cost key and page path survive between requests through the state settings overrides.
 */
#region Using Directives
using System;
using System.Resources;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.SessionState;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Welririx.AssetManagement;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Inventory;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.WorkManagement;
#endregion
namespace Welririx.ResourcesManager {    
    /// <summary>
    /// This class adds additional information to a group project's costs
    /// </summary>
    public class GroupProjectAddCostsApplet : ChildVisualApplet {
        #region RuleHandler Members

        /// <summary>
        /// Entry point for saving a labor cost. The page binds its fields into the labor component
        /// registered under rm_LaborCost, so that component already holds the user's input when
        /// this runs. An existing record is updated when m_CostKey is above 1 (the default of 1
        /// means a new entry); otherwise new records are built by AddNewLaborUsage.
        /// </summary>
        public Result RuleAddLaborUsage() {
            Result result = Result.Success;
            IGroupProjectLaborCost labor = (IGroupProjectLaborCost)this.CompList.GetByID(rm_LaborCost);
            if (ValidatePageControls()) {
                // A labor cost needs at least one of an employee ID or a job classification code.
                // When both are blank or whitespace only, an error box is shown but result stays
                // Success, so the caller sees no failure code.
                if (labor.Employee.EmployeeID.Trim() == "" && labor.JobClassification.Code.Trim() == "") {
                    string data = "EmpOrClassRequired";
                    this.LoadLocalString(ref data, data);
                    this.OpenMessageBox(data, CmdShowMessageBox.MessageBoxType.ERROR);
                }
                else {
                    // CheckChargeFields validates the from/to time boxes and the charge dates
                    // before anything is written; it may also fill an empty ChargeDateTimeEnd with
                    // the start value.
                    result = this.CheckChargeFields();
                    if (result.IsSuccess) {
                        if (m_CostKey > 1) {
                            result = this.UpdateLaborUsage();
                        }
                        else {
                            result = this.AddNewLaborUsage();
                        }
                    }
                    else {
                        // Only the two date and time codes from CheckChargeFields are shown to the
                        // user; result is then replaced by the message box outcome. Any other
                        // failure code is returned unchanged without a message.
                        if (result.Code == (long)AppletErrorCode.DATESIncorrect)
                            result = this.OpenMessageBox(result.Description);
                        else if (result.Code == (long)AppletErrorCode.TIMEIncorrect)
                            result = this.OpenMessageBox(result.Description);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Entry point for saving fleet, plant or vehicle costs; which component is used depends on
        /// m_CostType. Unlike the labor path there is no employee or classification check, only the
        /// charge field validation before routing to update or add.
        /// </summary>
        public Result RuleAddEquipUsage() {
            Result result = Result.Success;
            if (this.ValidatePageControls()) {
                result = this.CheckChargeFields();
                if (result.IsSuccess) {
                    if (m_CostKey > 1) {
                        result = UpdateEquipUsage();
                    }
                    else {
                        result = this.AddNewEquipUsage();
                    }
                }
                else {
                    if (result.Code == (long)AppletErrorCode.DATESIncorrect)
                        result = this.OpenMessageBox(result.Description);
                    else if (result.Code == (long)AppletErrorCode.TIMEIncorrect)
                        result = this.OpenMessageBox(result.Description);
                }
            }
            return result;
        }

        /// <summary>
        /// Entry point for saving a material cost. It does not call CheckChargeFields, so the time
        /// boxes are not validated here. The part is loaded first, then an issue transaction lookup
        /// decides whether the save may go ahead.
        /// </summary>
        public Result RuleAddMaterialUsage() {
            Result result = Result.Success;
            if (this.ValidatePageControls()) {
                IGroupProjectPartCost material = (IGroupProjectPartCost)this.CompList.GetByID(rm_MaterialCost);
                if (material != null) {
                    // The part must load and be found; a NoDataFound result skips everything below
                    // and returns quietly without a validation message.
                    result += material.Part.Load();
                    if (result.IsSuccess && !result.IsNoDataFound) {
                        // Ensure that there are enough parts in the warehouse to cover this purchase.
                        IIssueTransactionCollection issues = (IIssueTransactionCollection)this.NewComponent("Welririx.Inventory.IssueTransactionCollection");
                        // All three conditions are added to one filter: issue transactions for
                        // this group project, for this part number, with a quantity at least equal
                        // to the quantity used. For example, with QuantityUsed 5, a single issue
                        // of 8 for the same project and part satisfies it, while two issues of 3
                        // each do not.
                        DBOperativeCollection filter = new DBOperativeCollection();
                        filter.Add(new IDOperativeByCommonID("Inventory", "IssueTransaction.GroupProject.GroupProjectKey",
                            ComparisonOperator.Equals, material.GroupProject.GroupProjectKey));
                        filter.Add(new IDOperativeByCommonID("Inventory", "IssueTransaction.Part.PartNumber",
                            ComparisonOperator.Equals, material.Part.PartNumber));
                        filter.Add(new IDOperativeByCommonID("Inventory", "IssueTransaction.Quantity",
                            ComparisonOperator.GreaterThanEqualTo, material.QuantityUsed));

                        // Assigned, not accumulated, so the part load outcome is replaced by the
                        // issue lookup outcome. A successful lookup with no rows counts as
                        // insufficient stock.
                        result = issues.Load(filter);
                        if (result.IsSuccess && !result.IsNoDataFound) {
                            // Add or Update, Commit and the view close all run only inside the
                            // component's own transaction; a failed Add or Update is rolled back
                            // before returning.
                            result += material.BeginTransaction();
                            if (result.IsSuccess) {
                                if (m_CostKey > 1) {
                                    result += material.Update();
                                } else {
                                    result += material.Add();
                                }
                                if (result.IsSuccess) {
                                    result += material.CommitTransaction();

                                    // Close the view... all is well.
                                    if (result.IsSuccess)
                                        result += this.CloseView(material.GroupProject.GroupProjectKey, "Material", "Group Projects");
                                } else {
                                    result += material.RollBackTransaction();
                                }
                            }
                        } else {
                            // Resource key for the localized text; LoadLocalString replaces the
                            // variable's content, and the text is attached to the part number box
                            // as a field-level message.
                            string message = "InsufficientParts";
                            result += this.LoadLocalString(ref message, message);
                            result += this.SetValidationMessage("ebPartNumber", message);
                        }
                    }
                }
            }
            return result;
        }
        #endregion


        #region Private Methods

        /// <summary>
        /// Creates new labor cost records for the entered range. The group project is loaded so
        /// that its transaction, named AddGPCost, can wrap every record the costing utility asks
        /// AddLaborUsageRecord to write. Employee checks only set isValid; the budget and time
        /// parsing steps below still run even when the employee is invalid.
        /// </summary>
        private Result AddNewLaborUsage() {
            Result result = Result.Success;
            IGroupProjectLaborCost labor = (IGroupProjectLaborCost)this.CompList.GetByID(rm_LaborCost);

            // get attributes from existing employee to populate new record
            bool isValid = true;
            IGroupProject oGroupProject = (IGroupProject)base.NewComponent("Welririx.WorkManagement.GroupProject");
            oGroupProject.GroupProjectKey = labor.GroupProject.GroupProjectKey;
            // Assigned with =, then overwritten again by the employee lookup when an employee ID
            // is entered, so later checks see that lookup's outcome.
            result = oGroupProject.LoadByKey();

            // Only an entered employee ID is checked; a cost entered by job classification alone
            // skips both the existence and expiry checks.
            if (labor.Employee.EmployeeID != "") {
                IEmployee employee = (IEmployee)this.NewComponent("Welririx.Resources.Employee");
                if (employee != null) {
                    employee.EmployeeID = labor.Employee.EmployeeID;
                    result = employee.LoadByID();
                    if (result.IsSuccess && !result.IsNoDataFound) {
                        // NULL_DATETIME_DEFAULT (DateTime.MinValue) marks an employee with no
                        // expiry date. Otherwise the employee must not expire before the end of
                        // the charge range; an expiry earlier than ChargeDateTimeEnd blocks the
                        // save.
                        if (employee.ExpireDate != NULL_DATETIME_DEFAULT && employee.ExpireDate < labor.ChargeDateTimeEnd) {
                            string message = "ExpiredEmployee";
                            this.LoadLocalString(ref message, message, labor.Employee.EmployeeID);
                            this.OpenMessageBox(message, CmdShowMessageBox.MessageBoxType.ERROR);
                            isValid = false;
                        }
                    } else {//Entered EmpID not found 
                        string message = "InvalidEmployee";
                        this.LoadLocalString(ref message, message, labor.Employee.EmployeeID);
                        this.OpenMessageBox(message, CmdShowMessageBox.MessageBoxType.ERROR);
                        isValid = false;
                    }
                }
            }

            IBudgetNumber sourceBudget = (IBudgetNumber)this.NewComponent("Welririx.Resources.BudgetNumber");
            IBudgetNumber destBudget = (IBudgetNumber)this.NewComponent("Welririx.Resources.BudgetNumber");
            object temp = null;
            string sourceBudNum = "";
            string destBudNum = "";

            // Budget numbers follow three cases: a null control value leaves the labor budget
            // untouched, an empty string clears it, and a non-empty code is loaded and assigned
            // only when the budget actually loads.
            temp = this.GetControlValueContaining("uccSourceBudgetNum_Content_SearchEdit_ebBudgetNumber");
            if (temp != null) {
                sourceBudNum = temp.ToString();
                if (sourceBudget != null && sourceBudNum != "") {
                    sourceBudget.Code = sourceBudNum;
                    result += sourceBudget.Load();
                    if (result.IsSuccess && sourceBudget.IsLoaded) {
                        labor.SourceBudgetKey = sourceBudget;
                    }
                } else { // clear control
                    labor.SourceBudgetKey = null;
                }
            }

            // Same three-way handling as the source budget: null leaves it, empty clears it, a
            // loadable code assigns it.
            temp = this.GetControlValueContaining("uccDestBudgetNum_Content_SearchEdit_ebBudgetNumber");
            if (temp != null) {
                destBudNum = temp.ToString();
                if (destBudget != null && destBudNum != "") {
                    destBudget.Code = destBudNum;
                    result += destBudget.Load();
                    if (result.IsSuccess && destBudget.IsLoaded) {
                        labor.DestinationBudgetKey = destBudget;
                    }
                } else { // clear control
                    labor.DestinationBudgetKey = null;
                }
            }


            string fromTime = "";
            string toTime = "";
            // A missing time box leaves the text empty, which makes the parse below use midnight
            // of the charge date.
            temp = this.GetControlValueContaining("ebChargeFromTime");
            if (temp != null) {
                fromTime = temp.ToString();
            }
            temp = this.GetControlValueContaining("ebChargeToTime");
            if (temp != null) {
                toTime = temp.ToString();
            }

            DateTime chargeStart;
            DateTime chargeEnd;
            // Combines the date part of each charge date with the typed clock time; for example a
            // charge date showing the day of entry and from time "8:30" yields that day at 08:30.
            // DateTime.Parse uses the current culture and throws FormatException on text it cannot
            // read.
            chargeStart = DateTime.Parse(labor.ChargeDateTime.ToShortDateString() + " " + fromTime);
            chargeEnd = DateTime.Parse(labor.ChargeDateTimeEnd.ToShortDateString() + " " + toTime);


            if (isValid) {
                // The group project's transaction covers the whole multi-record add, so a failure
                // in any record written by the callback leads to the rollback below.
                result += oGroupProject.BeginTransaction("AddGPCost");

                // ADD the cost of the employee for a given range of dates and times.
                if (result.IsSuccess) {
                    // The full range dates and the precise start and end times are passed
                    // separately, with AddLaborUsageRecord as the callback the utility invokes for
                    // each record it produces. The params object is created empty and passed
                    // through to the callback.
                    result += ResourceUsageUtils.ResourceUsageDateAndTimeCosting(labor.ChargeDateTime,
                    labor.ChargeDateTimeEnd, chargeStart, chargeEnd, new ResourceUsageParams(), new ResourceUsageUtils.AddUsageRecord(AddLaborUsageRecord), base.CurrentUser);
                }

                if (result.IsSuccess) {
                    result += oGroupProject.CommitTransaction("AddGPCost");
                    // After commit the project's labor cost collection is reloaded so it reflects
                    // the records just added.
                    result += oGroupProject.GroupProjectLaborCosts.Load();
                }
                else {
                    result += oGroupProject.RollBackTransaction("AddGPCost");
                }

                // Close the view... all is well.
                if (result.IsSuccess) {
                    // m_TypeNumber above 1 means the page was opened for a known group project, so
                    // the view closes back to that project; otherwise it closes to the employee's
                    // labor view.
                    if (m_TypeNumber > 1)
                        result += this.CloseView(m_TypeNumber, "GroupProject", "Labor");
                    else
                        result += CloseView(labor.Employee.EmployeeID, "Labor");
                }
            }
            return result;
        }



        /// <summary>
        /// Callback for the costing utility: writes one labor record for the slice it is given.
        /// Fields are copied from the page-bound labor component, while the charge start and end
        /// come from the arguments. Each call runs its own named transaction, AddLaborCosts.
        /// </summary>
        private Result AddLaborUsageRecord(DateTime chargeStart, DateTime chargeEnd, double days, double percentageHours, ResourceUsageParams laborParams) {
            Result returnValue = Result.Success;

            IGroupProjectLaborCost labor = (IGroupProjectLaborCost)this.CompList.GetByID(rm_LaborCost);
            IGroupProjectLaborCost newLabor = (IGroupProjectLaborCost)this.NewComponent("Welririx.WorkManagement.GroupProjectLaborCost");
            returnValue = newLabor.BeginTransaction("AddLaborCosts");

            //Calculate HoursWorked
            double hours = labor.HoursWorked;
            if (days > 0) {
                returnValue += newLabor.CalculateHoursWorked(labor.HoursWorked, days, percentageHours, ref hours);
            }

            newLabor.Employee.EmployeeID = labor.Employee.EmployeeID;
            newLabor.JobClassification.Code = labor.JobClassification.Code;
            newLabor.HoursWorked = hours;
            newLabor.Comments = labor.Comments;
            newLabor.ChargeDateTime = chargeStart;
            newLabor.ChargeDateTimeEnd = chargeEnd;
            newLabor.PayType.Code = labor.PayType.Code;
            newLabor.GroupProject.GroupProjectKey = labor.GroupProject.GroupProjectKey;
            newLabor.Rate = labor.Rate;
            // Budget references are shared with the page-bound component, so every record written
            // in one save carries the same source and destination budgets.
            newLabor.SourceBudgetKey = labor.SourceBudgetKey;
            newLabor.DestinationBudgetKey = labor.DestinationBudgetKey;

            if (returnValue.IsSuccess) {
                // Replaces returnValue rather than adding to it, so an earlier warning from
                // BeginTransaction or CalculateHoursWorked is not carried past a successful Add.
                returnValue = newLabor.Add();
            }

            if (returnValue.IsSuccess) {
                returnValue = newLabor.CommitTransaction("AddLaborCosts");
            }
            else {
                returnValue += newLabor.RollBackTransaction("AddLaborCosts");
            }
            return returnValue;
        }

        /// <summary>
        /// Adds new equipment cost records for fleet equipment, plant equipment or vehicles. The
        /// switch pairs the page-bound cost component with a matching asset component loaded by the
        /// ID the user typed; the asset load result then decides whether the entry counts as a
        /// valid equipment ID. Budgets, asset key and charge times are applied before the costing
        /// utility writes the records through AddEquipmentUsageRecord.
        /// </summary>
        private Result AddNewEquipUsage() {
            Result result = Result.Success;

            IComponent baseEquipUsage = null;
            IEquipmentAsset equipAsset = null;


            // m_CostType must be one of the three equipment names. For any other value,
            // baseEquipUsage and equipAsset stay null.
            switch (m_CostType) {
                case "Fleet Equipment":
                    {
                        IGroupProjectFleetEquipmentCost newFleetUsage = (IGroupProjectFleetEquipmentCost)this.CompList.GetByID(rm_FleetEquipmentCost);
                        if (newFleetUsage != null) {
                            baseEquipUsage = newFleetUsage;
                            equipAsset = (IEquipmentAsset)this.NewComponent("Welririx.AssetManagement.Fleet.FleetEquipment");
                            equipAsset.ID = newFleetUsage.EquipmentUnit.ID;
                            // The asset is looked up by its ID text; a NoDataFound result from
                            // this load is what later routes to the InvalidEquipmentId message.
                            result += equipAsset.LoadByID();
                        }
                        break;
                    }
                case "Plant Equipment":
                    {
                        IGroupProjectPlantEquipmentCost newPlantUsage = (IGroupProjectPlantEquipmentCost)this.CompList.GetByID(rm_PlantEquipmentCost);
                        if (newPlantUsage != null) {
                            baseEquipUsage = newPlantUsage;
                            equipAsset = (IEquipmentAsset)this.NewComponent("Welririx.AssetManagement.Plant.PlantEquipment");
                            equipAsset.ID = newPlantUsage.EquipmentUnit.ID;
                            result += equipAsset.LoadByID();
                        }
                        break;
                    }
                case "Vehicle":
                    {
                        IGroupProjectVehicleCost newVehicleUsage = (IGroupProjectVehicleCost)this.CompList.GetByID(rm_VehicleCost);
                        if (newVehicleUsage != null) {
                            baseEquipUsage = newVehicleUsage;
                            equipAsset = (IEquipmentAsset)this.NewComponent("Welririx.AssetManagement.Fleet.Vehicle");
                            equipAsset.ID = newVehicleUsage.Vehicle.ID;
                            result += equipAsset.LoadByID();
                        }
                        break;
                    }
            }

            IBudgetNumber sourceBudget = (IBudgetNumber)this.NewComponent("Welririx.Resources.BudgetNumber");
            IBudgetNumber destBudget = (IBudgetNumber)this.NewComponent("Welririx.Resources.BudgetNumber");

            string sourceBudNum = "";
            string destBudNum = "";

            // Budget handling matches the labor path but goes through SetProperty on the untyped
            // component: null control value leaves it, empty text clears it, a loadable code
            // assigns it.
            object temp = this.GetControlValueContaining("uccSourceBudgetNum_Content_SearchEdit_ebBudgetNumber");
            if (temp != null) {
                sourceBudNum = temp.ToString();
                if (sourceBudget != null && sourceBudNum != "") {
                    sourceBudget.Code= sourceBudNum;
                    result += sourceBudget.Load();
                    if (result.IsSuccess && sourceBudget.IsLoaded) {
                        result += baseEquipUsage.SetProperty("SourceBudgetKey", sourceBudget);
                    }
                } else { //clear control
                    result += baseEquipUsage.SetProperty("SourceBudgetKey", null);
                }
            }

            temp = this.GetControlValueContaining("uccDestBudgetNum_Content_SearchEdit_ebBudgetNumber");
            if (temp != null) {
                destBudNum = temp.ToString();
                if (destBudget != null && destBudNum != "") {
                    destBudget.Code = destBudNum;
                    result += destBudget.Load();
                    if (result.IsSuccess && destBudget.IsLoaded) {
                        result += baseEquipUsage.SetProperty("DestinationBudgetKey", destBudget);
                    }
                } else { // clear control
                    result += baseEquipUsage.SetProperty("DestinationBudgetKey", null);
                }
            }


            // NoDataFound here may come from the asset lookup or either budget load, and any of
            // them sends the user to the invalid equipment message.
            if (result.IsSuccess && !result.IsNoDataFound) /*User entered valid Employee or Equipment ID*/ {

                // Copies the resolved asset key into the cost record; vehicles keep it under
                // Vehicle, fleet and plant equipment under EquipmentUnit.
                if (m_CostType == "Vehicle") {
                    result += baseEquipUsage.SetProperty("Vehicle.AssetKey", equipAsset.AssetKey);
                }
                else {
                    result += baseEquipUsage.SetProperty("EquipmentUnit.AssetKey", equipAsset.AssetKey);
                }

                string fromTime = "";
                string toTime = "";
                temp = this.GetControlValueContaining("ebChargeFromTime");
                if (temp != null) {
                    fromTime = temp.ToString();
                }
                temp = this.GetControlValueContaining("ebChargeToTime");
                if (temp != null) {
                    toTime = temp.ToString();
                }

                DateTime chargeRangeStart = (DateTime)baseEquipUsage.GetProperty("ChargeDateTime");
                DateTime chargeRangeEnd = (DateTime)baseEquipUsage.GetProperty("ChargeDateTimeEnd");
                // A ChargeDateTimeEnd still holding the null default is replaced with the start
                // date plus the typed to-time, making a single-day range.
                if (chargeRangeEnd == Welririx.Core.Business.NullDefault.DateTimeDefault){
                    chargeRangeEnd = DateTime.Parse(chargeRangeStart.ToShortDateString() + " " + toTime);
                }
                // The precise start and end join each range date with its clock text; for example
                // a start range date with "7:00" and an end range date with "15:30" give 07:00 on
                // the first day and 15:30 on the last.
                DateTime chargeStart = DateTime.Parse(chargeRangeStart.ToShortDateString() + " " + fromTime);
                DateTime chargeEnd = DateTime.Parse(chargeRangeEnd.ToShortDateString() + " " + toTime);

                // The page-bound component's transaction, AddGPCost, wraps every record the
                // callback adds so they commit or roll back together.
                result += baseEquipUsage.BeginTransaction("AddGPCost");

                // ADD the cost of the equipment for a given range of dates and times.
                if (result.IsSuccess) {
                    result += ResourceUsageUtils.ResourceUsageDateAndTimeCosting(chargeRangeStart,
                    chargeRangeEnd, chargeStart, chargeEnd, new ResourceUsageParams(), new ResourceUsageUtils.AddUsageRecord(AddEquipmentUsageRecord), base.CurrentUser);
                }

                if (result.IsSuccess) {
                    result += baseEquipUsage.CommitTransaction("AddGPCost");

                    // The total usage box is read only after the cost records commit. A non-empty
                    // value is cast to double and written to the asset, but the asset is only
                    // saved when the value is positive; zero or negative is set on the component
                    // and not persisted.
                    string totUsage = this.GetControlValueContaining("ebTotalUsage").ToString();
                    if (totUsage.Length > 0 && equipAsset != null) {
                        double totalUsageNum = Converter.CastToDouble(totUsage);
                        equipAsset.TotalUsage = totalUsageNum;
                        if (equipAsset.TotalUsage > 0) {
                            // The total usage save uses its own transaction, separate from
                            // AddGPCost, so a failure here does not undo the cost records already
                            // committed.
                            result += equipAsset.BeginTransaction("EquipmentTotalUsage");
                            if (result.IsSuccess) {
                                result += equipAsset.Update();
                                if (result.IsSuccess) {
                                    result += equipAsset.CommitTransaction("EquipmentTotalUsage");
                                } else {
                                    result += equipAsset.RollBackTransaction("EquipmentTotalUsage");
                                }
                            }
                        }
                    }                              

                } else {
                    result += baseEquipUsage.RollBackTransaction("AddGPCost");
                }

                // Close the view... all is well.
                if (result.IsSuccess) {
                    // By default the view closes to the equipment's own view keyed by its asset
                    // key; when the page was opened for a group project, it closes to that project
                    // instead.
                    string viewName = m_CostType;
                    string id = "";
                    if (m_CostType == "Vehicle") {
                        id = baseEquipUsage.GetProperty("Vehicle.AssetKey").ToString();
                    } else {
                        id = baseEquipUsage.GetProperty("EquipmentUnit.AssetKey").ToString();
                    }

                    if (m_TypeNumber > 1) {
                        viewName = "GroupProject";
                        id = m_TypeNumber.ToString();
                    }

                    result += this.CloseView(id, viewName, m_CostType);
                }
            }
            else // Invalid Equipment number entered by user
            {
                // Resource key; the localized text is loaded into the variable and shown in a
                // message box, while the failing result is still returned.
                string errorMessage = "InvalidEquipmentId";
                this.LoadLocalString(ref errorMessage, errorMessage);
                this.OpenMessageBox(errorMessage);
            }
            return result;
        }

        /// <summary>
        /// Callback for the costing utility: writes one equipment cost record. The page-bound
        /// component for m_CostType supplies the values, and a freshly created component of the
        /// same type receives them along with the slice's start and end, then is added in its own
        /// AddEquipCost transaction.
        /// </summary>
        private Result AddEquipmentUsageRecord(DateTime chargeStart, DateTime chargeEnd, double days, double percentageHours, ResourceUsageParams eqParams) {
            Result returnValue = Result.Success;

            IComponent oEquipUsage = null;    //ie. IGroupProjectFleetEquipmentCost
            IComponent oEquipUsageTemp = null;//ie. IGroupProjectFleetEquipmentCost
            IEquipmentAsset equipAsset = null;


            //Get the old record first.
            switch (m_CostType) {
                case "Fleet Equipment":
                    {
                        // The page-bound component is the source of every copied value; it is not
                        // itself saved here.
                        IGroupProjectFleetEquipmentCost fleetUsageOld = (IGroupProjectFleetEquipmentCost)this.CompList.GetByID(rm_FleetEquipmentCost);
                        if (fleetUsageOld != null) {
                            oEquipUsage = fleetUsageOld;
                            equipAsset = (IEquipmentAsset)this.NewComponent("Welririx.AssetManagement.Fleet.FleetEquipment");
                            equipAsset.ID = fleetUsageOld.EquipmentUnit.ID;
                            returnValue += equipAsset.LoadByID();
                            // A new component per call, so each slice the utility asks for becomes
                            // a separate record.
                            IGroupProjectFleetEquipmentCost fleetUsageNew = (IGroupProjectFleetEquipmentCost)this.NewComponent("Welririx.WorkManagement.GroupProjectFleetEquipmentCost");
                            if (fleetUsageNew != null) {
                                oEquipUsageTemp = fleetUsageNew;
                            }
                        }
                        break;
                    }
                case "Plant Equipment":
                    {
                        IGroupProjectPlantEquipmentCost plantUsageOld = (IGroupProjectPlantEquipmentCost)this.CompList.GetByID(rm_PlantEquipmentCost);
                        if (plantUsageOld != null) {
                            oEquipUsage = plantUsageOld;
                            equipAsset = (IEquipmentAsset)this.NewComponent("Welririx.AssetManagement.Plant.PlantEquipment");
                            equipAsset.ID = plantUsageOld.EquipmentUnit.ID;
                            returnValue += equipAsset.LoadByID();
                            IGroupProjectPlantEquipmentCost plantUsageNew = (IGroupProjectPlantEquipmentCost)this.NewComponent("Welririx.WorkManagement.GroupProjectPlantEquipmentCost");
                            if (plantUsageNew != null) {
                                oEquipUsageTemp = plantUsageNew;
                            }
                        }
                        break;
                    }
                case "Vehicle":
                    {
                        IGroupProjectVehicleCost vehicleUsageOld = (IGroupProjectVehicleCost)this.CompList.GetByID(rm_VehicleCost);
                        if (vehicleUsageOld != null) {
                            oEquipUsage = vehicleUsageOld;
                            equipAsset = (IEquipmentAsset)this.NewComponent("Welririx.AssetManagement.Fleet.Vehicle");
                            equipAsset.ID = vehicleUsageOld.Vehicle.ID;
                            returnValue += equipAsset.LoadByID();

                            // Vehicle records get their asset key and vehicle type set directly on
                            // the typed component here, because the shared copy below skips the
                            // EquipmentUnit and EquipmentType properties for vehicles.
                            IGroupProjectVehicleCost vehicleUsageNew = (IGroupProjectVehicleCost)this.NewComponent("Welririx.WorkManagement.GroupProjectVehicleCost");
                            if (vehicleUsageNew != null) {
                                vehicleUsageNew.Vehicle.AssetKey = Converter.CastToInt(oEquipUsage.GetProperty("Vehicle.AssetKey").ToString());
                                vehicleUsageNew.VehicleType.Code = oEquipUsage.GetProperty("VehicleType.Code").ToString();
                                oEquipUsageTemp = vehicleUsageNew;
                            }
                        }
                        break;
                    }
            }

            //Calculate quantity Used
            double quantityUsed = double.Parse(oEquipUsage.GetProperty("QuantityUsed").ToString());
            // When days is positive, CalculateUsagePercentage rewrites quantityUsed through the
            // ref argument from days and percentageHours; otherwise the full entered quantity goes
            // onto the record.
            if (days > 0) {
                returnValue += ResourceUsageUtils.CalculateUsagePercentage(quantityUsed, days, percentageHours, ref quantityUsed);
            }


            if (m_CostType != "Vehicle") {
                // Fleet and plant records take the equipment unit key and equipment type; vehicles
                // were handled in the switch.
                returnValue += oEquipUsageTemp.SetProperty("EquipmentUnit.AssetKey", Converter.CastToInt(oEquipUsage.GetProperty("EquipmentUnit.AssetKey")));
                returnValue += oEquipUsageTemp.SetProperty("EquipmentType.Code", oEquipUsage.GetProperty("EquipmentType.Code"));
            }
            returnValue += oEquipUsageTemp.SetProperty("Operator.EmployeeID", oEquipUsage.GetProperty("Operator.EmployeeID"));
            returnValue += oEquipUsageTemp.SetProperty("QuantityUsed", quantityUsed);
            returnValue += oEquipUsageTemp.SetProperty("Comments", oEquipUsage.GetProperty("Comments"));
            returnValue += oEquipUsageTemp.SetProperty("ChargeDateTime", chargeStart);
            returnValue += oEquipUsageTemp.SetProperty("ChargeDateTimeEnd", chargeEnd);
            returnValue += oEquipUsageTemp.SetProperty("GroupProject.GroupProjectKey", oEquipUsage.GetProperty("GroupProject.GroupProjectKey"));
            returnValue += oEquipUsageTemp.SetProperty("Rate", oEquipUsage.GetProperty("Rate"));
            // Budgets are copied by key rather than by object, so the new record refers to the
            // same budget numbers as the page-bound component.
            returnValue += oEquipUsageTemp.SetProperty("DestinationBudgetKey.BudgetNumberKey", oEquipUsage.GetProperty("DestinationBudgetKey.BudgetNumberKey"));
            returnValue += oEquipUsageTemp.SetProperty("SourceBudgetKey.BudgetNumberKey", oEquipUsage.GetProperty("SourceBudgetKey.BudgetNumberKey"));

            // Property copy failures skip the transaction altogether and the accumulated result is
            // returned.
            if (returnValue.IsSuccess) {
                returnValue = oEquipUsageTemp.BeginTransaction("AddEquipCost");
                if (returnValue.IsSuccess) {
                    // Assigned with =, so a warning left by BeginTransaction is not carried into
                    // the final result.
                    returnValue = oEquipUsageTemp.Add();
                }

                if (returnValue.IsSuccess) {
                    returnValue += oEquipUsageTemp.CommitTransaction("AddEquipCost");
                }
                else {
                    returnValue += oEquipUsageTemp.RollBackTransaction("AddEquipCost");
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Validates the charge dates and the typed clock times for the component matching
        /// m_CostType; any other cost type, including Material, is checked through the labor
        /// component. It returns TIMEIncorrect or DATESIncorrect codes that the Rule methods turn
        /// into message boxes. As a side effect it can write ChargeDateTimeEnd on the component.
        /// </summary>
        private Result CheckChargeFields() {
            Result returnValue = Result.Success;
            IComponent eqUsage = null;

            if (m_CostType == "Fleet Equipment") {
                eqUsage = (IGroupProjectFleetEquipmentCost)this.CompList.GetByID(rm_FleetEquipmentCost);
            }
            else if (m_CostType == "Plant Equipment") {
                eqUsage = (IGroupProjectPlantEquipmentCost)this.CompList.GetByID(rm_PlantEquipmentCost);
            }
            else if (m_CostType == "Vehicle") {
                eqUsage = (IGroupProjectVehicleCost)this.CompList.GetByID(rm_VehicleCost);
            }
            else {
                eqUsage = (IGroupProjectLaborCost)this.CompList.GetByID(rm_LaborCost);
            }

            // ** Check for null ChargeDateTimeEnd and put the charge start in its place
            DateTime workingDateTimeEnd = new DateTime();
            DateTime chargeDateTimeStart = (DateTime)eqUsage.GetProperty("ChargeDateTime");
            DateTime chargeDateTimeEnd = (DateTime)eqUsage.GetProperty("ChargeDateTimeEnd");
            // Ticks of zero is the default DateTime, meaning no end date was entered; the end is
            // then set to a copy of the start down to the millisecond, so a single-date entry
            // passes the ordering check below.
            if (chargeDateTimeEnd.Ticks == 0) {
                workingDateTimeEnd = new DateTime(chargeDateTimeStart.Year, chargeDateTimeStart.Month, chargeDateTimeStart.Day, chargeDateTimeStart.Hour, chargeDateTimeStart.Minute, chargeDateTimeStart.Second, chargeDateTimeStart.Millisecond);
                eqUsage.SetProperty("ChargeDateTimeEnd", workingDateTimeEnd);
                chargeDateTimeEnd = workingDateTimeEnd;
            }
            object temp = null;
            string[] tempFrom = null;
            string[] tempTo = null;
            string fromTime = "";
            string toTime = "";
            temp = this.GetControlValueContaining("ebChargeFromTime");
            if (temp != null) {
                fromTime = temp.ToString();
            }
            temp = this.GetControlValueContaining("ebChargeToTime");
            if (temp != null) {
                toTime = temp.ToString();
            }

            // The time boxes are expected to hold "H:mm" text. Both parts are read by index, so a
            // value without a colon, which leaves only one element, is refused with the time error.
            tempFrom = fromTime.Split(':');
            tempTo = toTime.Split(':');
            if (tempFrom.Length < 2 || tempTo.Length < 2) {
                // Fallback text; LoadLocalString receives the ChargeTimeFormat resource key and
                // the variable by ref. This format failure returns at once, so the later checks do
                // not run.
                string message = "Enter the charge times as H:M.";
                this.LoadLocalString(ref message, "ChargeTimeFormat");
                return new Result((long)AppletErrorCode.TIMEIncorrect, ResultSeverity.Error, message);
            }

            //created test date times just for comparing.
            DateTime testCDTime, testCDTimeEnd;
            // Both clock times are placed on today's date only so they can be compared as times of
            // day; the actual charge dates are not used here.
            testCDTime = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, Converter.CastToInt(tempFrom[0]), Converter.CastToInt(tempFrom[1]), 0);
            testCDTimeEnd = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, Converter.CastToInt(tempTo[0]), Converter.CastToInt(tempTo[1]), 0);
            // The to-time must not be earlier than the from-time only when start and end fall on
            // the same calendar day, compared by short date text. For example "16:00" to "8:30" on
            // one day fails, while the same times across two days pass as an overnight charge.
            if ((testCDTimeEnd < testCDTime) && (chargeDateTimeStart.ToShortDateString() == chargeDateTimeEnd.ToShortDateString())) {
                string message = "ChargeToLessThanChargeFromTime";
                this.LoadLocalString(ref message, message);
                returnValue = returnValue + new Result((long)AppletErrorCode.TIMEIncorrect, ResultSeverity.Error, message);
            }

            if (returnValue.IsSuccess) {
                // Compares full date-time values read again from the component, which include any
                // end value filled in above; end equal to start passes, end before start fails.
                if ((DateTime)eqUsage.GetProperty("ChargeDateTimeEnd") < (DateTime)eqUsage.GetProperty("ChargeDateTime")) {
                    string message = "ChargeToLessThanChargeFrom";
                    // Assigned with =, so this load outcome replaces returnValue before the
                    // DATESIncorrect result is added to it.
                    returnValue = this.LoadLocalString(ref message, message);
                    returnValue = returnValue + new Result((long)AppletErrorCode.DATESIncorrect, ResultSeverity.Error, message);
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Opens the platform search pop-up over fleet equipment, keyed on FleetEquipment.ID.
        /// </summary>
        public Result FEQPopup() {
            Result returnValue = Result.Success;
            returnValue += this.SystemPopupSearch("Welririx.AssetManagement.Fleet.FleetEquipment", "FleetEquipment.ID");
            return returnValue;
        }

        /// <summary>
        /// Opens the group project lookup applet, seeded with whatever key is currently in the
        /// ebGroupProject box; BackFromGroupProjectPopup receives the chosen row.
        /// </summary>
        public Result GroupProjectPopup() {
            Result result = Result.Success;
            int groupProjectKey = Converter.CastToInt(this.GetControlValueContaining("ebGroupProject"));

            result = CallChildApplet("Welririx.WorkManagement.GroupProjectLookupApplet", new EventDelegate(this.BackFromGroupProjectPopup)
                                     , false, false, groupProjectKey, false);
            return result;
        }

        /// <summary>
        /// Opens the platform search pop-up over plant equipment, keyed on PlantEquipment.ID.
        /// </summary>
        public Result PEQPopup() {
            return this.SystemPopupSearch("Welririx.AssetManagement.Plant.PlantEquipment", "PlantEquipment.ID");
        }

        /// <summary>
        /// Opens the platform search pop-up over vehicles, keyed on Vehicle.ID.
        /// </summary>
        public Result VEHPopup() {
            return this.SystemPopupSearch("Welririx.AssetManagement.Fleet.Vehicle", "Vehicle.ID");
        }

        /// <summary>
        /// Opens the part pop-up; ReturnFromOpenPartPopup receives its result.
        /// </summary>
        public Result OpenPartPopup() {
            return this.CallChildApplet("Welririx.Inventory.Setup.PartPopupApplet", new EventDelegate(ReturnFromOpenPartPopup));
        }

        /// <summary>
        /// Expects the chosen part number as a string in the first parameter; anything else, or no
        /// parameters, leaves the part number box unchanged.
        /// </summary>
        public Result ReturnFromOpenPartPopup(params object[] parameters) {
            Result result = Result.Success;
            if (parameters != null && parameters.Length > 0 && parameters[0] is string) {
                string partNumber = parameters[0].ToString();
                result += this.SetControlValue("ebPartNumber", partNumber);
            }
            return result;
        }

        /// <summary>
        /// A method to prepare information used when editing existing Group Project Costs.
        /// </summary>
        /// <param name="oComp">Component that will be populated by page.</param>
        Result LoadComponentWithKey(out IComponent oComp) {
            // Loads the stored cost record for editing: the page-bound component for m_CostType
            // gets m_CostKey as its CostKey and is loaded by key. oComp is set only when a row is
            // found; a missing row or an unrecognized cost type leaves it null, with result
            // carrying the load outcome or Success.
            Result result = Result.Success;
            oComp = null;
            if (m_CostType == "Fleet Equipment") {
                IGroupProjectFleetEquipmentCost fleetCost = (IGroupProjectFleetEquipmentCost)this.CompList.GetByID(rm_FleetEquipmentCost);
                fleetCost.CostKey = m_CostKey;
                result = fleetCost.LoadByKey();
                if (result.IsSuccess && !result.IsNoDataFound) {
                    oComp = fleetCost;
                }
            }
            else if (m_CostType == "Plant Equipment") {
                IGroupProjectPlantEquipmentCost plantCost = (IGroupProjectPlantEquipmentCost)this.CompList.GetByID(rm_PlantEquipmentCost);
                plantCost.CostKey = m_CostKey;
                result = plantCost.LoadByKey();
                if (result.IsSuccess && !result.IsNoDataFound) {
                    oComp = plantCost;
                }
            }
            else if (m_CostType == "Vehicle") {
                IGroupProjectVehicleCost vehicleCost = (IGroupProjectVehicleCost)this.CompList.GetByID(rm_VehicleCost);
                vehicleCost.CostKey = m_CostKey;
                result = vehicleCost.LoadByKey();
                if (result.IsSuccess && !result.IsNoDataFound) {
                    oComp = vehicleCost;
                }
            }
            else if (m_CostType == "Labor") {
                IGroupProjectLaborCost laborCost = (IGroupProjectLaborCost)this.CompList.GetByID(rm_LaborCost);
                laborCost.CostKey = m_CostKey;
                result = laborCost.LoadByKey();
                if (result.IsSuccess && !result.IsNoDataFound) {
                    oComp = laborCost;
                }
            }
            else if (m_CostType == "Material") {
                IGroupProjectPartCost partCost = (IGroupProjectPartCost)this.CompList.GetByID(rm_MaterialCost);
                partCost.CostKey = m_CostKey;
                result = partCost.LoadByKey();
                if (result.IsSuccess && !result.IsNoDataFound) {
                    oComp = partCost;
                }
            }
            return result;
        }
        /// <summary>
        /// Saves changes to an existing fleet, plant or vehicle cost record identified by its
        /// CostKey. The asset is looked up by the typed ID to confirm it exists, the typed times
        /// are merged into the stored dates, budgets are applied, and the component is updated in
        /// one transaction. Total usage is then saved to the asset, and the view closes.
        /// </summary>
        Result UpdateEquipUsage() {
            Result result = Result.Success;

            IComponent baseEquipUsage = null;
            string transactionName = "UpdateEquipCosts";

            IEquipmentAsset equipAsset = null;
            switch (m_CostType) {
                case "Fleet Equipment":
                    {
                        IGroupProjectFleetEquipmentCost fleetUsage = (IGroupProjectFleetEquipmentCost)this.CompList.GetByID(rm_FleetEquipmentCost);
                        equipAsset = (IEquipmentAsset)this.NewComponent("Welririx.AssetManagement.Fleet.FleetEquipment");
                        // The asset component is loaded only to validate the ID and to carry the
                        // total usage update below; a NoDataFound result routes to the invalid
                        // equipment message.
                        equipAsset.ID = fleetUsage.EquipmentUnit.ID;
                        result += equipAsset.LoadByID();
                        baseEquipUsage = fleetUsage;
                        break;
                    }
                case "Plant Equipment":
                    {
                        IGroupProjectPlantEquipmentCost plantUsage = (IGroupProjectPlantEquipmentCost)this.CompList.GetByID(rm_PlantEquipmentCost);
                        equipAsset = (IEquipmentAsset)this.NewComponent("Welririx.AssetManagement.Plant.PlantEquipment");
                        equipAsset.ID = plantUsage.EquipmentUnit.ID;
                        result += equipAsset.LoadByID();
                        baseEquipUsage = plantUsage;
                        break;
                    }
                case "Vehicle":
                    {
                        IGroupProjectVehicleCost vehicleUsage = (IGroupProjectVehicleCost)this.CompList.GetByID(rm_VehicleCost);
                        equipAsset = (IEquipmentAsset)this.NewComponent("Welririx.AssetManagement.Fleet.Vehicle");
                        equipAsset.ID = vehicleUsage.Vehicle.ID;
                        result += equipAsset.LoadByID();
                        baseEquipUsage = vehicleUsage;
                        break;
                    }
            }
            if (result.IsSuccess && !result.IsNoDataFound)
            /*User entered valid Employee or Equipment ID*/ {

                string fromTime = "";
                string toTime = "";
                object temp = this.GetControlValueContaining("ebChargeFromTime");
                if (temp != null) {
                    fromTime = temp.ToString();
                }
                temp = this.GetControlValueContaining("ebChargeToTime");
                if (temp != null) {
                    toTime = temp.ToString();
                }

                DateTime chargeRangeStart = (DateTime)baseEquipUsage.GetProperty("ChargeDateTime");
                DateTime chargeRangeEnd = (DateTime)baseEquipUsage.GetProperty("ChargeDateTimeEnd");
                // An empty end date takes the start date, so the update writes a single-day range.
                if (chargeRangeEnd == Welririx.Core.Business.NullDefault.DateTimeDefault){
                    chargeRangeEnd = DateTime.Parse(chargeRangeStart.ToShortDateString() + " " + toTime);
                }                
                // Unlike the add path, the merged date and time are written back to the component
                // itself, because this same component is the record being updated.
                result += baseEquipUsage.SetProperty("ChargeDateTime", DateTime.Parse(chargeRangeStart.ToShortDateString() + " " + fromTime));
                result += baseEquipUsage.SetProperty("ChargeDateTimeEnd", DateTime.Parse(chargeRangeEnd.ToShortDateString() + " " + toTime));

                // Update sourceBudget and destBudget if User has entered valid budget numbers.
                IBudgetNumber sourceBudget = (IBudgetNumber)this.NewComponent("Welririx.Resources.BudgetNumber");
                IBudgetNumber destBudget = (IBudgetNumber)this.NewComponent("Welririx.Resources.BudgetNumber");
                string sourceBudNum = "";
                string destBudNum = "";

                // Null control value leaves the budget alone, empty text clears it, a loadable
                // code assigns it.
                temp = this.GetControlValueContaining("uccSourceBudgetNum_Content_SearchEdit_ebBudgetNumber");
                if (temp != null) {
                    sourceBudNum = temp.ToString();
                    if (sourceBudget != null && sourceBudNum != "") {
                        sourceBudget.Code= sourceBudNum;
                        result += sourceBudget.Load();
                        if (result.IsSuccess && sourceBudget.IsLoaded) {
                            result += baseEquipUsage.SetProperty("SourceBudgetKey", sourceBudget);
                        }
                    } else { // clear control
                        result += baseEquipUsage.SetProperty("SourceBudgetKey", null);
                    }
                }

                temp = this.GetControlValueContaining("uccDestBudgetNum_Content_SearchEdit_ebBudgetNumber");
                if (temp != null) {
                    destBudNum = temp.ToString();
                    if (destBudget != null && destBudNum != "") {
                        destBudget.Code = destBudNum;
                        result += destBudget.Load();
                        if (result.IsSuccess && destBudget.IsLoaded) {
                            result += baseEquipUsage.SetProperty("DestinationBudgetKey", destBudget);
                        }
                    } else { // clear control
                        result += baseEquipUsage.SetProperty("DestinationBudgetKey", null);
                    }
                }

                if (result.IsSuccess) {
                    // Assigned with =, which discards any warnings gathered from the time and
                    // budget steps once the transaction starts.
                    result = baseEquipUsage.BeginTransaction(transactionName);
                    if (result.IsSuccess) {
                        result = baseEquipUsage.Update();
                    }
                    if (result.IsSuccess) {
                        result += baseEquipUsage.CommitTransaction(transactionName);
                    }
                    else {
                        result += baseEquipUsage.RollBackTransaction(transactionName);
                    }
                }

                if (result.IsSuccess) {
                    // Same rule as the add path: the asset's total usage is only saved when the
                    // cost update succeeded and the typed value is positive, in its own
                    // EquipmentTotalUsage transaction.
                    string totUsage = this.GetControlValueContaining("ebTotalUsage").ToString();
                    if (totUsage.Length > 0 && equipAsset != null) {
                        double totalUsageNum = Converter.CastToDouble(totUsage);
                        equipAsset.TotalUsage = totalUsageNum;
                        // Update operand if user has updated totalUsage field
                        if (equipAsset.TotalUsage > 0) {
                            result += equipAsset.BeginTransaction("EquipmentTotalUsage");
                            if (result.IsSuccess) {
                                result += equipAsset.Update();
                                if (result.IsSuccess) {
                                    result += equipAsset.CommitTransaction("EquipmentTotalUsage");
                                }
                                else {
                                    result += equipAsset.RollBackTransaction("EquipmentTotalUsage");
                                }
                            }
                        }
                    }
                }

                if (result.IsSuccess) {
                    string viewName = m_CostType;
                    string eqVal = "";
                    if (m_CostType == "Vehicle") {
                        eqVal = baseEquipUsage.GetProperty("Vehicle.AssetKey").ToString();
                    } else {
                        eqVal = baseEquipUsage.GetProperty("EquipmentUnit.AssetKey").ToString();
                    }

                    // Closing goes to the group project when one was supplied (m_TypeNumber above
                    // 1), otherwise to the equipment view keyed by asset key.
                    if (m_TypeNumber > 1) {
                        viewName = "GroupProject";
                        eqVal = m_TypeNumber.ToString();
                    }
                    result += CloseView(eqVal, viewName, m_CostType);
                }
            } else {
                string errorMessage = "InvalidEquipmentId";
                this.LoadLocalString(ref errorMessage, errorMessage);
                this.OpenMessageBox(errorMessage);
            }
            return result;
        }
        /// <summary>
        /// Saves changes to the existing labor record bound to the page. The employee checks mirror
        /// AddNewLaborUsage; when they pass, the typed times are merged into the stored dates,
        /// budgets applied and a single Update runs in the UpdateCosts transaction. No costing
        /// utility is involved, so the range is not split.
        /// </summary>
        Result UpdateLaborUsage() {
            Result returnValue = Result.Success;
            IGroupProjectLaborCost labor = (IGroupProjectLaborCost)this.CompList.GetByID(rm_LaborCost);

            // get attributes from existing employee to populate 
            bool isValid = true;
            if (labor.Employee.EmployeeID != "") {
                IEmployee employee = (IEmployee)this.NewComponent("Welririx.Resources.Employee");
                if (employee != null) {
                    employee.EmployeeID = labor.Employee.EmployeeID;
                    returnValue = employee.LoadByID();
                    if (returnValue.IsSuccess && !returnValue.IsNoDataFound) {
                        // An employee with a set expiry date earlier than the charge end blocks
                        // the update; NULL_DATETIME_DEFAULT means no expiry.
                        if (employee.ExpireDate != NULL_DATETIME_DEFAULT && employee.ExpireDate < labor.ChargeDateTimeEnd) {
                            string message = "ExpiredEmployee";
                            this.LoadLocalString(ref message, message, labor.Employee.EmployeeID);
                            this.OpenMessageBox(message, CmdShowMessageBox.MessageBoxType.ERROR);
                            isValid = false;
                        }
                    } else {//Entered EmpID not found 
                        string message = "InvalidEmployee";
                        this.LoadLocalString(ref message, message, labor.Employee.EmployeeID);
                        this.OpenMessageBox(message, CmdShowMessageBox.MessageBoxType.ERROR);
                        isValid = false;
                    }
                }
            }
            if (isValid) {
                object temp = null;
                string fromTime = "";
                string toTime = "";
                temp = this.GetControlValueContaining("ebChargeFromTime");
                if (temp != null) {
                    fromTime = temp.ToString();
                }
                temp = this.GetControlValueContaining("ebChargeToTime");
                if (temp != null) {
                    toTime = temp.ToString();
                }

                // Keeps each stored date and replaces its clock time with the typed value; for
                // example a stored start at 09:00 with "10:15" typed becomes 10:15 on the same
                // day.
                labor.ChargeDateTime = DateTime.Parse(labor.ChargeDateTime.ToShortDateString() + " " + fromTime);
                labor.ChargeDateTimeEnd = DateTime.Parse(labor.ChargeDateTimeEnd.ToShortDateString() + " " + toTime);

                // Update sourceBudget and destBudget if User has entered valid budget numbers.
                IBudgetNumber sourceBudget = (IBudgetNumber)this.NewComponent("Welririx.Resources.BudgetNumber");
                IBudgetNumber destBudget = (IBudgetNumber)this.NewComponent("Welririx.Resources.BudgetNumber");
                string sourceBudNum = "";
                string destBudNum = "";

                // Null control value leaves the budget alone, empty text clears it, a loadable
                // code assigns it.
                temp = this.GetControlValueContaining("uccSourceBudgetNum_Content_SearchEdit_ebBudgetNumber");
                if (temp != null) {
                    sourceBudNum = temp.ToString();
                    if (sourceBudget != null && sourceBudNum != "") {
                        sourceBudget.Code= sourceBudNum;
                        returnValue += sourceBudget.Load();
                        if (returnValue.IsSuccess && sourceBudget.IsLoaded) {
                            labor.SourceBudgetKey = sourceBudget;
                        }
                    } else { // clear control
                        labor.SourceBudgetKey = null;
                    }
                }

                temp = this.GetControlValueContaining("uccDestBudgetNum_Content_SearchEdit_ebBudgetNumber");
                if (temp != null) {
                    destBudNum = temp.ToString();
                    if (destBudget != null && destBudNum != "") {
                        destBudget.Code = destBudNum;
                        returnValue += destBudget.Load();
                        if (returnValue.IsSuccess && destBudget.IsLoaded) {
                            labor.DestinationBudgetKey = destBudget;
                        }
                    } else { // clear control
                        labor.DestinationBudgetKey = null;
                    }
                }

                if (returnValue.IsSuccess) {
                    returnValue = labor.BeginTransaction("UpdateCosts");
                    if (returnValue.IsSuccess) {
                        // Assigned with =, so a commit outcome reflects only the update and
                        // transaction calls, not the budget loads above.
                        returnValue = labor.Update();
                    }

                    if (returnValue.IsSuccess) {
                        returnValue = labor.CommitTransaction("UpdateCosts");
                    }
                    else {
                        returnValue += labor.RollBackTransaction("UpdateCosts");
                    }
                }

                // Close the view... all is well.
                if (returnValue.IsSuccess) {
                    // Closes to the group project view when one was supplied, otherwise to the
                    // employee's labor view.
                    if (m_TypeNumber > 1)
                        returnValue += this.CloseView(m_TypeNumber, "GroupProject", "Labor");
                    else
                        returnValue += CloseView(labor.Employee.EmployeeID, "Labor");
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Expects a GridState in the first parameter; its SelectedKey text goes into the group
        /// project box, and a null selection leaves the box unchanged.
        /// </summary>
        public Result BackFromGroupProjectPopup(params object[] info) {
            Result returnValue = Result.Success;
            if ((info != null) && ((info.Length) > 0) && (info[0] is GridState)) {
                GridState gs = (GridState)info[0];
                if (gs.SelectedKey != null) {
                    string selectedKey = gs.SelectedKey.ToString();
                    this.SetControlValueContaining("ebGroupProject", selectedKey);
                }
            }

            return returnValue;
        }
        #endregion

        #region Overridden Methods

        /// <summary>
        /// Opens the current page as a modal window; the page path comes from m_Page, so a cost
        /// type must already be set for the URL to point at a cost page.
        /// </summary>
        public override Result InitView() {
            Result result = Result.Success;

            result = base.OpenModalWindow(PageUrl, 640, 436);

            return result;
        }
        /// <summary>
        /// Opens the current page as a smaller modal window.
        /// </summary>
        public Result InitView(object key, string sId){
            Result result = Result.Success;
            result = this.OpenModalWindow(PageUrl, 480, 436);
            return result;
        }
        /// <summary>
        /// Presets the labor component's employee before the cost type is chosen, so the labor page
        /// opens with that employee filled in.
        /// </summary>
        public Result InitView(string sCostType, string sEmpId, string sType) 
        {
            Result result = Result.Success;

            IGroupProjectLaborCost laborUsage = (IGroupProjectLaborCost)this.CompList.GetByID(rm_LaborCost);
            if (laborUsage != null)
                laborUsage.Employee.EmployeeID = sEmpId;
            result += InitView(sCostType);
            return result;
        }

        /// <summary>
        /// Presets the equipment on the matching cost component by asset key and loads it through
        /// the cost's reference, then opens the page for that cost type. An unrecognized cost type
        /// skips the preset.
        /// </summary>
        public Result InitView(string sCostType, int iEquipKey) 
        {
            Result result = Result.Success;
            switch (sCostType) 
            {
                case "Fleet Equipment":
                    {
                        IGroupProjectFleetEquipmentCost fleetUsage = (IGroupProjectFleetEquipmentCost)this.CompList.GetByID(rm_FleetEquipmentCost);
                        fleetUsage.EquipmentUnit.AssetKey = iEquipKey;
                        result += fleetUsage.EquipmentUnit.LoadByKey();
                    }
                    break;
                case "Plant Equipment":
                    {
                        IGroupProjectPlantEquipmentCost plantUsage = (IGroupProjectPlantEquipmentCost)this.CompList.GetByID(rm_PlantEquipmentCost);
                        plantUsage.EquipmentUnit.AssetKey = iEquipKey;
                        result += plantUsage.EquipmentUnit.LoadByKey();
                    }
                    break;
                case "Vehicle":
                    {
                        IGroupProjectVehicleCost vehicleUsage = (IGroupProjectVehicleCost)this.CompList.GetByID(rm_VehicleCost);
                        vehicleUsage.Vehicle.AssetKey = iEquipKey;
                        result += vehicleUsage.Vehicle.LoadByKey();
                    }
                    break;
            }
            result += InitView(sCostType);
            return result;
        }

        /// <summary>
        /// Core overload every other cost-type overload ends in: records the cost type, picks the
        /// page for it, and stamps m_TypeNumber as the group project key on the matching component.
        /// An unrecognized cost type leaves m_Page as it was, so PageUrl keeps the previous path.
        /// </summary>
        public Result InitView(string sCostType) {
            Result result = Result.Success;
            m_CostType = sCostType;

            switch (m_CostType) {
                case "Labor":
                    {
                        m_Page = "/GroupProjectCostNewLabor.aspx";
                        IGroupProjectLaborCost laborUsage = (IGroupProjectLaborCost)this.CompList.GetByID(rm_LaborCost);
                        laborUsage.GroupProject.GroupProjectKey = m_TypeNumber;
                        break;
                    }
                case "Fleet Equipment":
                    {
                        m_Page = "/GroupProjectCostNewFleetEquipment.aspx";
                        IGroupProjectFleetEquipmentCost fleetUsage = (IGroupProjectFleetEquipmentCost)this.CompList.GetByID(rm_FleetEquipmentCost);
                        fleetUsage.GroupProject.GroupProjectKey = m_TypeNumber;
                        break;
                    }
                case "Plant Equipment":
                    {
                        m_Page = "/GroupProjectCostNewPlantEquipment.aspx";
                        IGroupProjectPlantEquipmentCost plantUsage = (IGroupProjectPlantEquipmentCost)this.CompList.GetByID(rm_PlantEquipmentCost);
                        plantUsage.GroupProject.GroupProjectKey = m_TypeNumber;
                        break;
                    }
                case "Material":
                    {
                        m_Page = "/GroupProjectCostNewMaterial.aspx";
                        IGroupProjectPartCost matUsage = (IGroupProjectPartCost)this.CompList.GetByID(rm_MaterialCost);
                        matUsage.GroupProject.GroupProjectKey = m_TypeNumber;
                        break;
                    }
                case "Vehicle":
                    {
                        m_Page = "/GroupProjectCostNewVehicle.aspx";
                        IGroupProjectVehicleCost vehicleUsage = (IGroupProjectVehicleCost)this.CompList.GetByID(rm_VehicleCost);
                        vehicleUsage.GroupProject.GroupProjectKey = m_TypeNumber;
                        break;
                    }
            }

            // Opened as a regular window rather than a modal one, unlike the parameterless
            // overloads.
            result = base.OpenWindow(PageUrl, 520, 456);
            return result;
        }
        /// <summary>
        /// Convert.ToInt32 throws FormatException for non-numeric text and returns 0 for null,
        /// which InitialLoad treats as no group project because it is not above 1.
        /// </summary>
        public Result InitView(string sCostType, string sTypeNumber) {
            Result result = Result.Success;
            m_TypeNumber = Convert.ToInt32(sTypeNumber);
            result = InitView(sCostType);
            return result;
        }
        /// <summary>
        /// Setting m_CostKey above 1 switches the Rule methods to update mode and makes InitialLoad
        /// fill the time boxes from the stored record.
        /// </summary>
        public Result InitView(string sCostType, string sTypeNumber, int intCostKey) {
            Result result = Result.Success;
            m_CostKey = intCostKey;
            result = InitView(sCostType, sTypeNumber);
            return result;
        }

        /// <summary>
        /// Prepares the page after the base load. Without a group project (m_TypeNumber of 1 or
        /// less) the group project box is enabled so the user can enter one. With a group project
        /// and a cost key above 1, the stored record is loaded and its times are shown in the edit
        /// boxes.
        /// </summary>
        protected override Result InitialLoad()
        {
            Result result = Result.Success;

            result = base.InitialLoad();
            if (m_TypeNumber <= 1)
            {
                EditBox grpProjTextBox = (EditBox)this.FindControl("ebGroupProject");
                if (grpProjTextBox != null)
                {
                    grpProjTextBox.Enabled = true;
                }
            }
            else
            {
                if (m_CostKey > 1) 
                { 
                    // Editing an existing group project cost so set the control values for fields

                    IComponent oComp = null;
                    result += LoadComponentWithKey(out oComp);

                    string fromTime = string.Empty;
                    string toTime = string.Empty;

                    DateTime chargeStart = Welririx.Core.Business.NullDefault.DateTimeDefault;
                    DateTime chargeEnd = Welririx.Core.Business.NullDefault.DateTimeDefault;

                    if (oComp != null)
                    {
                        // Material costs have a single charge date, shown whole in the
                        // editboxChargeFrom box; the other cost types show clock times only.
                        if (m_CostType == "Material")
                        {
                            chargeStart = (DateTime)oComp.GetProperty("ChargeDateTime");
                            EditBox ebChargeStartDateTime = (EditBox)this.FindControl("editboxChargeFrom");
                            if (ebChargeStartDateTime != null)
                            {
                                this.SetControlValue("editboxChargeFrom", chargeStart);
                            }
                        }
                        else
                        {
                            chargeStart = (DateTime)oComp.GetProperty("ChargeDateTime");
                            chargeEnd = (DateTime)oComp.GetProperty("ChargeDateTimeEnd");
                            // Minutes are not zero-padded, so 09:05 displays as "9:5";
                            // CheckChargeFields still splits this into hour 9 and minute 5 on
                            // save.
                            fromTime = chargeStart.Hour + ":" + chargeStart.Minute;
                            toTime = chargeEnd.Hour + ":" + chargeEnd.Minute;

                            EditBox ebChargeFrom = (EditBox)this.FindControl("ebChargeFromTime");
                            if (ebChargeFrom != null)
                            {
                                this.SetControlValue("ebChargeFromTime", fromTime);
                            }
                            EditBox ebChargeTo = (EditBox)this.FindControl("ebChargeToTime");
                            if (ebChargeTo != null)
                            {
                                this.SetControlValue("ebChargeToTime", toTime);
                            }
                        }

                    }
                }
            }

            return result;
        }

        #region Protected Methods

        /// <summary>
        /// The page path is the base path plus m_Page, which InitView(sCostType) or restored state
        /// sets; while m_Page is empty this is the base path alone.
        /// </summary>
        protected override string PageUrl {
            get {
                return base.PagePath + m_Page;
            }
        }

        /// <summary>
        /// Clears the same four keys that SaveStateSettings writes; a new state value must be added
        /// to all three state methods.
        /// </summary>
        protected override void CleanUpStateSettings() {
            base.CleanUpStateSettings();

            ClearStateValue("_TypeNumber");
            ClearStateValue("_CostType");
            ClearStateValue("_CurrPage");
            ClearStateValue("COSTKEY");
        }

        protected override Result RetrieveStateSettings() {
            // The int casts unbox the saved values, so these keys must have been saved first; a
            // missing value would throw rather than fall back to the field defaults.
            m_TypeNumber = (int)this.GetStateValue("_TypeNumber");
            m_CostType = (string)this.GetStateValue("_CostType");
            m_Page = (string)this.GetStateValue("_CurrPage");
            m_CostKey = (int)this.GetStateValue("COSTKEY");

            return base.RetrieveStateSettings();
        }

        /// <summary>
        /// Persists the cost type, group project key, page and cost key so the Rule methods see the
        /// values InitView set on an earlier request.
        /// </summary>
        protected override void SaveStateSettings(bool final) {
            this.SaveStateValue("_TypeNumber", m_TypeNumber);
            this.SaveStateValue("_CostType", m_CostType);
            this.SaveStateValue("_CurrPage", m_Page);
            this.SaveStateValue("COSTKEY", m_CostKey);

            base.SaveStateSettings(final);
        }

        /// <summary>
        /// Registers one new cost component per cost type under the rm_ IDs; every other method
        /// fetches its component from CompList by these IDs, and they are added only when the base
        /// defaults succeed.
        /// </summary>
        protected override Result SetDefaultValues() {
            Result returnValue = Welririx.Core.Result.Success;
            returnValue = base.SetDefaultValues();
            if (returnValue.IsSuccess) {
                IGroupProjectLaborCost laborUsage = (IGroupProjectLaborCost)this.NewComponent("Welririx.WorkManagement.GroupProjectLaborCost");
                this.CompList.Add(laborUsage, rm_LaborCost);

                IGroupProjectFleetEquipmentCost fleetUsage = (IGroupProjectFleetEquipmentCost)this.NewComponent("Welririx.WorkManagement.GroupProjectFleetEquipmentCost");
                this.CompList.Add(fleetUsage, rm_FleetEquipmentCost);

                IGroupProjectPlantEquipmentCost plantUsage = (IGroupProjectPlantEquipmentCost)this.NewComponent("Welririx.WorkManagement.GroupProjectPlantEquipmentCost");
                this.CompList.Add(plantUsage, rm_PlantEquipmentCost);

                IGroupProjectPartCost materialUsage = (IGroupProjectPartCost)this.NewComponent("Welririx.WorkManagement.GroupProjectPartCost");
                this.CompList.Add(materialUsage, rm_MaterialCost);

                IGroupProjectVehicleCost vehicleUsage = (IGroupProjectVehicleCost)this.NewComponent("Welririx.WorkManagement.GroupProjectVehicleCost");
                this.CompList.Add(vehicleUsage, rm_VehicleCost);
            }

            return returnValue;
        }

        #endregion



        #endregion // Overridden Methods
        #region "Local Variable Declarations and Properties"

        /// <summary>
        /// DateTime.MinValue stands for an unset employee expiry date in the labor checks.
        /// </summary>
        public static readonly DateTime NULL_DATETIME_DEFAULT = DateTime.MinValue;

        /// <summary>
        /// CompList IDs for the five page-bound cost components; SetDefaultValues adds them and all
        /// other methods look them up by the same strings.
        /// </summary>
        private string rm_LaborCost = "GroupProjectLaborCost";
        private string rm_FleetEquipmentCost = "GroupProjectFleetEquipmentCost";
        private string rm_PlantEquipmentCost = "GroupProjectPlantEquipmentCost";
        private string rm_VehicleCost = "GroupProjectVehicleCost";
        private string rm_MaterialCost = "GroupProjectPartCost";

        /// <summary>
        /// Group project key the costs belong to; the default of 1 is treated as no group project,
        /// since checks compare against values above 1.
        /// </summary>
        private Int32 m_TypeNumber = 1;
        /// <summary>
        /// One of Labor, Fleet Equipment, Plant Equipment, Vehicle or Material; it selects the
        /// component, page and view used throughout.
        /// </summary>
        private String m_CostType = "";
        private String m_Page = "";
        /// <summary>
        /// Key of the cost record being edited; the default of 1 means a new entry, and values
        /// above 1 switch the Rule methods to update.
        /// </summary>
        private int m_CostKey = 1;

        /// <summary>
        /// Codes CheckChargeFields returns for bad dates or times; the Rule methods compare result
        /// codes against them to decide which failures to show.
        /// </summary>
        public enum AppletErrorCode : int {
            DATESIncorrect = 1,
            TIMEIncorrect = 2,
        }
        #endregion
    }
}
