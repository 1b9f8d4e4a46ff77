/*
 * Records labor, material, fleet equipment, plant equipment or vehicle costs against a work order
 * from a popup form, either adding new cost rows or updating one chosen by key. Callers pick an
 * InitView overload, which records the cost type and optionally a work order number and cost key,
 * chooses the page and opens it. SetDefaultValues registers one cost component per type in
 * CompList, and the other methods read and write those components. The Rule methods are the form's
 * submit actions: they validate the charge times, then add or update inside component transactions
 * and close the view with a callback key. Adds hand the charge span to ResourceUsageUtils, which
 * calls back AddLaborUsageRecord or AddEquipmentUsageRecord for each row to write, while the state
 * overrides carry cost type, work order number, cost key, page and user across requests.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Search;
using Welririx.Resources;
using Welririx.AssetManagement;
using Welririx.AssetManagement.Fleet;
using Welririx.AssetManagement.Plant;
using Welririx.WorkManagement;
using Welririx.Inventory;

namespace Welririx.ResourcesManager {
	/// <summary>
	/// Three fields steer most methods. m_CostType selects which registered component and page are
	/// used. m_TypeNumber above 1 means the form was opened for a specific work order. m_CostKey
	/// above 1 means an existing cost row is being edited rather than added.
	/// </summary>
	public class WorkOrderAddCostsApplet : Welririx.UI.Web.ChildVisualApplet
	{
		/// <summary>
		/// Built on each read from the base path and m_Page, so it points at the page chosen by the
		/// last InitView(string) call. Before that call, or after an unrecognized cost type, m_Page
		/// keeps its earlier value, which is empty at first.
		/// </summary>
		protected override string PageUrl
		{
			get
			{
                return base.PagePath + m_Page;
			}
		}

        /// <summary>
        /// Stores the current user in m_sCurrentUser, which the state overrides carry across
        /// requests, then opens the form for the cost type.
        /// </summary>
        public Result InitView(string sCostType, string sCurrentUser, bool bUnused)
        {
            Result res = Result.Success;
            m_sCurrentUser = sCurrentUser;
            res += this.InitView(sCostType);
            return res;
        }

        /// <summary>
        /// Presets the employee on the registered labor cost, so a labor entry starts with that
        /// employee filled in. The employee is set whatever the cost type, as long as the labor
        /// component was registered by SetDefaultValues.
        /// </summary>
        public Result InitView(string sCostType, string sEmpId, string sType)
        {
            Result res = Result.Success;
            ILaborCost homeLaborCost = (ILaborCost)this.CompList.GetByID(rm_LaborCost);
            if (homeLaborCost != null)
                homeLaborCost.Employee.EmployeeID = sEmpId;

            res += this.InitView(sCostType);
            return res;
        }

        /// <summary>
        /// Preloads the asset, by its asset key, onto the cost component that matches the type, so
        /// the form opens with that unit. Labor, Material or any other text goes straight to
        /// opening the form. A failed load is added into the result but does not stop the form from
        /// opening.
        /// </summary>
        public Result InitView(string sCostType, int iEquipKey)
        {
            Result res = Result.Success;

            switch (sCostType)
            {
                case "Fleet Equipment":
                    IFleetEquipmentCost tempFE = (IFleetEquipmentCost)this.CompList.GetByID(rm_FleetEquipmentCost);
                    tempFE.EquipmentUnit.AssetKey = iEquipKey;
                    res += tempFE.EquipmentUnit.LoadByKey();
                    break;

                case "Plant Equipment":
                    IPlantEquipmentCost tempPE = (IPlantEquipmentCost)this.CompList.GetByID(rm_PlantEquipmentCost);
                    tempPE.EquipmentUnit.AssetKey = iEquipKey;
                    res += tempPE.EquipmentUnit.LoadByKey();
                    break;

                case "Vehicle":
                    IVehicleCost tempV = (IVehicleCost)this.CompList.GetByID(rm_VehicleCost);
                    tempV.Vehicle.AssetKey = iEquipKey;
                    res += tempV.Vehicle.LoadByKey();
                    break;
            }

            res += InitView(sCostType);
            return res;
        }

        /// <summary>
        /// Every other InitView overload ends here. It remembers the cost type, picks the page for
        /// it, and, when a work order number above 1 was set earlier, stamps that number on the
        /// matching cost component to tie the cost to the order. Example: with m_TypeNumber 4512
        /// and "Labor", the labor cost's WorkOrderNumber becomes 4512 and CostNewLabor.aspx opens.
        /// </summary>
        public Result InitView(string sCostType)
        {
            Result res = Result.Success;

            m_CostType = sCostType;
            switch (m_CostType)
            {
                case "Labor":
                    m_Page = "/CostNewLabor.aspx";
                    // The default of 1, and anything lower, means no work order was supplied. In
                    // that case InitialLoad unlocks the work order box instead.
                    if (m_TypeNumber > 1)
                    {
                        ILaborCost homeLaborCost = (ILaborCost)this.CompList.GetByID(rm_LaborCost);
                        homeLaborCost.WorkOrder.WorkOrderNumber = m_TypeNumber;
                    }
                    break;

                case "Fleet Equipment":
                    m_Page = "/CostNewFleetEquipment.aspx";
                    if (m_TypeNumber > 1)
                    {
                        IFleetEquipmentCost homeFleetEquipmentCost = (IFleetEquipmentCost)this.CompList.GetByID(rm_FleetEquipmentCost);
                        homeFleetEquipmentCost.WorkOrder.WorkOrderNumber = m_TypeNumber;
                    }
                    break;

                case "Plant Equipment":
                    m_Page = "/CostNewPlantEquipment.aspx";
                    if (m_TypeNumber > 1)
                    {
                        IPlantEquipmentCost homePlantEquipmentCost = (IPlantEquipmentCost)this.CompList.GetByID(rm_PlantEquipmentCost);
                        homePlantEquipmentCost.WorkOrder.WorkOrderNumber = m_TypeNumber;
                    }
                    break;

                case "Material":
                    m_Page = "/CostNewMaterial.aspx";
                    if (m_TypeNumber > 1)
                    {
                        IMaterialCost tempMaterialCost = (IMaterialCost)this.CompList.GetByID(rm_MaterialCost);
                        tempMaterialCost.WorkOrder.WorkOrderNumber = m_TypeNumber;
                    }
                    break;

                case "Vehicle":
                    m_Page = "/CostNewVehicle.aspx";
                    if (m_TypeNumber > 1)
                    {
                        IVehicleCost homeVehicleCost = (IVehicleCost)this.CompList.GetByID(rm_VehicleCost);
                        homeVehicleCost.WorkOrder.WorkOrderNumber = m_TypeNumber;
                    }
                    break;
            }

            // The result of OpenWindow replaces res, so it is the only outcome returned. An
            // unmatched cost type still opens whatever m_Page already holds.
            res = OpenWindow(this.PageUrl, 520, 456);
            return res;
        }

        /// <summary>
        /// Convert.ToInt32 returns 0 for a null string and throws FormatException for text that is
        /// not a whole number. A result of 0 or 1 leaves the form in its no-work-order mode.
        /// </summary>
        public Result InitView(string sCostType, string sTypeNumber)
        {
            Result res = Result.Success;
            m_TypeNumber = Convert.ToInt32(sTypeNumber);
            res = InitView(sCostType);
            return res;
        }

        /// <summary>
        /// Sets the cost key before delegating, so a key above 1 puts the form into edit mode. The
        /// Rule methods then call the Update paths instead of the Add paths. InitialLoad loads that
        /// row only when the work order number is also above 1.
        /// </summary>
        public Result InitView(string sCostType, string sTypeNumber, int intCostKey)
        {
            Result res = Result.Success;
            m_CostKey = intCostKey;
            res = InitView(sCostType, sTypeNumber);
            return res;
        }

        /// <summary>
        /// Runs when the form first loads, after base.InitialLoad. With no work order number, the
        /// work order box is unlocked for typing. With a work order and an existing cost key, the
        /// cost row is loaded by key and its charge times are copied into the time boxes.
        /// </summary>
        protected override Result InitialLoad()
        {
            Result res = Result.Success;
            res = base.InitialLoad();

            if (m_TypeNumber <= 1)
            {
                EditBox tempEb = (EditBox)FindControl("ebWorkOrder");
                if (tempEb != null)
                    tempEb.Enabled = true;
            }
            else if (m_CostKey > 1)
            {
                String sTimeFrom = String.Empty;
                String sTimeTo = String.Empty;
                DateTime dChargedateTimeStart = NullDefault.DateTimeDefault;
                DateTime dChargedateTimeEnd = NullDefault.DateTimeDefault;
                IComponent oComp = null;

                // oComp stays null when the key finds no row or the cost type is unrecognized. The
                // boxes are then left as they are.
                res += LoadComponentWithKey(out oComp);

                if (oComp != null)
                {
                    // Material costs are filled from a single charge moment, so only its date goes
                    // into the from-date box. The other types carry a start and an end, whose
                    // times go into the two time boxes.
                    if (m_CostType == "Material")
                    {
                        dChargedateTimeStart = (DateTime)oComp.GetProperty("ChargeDateTime");
                        EditBox ebChargeFromDate = (EditBox)FindControl("editboxChargeFrom");
                        if (ebChargeFromDate != null)
                            SetControlValue("editboxChargeFrom", dChargedateTimeStart);
                    }
                    else
                    {
                        dChargedateTimeStart = (DateTime)oComp.GetProperty("ChargeDateTime");
                        dChargedateTimeEnd = (DateTime)oComp.GetProperty("ChargeDateTimeEnd");
                        // Hour and Minute are joined without padding, so 09:05 shows as "9:5" and
                        // 14:00 as "14:0". The H:M split in CheckChargeFields reads both forms
                        // back.
                        sTimeFrom = dChargedateTimeStart.Hour + ":" + dChargedateTimeStart.Minute;
                        sTimeTo = dChargedateTimeEnd.Hour + ":" + dChargedateTimeEnd.Minute;

                        // SetControlValue is called only when the box exists on the current page.
                        EditBox ebFromTime = (EditBox)FindControl("ebChargeFromTime");
                        if (ebFromTime != null)
                            SetControlValue("ebChargeFromTime", sTimeFrom);
                        EditBox ebChargeToTime = (EditBox)FindControl("ebChargeToTime");
                        if (ebChargeToTime != null)
                            SetControlValue("ebChargeToTime", sTimeTo);
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Marks an unset date. An employee whose ExpireDate equals this value is treated as never
        /// expiring in the expiry checks of AddNewLaborUsage and UpdateLaborUsage.
        /// </summary>
        public static readonly DateTime NULL_DATETIME_DEFAULT = System.DateTime.MinValue;
        /// <summary>
        /// These are the CompList IDs under which SetDefaultValues registers the five cost
        /// components. Every GetByID lookup in this class uses the same strings.
        /// </summary>
        private string rm_LaborCost = "LaborCost";
        private string rm_FleetEquipmentCost = "FleetEquipmentCost";
        private string rm_PlantEquipmentCost = "PlantEquipmentCost";
        private string rm_VehicleCost = "VehicleCost";
        private string rm_MaterialCost = "MaterialCost";
        /// <summary>
        /// Holds a work order number. 1 is the default, and values of 1 or below mean none was
        /// given.
        /// </summary>
        private int m_TypeNumber = 1;
        private string m_Type = "";
        /// <summary>
        /// Holds the cost type as passed to InitView. The switch and if chains compare it against
        /// the exact strings Labor, Material, Fleet Equipment, Plant Equipment and Vehicle.
        /// </summary>
        private string m_CostType = "";
        /// <summary>
        /// Holds the page path relative to base.PagePath, set by InitView(string).
        /// </summary>
        private string m_Page = "";
        private string m_sCurrentUser = "";
        /// <summary>
        /// Holds the key of the cost row being edited. The default 1, and anything lower, means a
        /// new cost is being added.
        /// </summary>
        private Int32 m_CostKey = 1;

        /// <summary>
		/// Cleans up the settings that will be saved to the state file.
		/// Called by SaveStateSettings
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			// These six keys match those written in SaveStateSettings and read in
			// RetrieveStateSettings. A key added to one of the three methods has to be added to
			// the other two as well.
			base.CleanUpStateSettings ();
            this.ClearStateValue("_TypeNumber");
            this.ClearStateValue("_CostType");
            this.ClearStateValue("_Type");
            this.ClearStateValue("_CurrPage");
            this.ClearStateValue("m_sCurrentUser");
            this.ClearStateValue("COSTKEY");
		}

		/// <summary>
		/// Retrieves the settings for the applet from their saved state.
		/// </summary>
		protected override Result RetrieveStateSettings()
		{
            // Each value is cast straight to its field type, so it relies on SaveStateSettings
            // having stored every key. The fields are restored before the base class runs its own
            // retrieval.
            m_TypeNumber = (int)GetStateValue("_TypeNumber");
            m_CostType = (string)GetStateValue("_CostType");
            m_Type = (string)GetStateValue("_Type");
            m_Page = (string)GetStateValue("_CurrPage");
            m_sCurrentUser = (string)GetStateValue("m_sCurrentUser");
            m_CostKey = (int)GetStateValue("COSTKEY");
			return base.RetrieveStateSettings ();
		}

		/// <summary>
		/// Saves the current state of the AppletForm
		/// </summary>
		/// <param name="final">States if this is the final save prior to closing the window</param>
		protected override void SaveStateSettings(bool final)
		{
			//Save any state settings needed

            this.SaveStateValue("m_sCurrentUser", m_sCurrentUser);
            // These fields are stored before base.SaveStateSettings runs, mirroring
            // RetrieveStateSettings, which restores them before the base retrieval.
            this.SaveStateValue("_TypeNumber", m_TypeNumber);
            this.SaveStateValue("_CostType", m_CostType);
            this.SaveStateValue("_Type", m_Type);
            this.SaveStateValue("_CurrPage", m_Page);
            this.SaveStateValue("COSTKEY", m_CostKey);
            

			base.SaveStateSettings (final);
		}

		/// <summary> 
		/// Sets default values needed when this applet is opened 
		/// </summary> 
		protected override Result SetDefaultValues()
		{
			// The cost components are created only when the base defaults succeed. If they fail,
			// nothing is registered under the rm_ IDs.
			Result res = base.SetDefaultValues();

			if(res.IsSuccess)
			{
				// One component per cost type is registered up front, whatever type the form opens
				// for. This lets the InitView overloads preset values on any of them before the
				// type is chosen.
				ILaborCost tempLaborCost = (ILaborCost) NewComponent("Welririx.WorkManagement.LaborCost");
				CompList.Add(tempLaborCost, rm_LaborCost);

				IMaterialCost tempMaterialCost = (IMaterialCost) NewComponent("Welririx.WorkManagement.MaterialCost");
				CompList.Add(tempMaterialCost, rm_MaterialCost);
				
				IFleetEquipmentCost tempFleetEquipmentCost = (IFleetEquipmentCost) NewComponent("Welririx.WorkManagement.FleetEquipmentCost");
				CompList.Add(tempFleetEquipmentCost, rm_FleetEquipmentCost);

				IPlantEquipmentCost tempPlantEquipmentCost = (IPlantEquipmentCost) NewComponent("Welririx.WorkManagement.PlantEquipmentCost");
				CompList.Add(tempPlantEquipmentCost, rm_PlantEquipmentCost);

				IVehicleCost tempVehicleCost = (IVehicleCost) NewComponent("Welririx.WorkManagement.VehicleCost");
				CompList.Add(tempVehicleCost, rm_VehicleCost);
			}
			return res;
		}

        /// <summary>
        /// Submit action for labor. It validates the page and runs CheckChargeFields, then updates
        /// the row when a cost key above 1 was given and otherwise adds new rows. Time and date
        /// errors are shown in a message box, and the message box result replaces the error as the
        /// returned result. Other check failures are returned unchanged, and nothing happens if the
        /// labor component is missing.
        /// </summary>
        public Result RuleAddLaborUsage()
        {
            Result res = Result.Success;
            ILaborCost tempLaborCost = (ILaborCost)this.CompList.GetByID(rm_LaborCost);

            if (tempLaborCost != null)
            {
                if (ValidatePageControls())
                {
                    res = CheckChargeFields();
                    if (res.IsSuccess)
                    {
						if (m_CostKey > 1)
						{		
							res = UpdateLaborUsage();
						 }
						 else
						 {
							res = AddNewLaborUsage();
						 }
                    }
                    else if (res.Code == (int)AppletErrorCode.TIMEIncorrect)
                    {
                        // TIMEIncorrect means the typed to-time is before the from-time on the
                        // same day, or a time box lacks the H:M form. DATESIncorrect means the
                        // stored end is before the stored start.
                        res = OpenMessageBox(res.Description);
                    }
                    else if (res.Code == (int)AppletErrorCode.DATESIncorrect)
                    {
                        res = OpenMessageBox(res.Description);
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Submit action for fleet, plant and vehicle costs, built like RuleAddLaborUsage except
        /// that no component is looked up first. The Add and Update paths choose the component from
        /// m_CostType.
        /// </summary>
        public Result RuleAddEquipUsage()
        {
			Result res = Result.Success;
			if(ValidatePageControls())
            {
				res = CheckChargeFields();
				if (res.IsSuccess)
				{
					if (m_CostKey > 1)
					{
						res = UpdateEquipUsage();
					}
					else
					{
						res = AddNewEquipUsage();
					}
				}
				 else if(res.Code == (int)AppletErrorCode.TIMEIncorrect)
				 {
					res = OpenMessageBox(res.Description);
				 }
				 else if(res.Code == (int)AppletErrorCode.DATESIncorrect)
				 {
					res = OpenMessageBox(res.Description);
				 }
			}
			return res;
		}

		/// <summary>
		/// Submit action for material. The part must load with data, and the work order must hold
		/// an issue of that part whose quantity meets the quantity used. Only then is the material
		/// cost added or updated and committed. On commit the view closes with the work order
		/// number; a failed add or update is rolled back; a missing issue puts a message on the
		/// part number box instead.
		/// </summary>
		public Result RuleAddMaterialUsage()
		{
			Result res = Result.Success;
			if(ValidatePageControls())
			{
				IMaterialCost tempMaterialCost = (IMaterialCost) this.CompList.GetByID(rm_MaterialCost);
				if (tempMaterialCost != null)
				{
					// A failed part load, or one that finds no data, skips everything below and
					// returns that result.
					res += tempMaterialCost.Part.Load();
					if (res.IsSuccess && !res.IsNoDataFound) // Must have some qty available
					{
						IIssueTransactionCollection tempIssueTransactionCollection = (IIssueTransactionCollection)NewComponent("Welririx.Inventory.IssueTransactionCollection");
						DBOperativeCollection dbCollection = new DBOperativeCollection();
						dbCollection.Add(new IDOperativeByCommonID("Inventory", "IssueTransaction.WorkOrder.WorkOrderNumber", ComparisonOperator.Equals, tempMaterialCost.WorkOrder.WorkOrderNumber ));
						dbCollection.Add(new IDOperativeByCommonID("Inventory", "IssueTransaction.Part.PartNumber", ComparisonOperator.Equals, tempMaterialCost.Part.PartNumber ));
						// Requires an issue of this part to this work order with a quantity at
						// least the amount used.
						dbCollection.Add(new IDOperativeByCommonID("Inventory", "IssueTransaction.Quantity",ComparisonOperator.GreaterThanEqualTo, tempMaterialCost.QuantityUsed ));
						// The Load result replaces res. The quantity filter is applied to each
						// issue row: issues of 3 and 4 do not cover a use of 5, while a single
						// issue of 6 does.
						res = tempIssueTransactionCollection.Load(dbCollection);
						if (res.IsSuccess && !res.IsNoDataFound)
						{
							res += tempMaterialCost.BeginTransaction();
							if (res.IsSuccess)
							{
								// m_CostKey above 1 marks an edit of an existing row, so Update is
								// used instead of Add.
								if (m_CostKey > 1)
								{
									res += tempMaterialCost.Update();
								}
								else
								{
									res += tempMaterialCost.Add();
								}
								if (res.IsSuccess)
								{
									// The view closes only after a successful commit, passing the
									// work order number and the Material type back to the caller.
									res += tempMaterialCost.CommitTransaction();
									if (res.IsSuccess)
										res += CloseView(tempMaterialCost.WorkOrder.WorkOrderNumber, "Material", "Work Orders");
								}
								else
								{
									res += tempMaterialCost.RollBackTransaction();
								}
							}
						}
						else
						{
							// The text is looked up by the InsufficientParts resource name and
							// shown against the part number box rather than in a message box.
							string sErrMsg = "InsufficientParts";
							res += LoadLocalString(ref sErrMsg, sErrMsg);
							 res += SetValidationMessage("ebPartNumber", sErrMsg);
						}
					}
				}
			}
			return res;
		}

		/// <summary>
		/// Validates the charge window for the cost type in m_CostType. It reads the stored start
		/// and end from that type's component and the typed times from the two time boxes. Fleet,
		/// Plant and Vehicle use their own components; Labor, Material and any other type use the
		/// labor cost. It returns a TIMEIncorrect or DATESIncorrect result for the Rule methods to
		/// show, or success.
		/// </summary>
		private Result CheckChargeFields()
		{
			Result res = Result.Success;
			IComponent oComp = null;
			if (m_CostType == "Fleet Equipment")
			{
				oComp = (IFleetEquipmentCost)this.CompList.GetByID(rm_FleetEquipmentCost);
			}
			else if (m_CostType == "Plant Equipment")
			{
				oComp = (IPlantEquipmentCost)this.CompList.GetByID(rm_PlantEquipmentCost);
			}
			else if (m_CostType == "Vehicle")
			{
				oComp = (IVehicleCost)this.CompList.GetByID(rm_VehicleCost);
			}
			else
			{
				oComp = (ILaborCost)this.CompList.GetByID(rm_LaborCost);
			}

			DateTime dEndTime = NullDefault.DateTimeDefault;
			DateTime dBegTime = (System.DateTime)oComp.GetProperty("ChargeDateTime");
			DateTime dEndDateTime = (System.DateTime)oComp.GetProperty("ChargeDateTimeEnd");

			// Zero ticks is DateTime.MinValue, the value of an end that was never entered. The end
			// is then set to a copy of the start, down to the millisecond, both on the component
			// and in the local variable used below.
			if (dEndDateTime.Ticks == 0)
			{
				//If no EndTime was entered then default it
				dEndTime = new DateTime(dBegTime.Year, dBegTime.Month,
					dBegTime.Day, dBegTime.Hour, dBegTime.Minute,
					dBegTime.Second, dBegTime.Millisecond);
				oComp.SetProperty("ChargeDateTimeEnd", dEndTime);
				dEndDateTime = dEndTime;
			}

			//=================VALIDATE====================
			object oTmpVal = null;
			String[] aBeginTime = null;
			String[] aEndTime = null;
			String sBeginTime = "";
			String sEndTime = "";
			oTmpVal = GetControlValueContaining("ebChargeFromTime");
			if (oTmpVal != null)
				sBeginTime = oTmpVal.ToString();

			oTmpVal = GetControlValueContaining("ebChargeToTime");
			if (oTmpVal != null)
				sEndTime = oTmpVal.ToString();

			// The time boxes must hold "H:M" text. A value with no colon leaves only one element,
			// so it is refused with the time error before index 1 is read.
			aBeginTime = sBeginTime.Split(':');
			aEndTime = sEndTime.Split(':');
			if (aBeginTime.Length < 2 || aEndTime.Length < 2)
			{
				string msg = "Enter the charge times as H:M.";
				LoadLocalString(ref msg, "ChargeTimeFormat");
				return new Result((int)AppletErrorCode.TIMEIncorrect, ResultSeverity.Error, msg);
			}

			// Only hours and minutes matter here: both typed times are placed on today's date so
			// they can be compared directly. Example: "14:30" and "9:0" give 14:30 and 09:00
			// today. new DateTime throws ArgumentOutOfRangeException for an hour above 23 or a
			// minute above 59.
			DateTime dBeginDateTime = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day,
				Converter.CastToInt(aBeginTime[0]), Converter.CastToInt(aBeginTime[1]), 0);
			DateTime dEndDateTimeInput = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day,
				Converter.CastToInt(aEndTime[0]), Converter.CastToInt(aEndTime[1]), 0);
			
			// The typed order is checked only when the stored start and end fall on the same
			// calendar day. In the example above, 14:30 to 09:00 on one day is a TIMEIncorrect
			// error, while an end on the next day is allowed.
			if (dEndDateTimeInput < dBeginDateTime && dBegTime.ToShortDateString() == dEndDateTime.ToShortDateString())
			{
				string msg = "ChargeToLessThanChargeFromTime";
				LoadLocalString(ref msg, msg);
				res += new Result((int)AppletErrorCode.TIMEIncorrect, ResultSeverity.Error, msg);
			}

			// The component's values are read again because an empty end may have been replaced
			// above, and this check runs only if the time check passed. LoadLocalString's result
			// replaces res before the date error is added.
			if (res.IsSuccess 
				&& (DateTime)oComp.GetProperty("ChargeDateTimeEnd") < (DateTime)oComp.GetProperty("ChargeDateTime"))
			{
				string msg = "ChargeToLessThanChargeFrom";
				res = LoadLocalString(ref msg, msg);
				res += new Result((int)AppletErrorCode.DATESIncorrect, ResultSeverity.Error, msg);
			}

			return res;
		}

		/// <summary>
		/// Adds new labor rows. It loads the work order named on the labor cost to own the outer
		/// transaction and refuses employees that are unknown or whose expiry date is before the
		/// charge end. It resolves the two budget codes, then lets ResourceUsageUtils split the
		/// charge span into rows written by AddLaborUsageRecord. On success it reloads the order's
		/// labor costs and closes the view, keyed by work order number or, with no work order, by
		/// employee.
		/// </summary>
		private Result AddNewLaborUsage()
        {
            Result res = Result.Success;
            ILaborCost laborCost = (ILaborCost)this.CompList.GetByID(rm_LaborCost);
            bool bContinueProcessing = true;
           
           IWorkOrder wo = (IWorkOrder) NewComponent("Welririx.WorkManagement.WorkOrder");
			wo.WorkOrderNumber = laborCost.WorkOrder.WorkOrderNumber;
			res = wo.LoadByKey ();

            // Check whether employee expired
            if (laborCost.Employee.EmployeeID != "")
            {
                IEmployee tempEmp = (IEmployee)NewComponent("Welririx.Resources.Employee");

                if (tempEmp != null)
                {
                    tempEmp.EmployeeID = laborCost.Employee.EmployeeID;
                    res = tempEmp.LoadByID();
                    if (res.IsSuccess && !res.IsNoDataFound)
                    {
                        // An expiry equal to NULL_DATETIME_DEFAULT means no expiry. Otherwise a
                        // charge ending after the expiry date is refused. bContinueProcessing is
                        // cleared right after the Yes/No box opens, so this request writes
                        // nothing.
                        if (tempEmp.ExpireDate != NULL_DATETIME_DEFAULT && tempEmp.ExpireDate < laborCost.ChargeDateTimeEnd)
                        {
                            string msg = "ExpiredEmployee";
                            LoadLocalString(ref msg, msg, laborCost.Employee.EmployeeID);
                            OpenMessageBox(msg, CmdShowMessageBox.MessageBoxType.YesNo);

                            bContinueProcessing = false;
                        }
                    }
                    else
                    {
                        // An employee ID that loads no row is refused in the same way as an
                        // expired one.
                        string msg = "InvalidEmployee";
                        LoadLocalString(ref msg, msg, laborCost.Employee.EmployeeID);
                        OpenMessageBox(msg, CmdShowMessageBox.MessageBoxType.YesNo);

                        bContinueProcessing = false;
                    }
                }
            }

            //Starting Time
            object oTmpVal;
            string sFromTime = "";
            string sToTime = "";
            oTmpVal = GetControlValueContaining("ebChargeFromTime");
            if (oTmpVal != null)
                sFromTime = oTmpVal.ToString();

            //Ending Time
            oTmpVal = GetControlValueContaining("ebChargeToTime");
            if (oTmpVal != null)
                sToTime = oTmpVal.ToString();

			//Check for endtime
			if (laborCost.ChargeDateTimeEnd == NullDefault.DateTimeDefault)
			{
				// An unset end takes the start's date, so dtTo below is built on the start day
				// with the typed to-time.
				laborCost.ChargeDateTimeEnd = laborCost.ChargeDateTime;
			}
            // Each bound joins a stored date with a typed time through DateTime.Parse. Example: a
            // charge day with "7:30" and "16:0" gives 07:30 and 16:00 on that day. Parse throws
            // FormatException if the joined text is not a date and time.
            DateTime dtFrom = DateTime.Parse(laborCost.ChargeDateTime.ToShortDateString() + " " + sFromTime);
            DateTime dtTo = DateTime.Parse(laborCost.ChargeDateTimeEnd.ToShortDateString() + " " + sToTime);

			IBudgetNumber tempSource = (IBudgetNumber) NewComponent("Welririx.Resources.BudgetNumber");
			IBudgetNumber tempDest = (IBudgetNumber) NewComponent("Welririx.Resources.BudgetNumber");

            object oTemp;
            string sSourceBudgetNum = "";
			string sDestBudgetNum = "";
            // When no control value is found, the source budget is cleared. A non-blank code that
            // loads is attached. A blank code, or one that does not load, leaves the existing key
            // as it is, unlike UpdateLaborUsage, which clears it on blank.
            oTemp = GetControlValueContaining("uccSourceBudgetNum_Content_SearchEdit_ebBudgetNumber");
            if (oTemp != null)
            {
				sSourceBudgetNum = oTemp.ToString();
                // if nothing is entered into source code textbox, or there was no record don't set it
				if (tempSource != null && sSourceBudgetNum != "")
				{
					tempSource.Code = sSourceBudgetNum;
					res += tempSource.Load();
					if (res.IsSuccess && tempSource.IsLoaded)
						laborCost.SourceBudgetKey = tempSource;
				}
            }
            else
            {
				laborCost.SourceBudgetKey = null;
            }

            oTemp = GetControlValueContaining("uccDestBudgetNum_Content_SearchEdit_ebBudgetNumber");
            if (oTemp != null)
            {
                sDestBudgetNum = oTemp.ToString();
				// if nothing is entered into dest code textbox, or there was no record don't set it
				if (tempDest != null && sDestBudgetNum != "")
				{
					tempDest.Code = sDestBudgetNum;
					res += tempDest.Load();
					if (res.IsSuccess && tempDest.IsLoaded)
						laborCost.DestinationBudgetKey = tempDest;
				}
            }
            else
            {
				laborCost.DestinationBudgetKey = null;
            }
            
            // Add Labor Usage -------------
            if (bContinueProcessing)
            {
				// The outer transaction is opened on the work order under the name AddCosts. Each
				// AddLaborUsageRecord call opens and commits its own AddLaborCosts transaction
				// within this span.
				res += wo.BeginTransaction("AddCosts");
				if (res.IsSuccess)
				{
					// ResourceUsageUtils receives both the stored charge bounds and the
					// time-joined bounds. It calls back AddLaborUsageRecord through the
					// AddUsageRecord delegate for each row to write. A failure leaves res failed,
					// which rolls back AddCosts below.
					res += ResourceUsageUtils.ResourceUsageDateAndTimeCosting(
						laborCost.ChargeDateTime, laborCost.ChargeDateTimeEnd,
						dtFrom,
						dtTo,
						new ResourceUsageParams(),
						new ResourceUsageUtils.AddUsageRecord(this.AddLaborUsageRecord),
						base.CurrentUser);
				}

                if (res.IsSuccess)
                {
                    res += wo.CommitTransaction("AddCosts");
                    // The order's labor cost list is reloaded after commit so it includes the new
                    // rows.
                    res += wo.LaborCosts.Load ();
                }
                else
                {
                    res += wo.RollBackTransaction("AddCosts");
                }

                if (res.IsSuccess)
                {
					// The close callback depends on how the form was opened. Opened for a work
					// order, the caller gets the order number with WorkOrder and Labor; otherwise
					// it gets the employee ID with Labor.
					if (m_TypeNumber > 1)
					{
						res += CloseView(m_TypeNumber, "WorkOrder", "Labor");
					}
					else
					{
						res += CloseView(laborCost.Employee.EmployeeID, "Labor");
					}
				}
            }
            return res;
        }

        /// <summary>
        /// Callback from ResourceUsageUtils that writes one labor cost row. A fresh LaborCost
        /// copies employee, job class, pay type, work order, rate, comments and budgets from the
        /// form-bound labor cost and takes its start and end from the callback. It is added in its
        /// own AddLaborCosts transaction and rolled back if the add fails.
        /// </summary>
        private Result AddLaborUsageRecord(DateTime chargeStart, DateTime chargeEnd, double days, double percentageHours, ResourceUsageParams laborParams)
        {
            Result res = Result.Success;
            ILaborCost laborCost = (ILaborCost)this.CompList.GetByID(rm_LaborCost);

            ILaborCost tempLaborCost = (ILaborCost)NewComponent("Welririx.WorkManagement.LaborCost");
            res = tempLaborCost.BeginTransaction("AddLaborCosts");
            
            // With days of 0 or less, the form's hours are used as they are. Otherwise
            // CalculateHoursWorked derives this row's share from days and percentageHours into
            // dHrsWorked.
            double dHrsWorked = laborCost.HoursWorked;
            if (days > 0)
            {
                res += tempLaborCost.CalculateHoursWorked(laborCost.HoursWorked, days, percentageHours, ref dHrsWorked);
            }

            tempLaborCost.HoursWorked = dHrsWorked;

            tempLaborCost.Comments = laborCost.Comments;
            tempLaborCost.Employee.EmployeeID = laborCost.Employee.EmployeeID;
            tempLaborCost.JobClassification.Code = laborCost.JobClassification.Code;
            tempLaborCost.ChargeDateTime = chargeStart;
            tempLaborCost.ChargeDateTimeEnd = chargeEnd;
            tempLaborCost.PayType.Code = laborCost.PayType.Code;
            tempLaborCost.WorkOrder.WorkOrderNumber = laborCost.WorkOrder.WorkOrderNumber;
            tempLaborCost.Rate = laborCost.Rate;
			tempLaborCost.SourceBudgetKey = laborCost.SourceBudgetKey;
			tempLaborCost.DestinationBudgetKey = laborCost.DestinationBudgetKey;

            // AddCost runs only if the transaction opened and the hours calculation succeeded. Any
            // failure up to here is rolled back below.
            if (res.IsSuccess)
                res = tempLaborCost.AddCost();
            
            if (res.IsSuccess)
            {
                res = tempLaborCost.CommitTransaction("AddLaborCosts");
            }
            else
            {
                res += tempLaborCost.RollBackTransaction("AddLaborCosts");
            }

            return res;
        }

		//--------------	EQUIPMENT USAGE

        private Result AddNewEquipUsage()
        {
            // Adds new equipment or vehicle usage. The form-bound cost for m_CostType is paired
            // with a freshly loaded asset of the matching kind, found by the ID on the cost, and
            // the asset's AssetKey is written back onto the cost. After the budgets are resolved,
            // ResourceUsageUtils splits the charge span into rows written by
            // AddEquipmentUsageRecord inside an AddWOCost transaction. A typed total usage is then
            // saved on the asset, and the view closes.
            Result res = Result.Success;
            IComponent tempComp = null;
            IEquipmentAsset tempEquip = null;

            //1. Create the temporary components
            switch (m_CostType)
            {
                case "Fleet Equipment":
                    IFleetEquipmentCost fe = (IFleetEquipmentCost)this.CompList.GetByID(rm_FleetEquipmentCost);
                    if (fe == null)
                        break;
                    tempComp = fe;

                    //Create a FleetEquipment to get the EquipLabel
                    tempEquip = (IEquipmentAsset)NewComponent("Welririx.AssetManagement.Fleet.FleetEquipment");
                    tempEquip.ID = fe.EquipmentUnit.ID;

                    // LoadByID turns the ID entered on the cost into a loaded asset. A failed or
                    // empty result is carried in res and later leads to the InvalidEquipmentId
                    // message.
                    res += tempEquip.LoadByID();
                    break;

                case "Plant Equipment":
                    IPlantEquipmentCost pe = (IPlantEquipmentCost)this.CompList.GetByID(rm_PlantEquipmentCost);
                    if (pe == null)
                        break;
                    tempComp = pe;

                    //Create a PlantEquipment to get the EquipLabel
                    tempEquip = (IEquipmentAsset)NewComponent("Welririx.AssetManagement.Plant.PlantEquipment");
                    tempEquip.ID = pe.EquipmentUnit.ID;
                    res += tempEquip.LoadByID();
                    break;

                case "Vehicle":
                    IVehicleCost v = (IVehicleCost)this.CompList.GetByID(rm_VehicleCost);
                    if (v == null)
                        break;
                    tempComp = v;

                    tempEquip = (IEquipmentAsset)NewComponent("Welririx.AssetManagement.Fleet.Vehicle");
                    tempEquip.ID = v.Vehicle.ID;
                    res += tempEquip.LoadByID();
                    break;
            }

			IBudgetNumber tempSource = (IBudgetNumber)NewComponent("Welririx.Resources.BudgetNumber");
			IBudgetNumber tempDest = (IBudgetNumber)NewComponent("Welririx.Resources.BudgetNumber");

            // Update the Budgets
            object oTemp;
            string sSourceBudgetNum = "";
			string sDestBudgetNum = "";
            // Unlike AddNewLaborUsage, a blank budget code here clears the key on the cost, and a
            // non-blank code is attached only when it loads. When no control value is found, the
            // key is left as it is.
            oTemp = GetControlValueContaining("uccSourceBudgetNum_Content_SearchEdit_ebBudgetNumber");
            if (oTemp != null)
            {
                sSourceBudgetNum = oTemp.ToString();
				if (tempSource != null && sSourceBudgetNum != "")
				{
					tempSource.Code = sSourceBudgetNum;
					res += tempSource.Load();
					if (res.IsSuccess && tempSource.IsLoaded)
						res += tempComp.SetProperty("SourceBudgetKey", tempSource);
				}
				else
				{
					res += tempComp.SetProperty("SourceBudgetKey", null);
				}
            }

            oTemp = GetControlValueContaining("uccDestBudgetNum_Content_SearchEdit_ebBudgetNumber");
            if (oTemp != null)
            {
                sDestBudgetNum = oTemp.ToString();
				if (tempDest != null && sDestBudgetNum != "")
				{
					tempDest.Code = sDestBudgetNum;
					res += tempDest.Load();
					if (res.IsSuccess && tempDest.IsLoaded)
						res += tempComp.SetProperty("DestinationBudgetKey", tempDest);
				}
				else
				{
					res += tempComp.SetProperty("DestinationBudgetKey", null);
				}
            }

            // This branch is reached only when the asset and budget loads succeeded with data.
            // Vehicle costs hold the asset under Vehicle; the other two types hold it under
            // EquipmentUnit.
            if (res.IsSuccess && !res.IsNoDataFound)
            {
				if (m_CostType != "Vehicle")
				{
					res += tempComp.SetProperty("EquipmentUnit.AssetKey", tempEquip.AssetKey);
				}
				else
					res += tempComp.SetProperty("Vehicle.AssetKey", tempEquip.AssetKey); 
                
                //Starting Time
                DateTime dChargedDateTime = (DateTime)tempComp.GetProperty("ChargeDateTime");
                DateTime dChargedEndDateTime = (DateTime)tempComp.GetProperty("ChargeDateTimeEnd");
                string sFromTime = "";
                string sToTime = "";
                object oTmpVal;
                oTmpVal = GetControlValueContaining("ebChargeFromTime");
                if (oTmpVal != null)
                    sFromTime = oTmpVal.ToString();

                //Ending Time
                oTmpVal = GetControlValueContaining("ebChargeToTime");
                if (oTmpVal != null)
                    sToTime = oTmpVal.ToString();

                decimal dQuantity = decimal.Parse(tempComp.GetProperty("QuantityUsed").ToString());
                decimal dRate = (decimal)tempComp.GetProperty("Rate");

				// An unset end is rebuilt from the start's date and the typed to-time, so a span
				// with no end date stays within the start day.
				if (dChargedEndDateTime ==  NullDefault.DateTimeDefault)
				{
					dChargedEndDateTime = DateTime.Parse(dChargedDateTime.ToShortDateString() + " " + sToTime);
				}
                DateTime dtvalueFrom = DateTime.Parse(dChargedDateTime.ToShortDateString() + " " + sFromTime);
				DateTime dtvalueTo = DateTime.Parse(dChargedEndDateTime.ToShortDateString() + " " + sToTime);

                // The AddWOCost transaction is opened on the form-bound cost, which is not itself
                // added. The rows come only from the AddEquipmentUsageRecord calls made by
                // ResourceUsageUtils.
                res += tempComp.BeginTransaction("AddWOCost");
                if (res.IsSuccess)
                {
					res += ResourceUsageUtils.ResourceUsageDateAndTimeCosting(
						dChargedDateTime, dChargedEndDateTime,
						dtvalueFrom,
						dtvalueTo,
						new ResourceUsageParams(),
						new ResourceUsageUtils.AddUsageRecord(this.AddEquipmentUsageRecord),
                        base.CurrentUser);
                }

                if (res.IsSuccess)
                {
                    res += tempComp.CommitTransaction("AddWOCost");

					//saving TotalUsage 
					string sTotalUsage =  GetControlValueContaining("ebTotalUsage").ToString();
					// The total usage box is saved on the asset only when it holds text that
					// converts to a value above 0. That save runs in its own EquipmentTotalUsage
					// transaction after AddWOCost has committed, so its rollback leaves the usage
					// rows in place.
					if (sTotalUsage.Length > 0 && tempEquip != null)
					{
						double dValue = Converter.CastToDouble(sTotalUsage);

						tempEquip.TotalUsage = dValue;
						if(tempEquip.TotalUsage > 0)
						{

							res += tempEquip.BeginTransaction("EquipmentTotalUsage");
							if(res.IsSuccess)
							{
								res += tempEquip.Update();
								if(res.IsSuccess)
								{
									res += tempEquip.CommitTransaction("EquipmentTotalUsage");
								}
								else
								{
									res += tempEquip.RollBackTransaction("EquipmentTotalUsage");
								}
							}
						}
					}
                }
                else
                {
                    res += tempComp.RollBackTransaction("AddWOCost");
                }
                if (res.IsSuccess)
                {
					// The callback carries the cost type with the asset key, or WorkOrder with the
					// order number when the form was opened for a work order. The cost type is
					// passed as the third argument in both cases.
					string sCallBackType =m_CostType;
					string sCallBackKey = "";
					if (m_CostType == "Vehicle")
					{
						sCallBackKey = tempComp.GetProperty("Vehicle.AssetKey").ToString();
					}
					else
					{
						sCallBackKey = tempComp.GetProperty("EquipmentUnit.AssetKey").ToString();
					}
					if (m_TypeNumber > 1)
					{
						sCallBackType = "WorkOrder";
						sCallBackKey = m_TypeNumber.ToString();
					}

					res += CloseView(sCallBackKey, sCallBackType, m_CostType);

				}
            }
            else
            {
                // Shown when the asset or budget loads above failed or the asset load found no
                // data. Nothing is written in that case.
                string msg = "InvalidEquipmentId";
                LoadLocalString(ref msg, msg);
                OpenMessageBox(msg);
            }

            return res;
        }

        /// <summary>
        /// Callback from ResourceUsageUtils that writes one equipment or vehicle cost row. A new
        /// cost component of the same kind as the form-bound one copies its operator, comments,
        /// work order, rate, budgets and asset fields, and takes its start and end from the
        /// callback. It is added in its own AddEquipCost transaction.
        /// </summary>
        private Result AddEquipmentUsageRecord(DateTime chargeStart, DateTime chargeEnd, double days, double percentageHours, ResourceUsageParams eqParams)
        {
            Result res = Result.Success;
            IComponent tempAddEqUsageComp = null;
            IComponent oldEqUsageComp = null;
            IEquipmentAsset tempEquip = null;

            switch (m_CostType)
            {
                case "Fleet Equipment":
                    IFleetEquipmentCost fe = (IFleetEquipmentCost)this.CompList.GetByID(rm_FleetEquipmentCost);
                    if (fe == null)
                        break;
                    oldEqUsageComp = fe;

                    //Create a FleetEquipment to get the EquipLabel
                    tempEquip = (IEquipmentAsset)NewComponent("Welririx.AssetManagement.Fleet.FleetEquipment");
                    tempEquip.ID = fe.EquipmentUnit.ID;

                    res += tempEquip.LoadByID();

                    IFleetEquipmentCost tempFE = (IFleetEquipmentCost)NewComponent("Welririx.WorkManagement.FleetEquipmentCost");
                    if (tempFE == null)
                        break;
                    tempAddEqUsageComp = tempFE;

                    break;
                case "Plant Equipment":
                    IPlantEquipmentCost pe = (IPlantEquipmentCost)this.CompList.GetByID(rm_PlantEquipmentCost);
                    if (pe == null)
                        break;
                    oldEqUsageComp = pe;

                    //Create a PlantEquipment to get the EquipLabel
                    tempEquip = (IEquipmentAsset)NewComponent("Welririx.AssetManagement.Plant.PlantEquipment");
                    tempEquip.ID = pe.EquipmentUnit.ID;
                    res += tempEquip.LoadByID();

                    IPlantEquipmentCost tempPE = (IPlantEquipmentCost)NewComponent("Welririx.WorkManagement.PlantEquipmentCost");
                    if (tempPE == null)
                        break;
                    tempAddEqUsageComp = tempPE;

                    break;
                case "Vehicle":
                    IVehicleCost v = (IVehicleCost)this.CompList.GetByID(rm_VehicleCost);
                    if (v == null)
                        break;
                    oldEqUsageComp = v;

                    tempEquip = (IEquipmentAsset)NewComponent("Welririx.AssetManagement.Fleet.Vehicle");
                    tempEquip.ID = v.Vehicle.ID;
                    res += tempEquip.LoadByID();

                    IVehicleCost tempV = (IVehicleCost)NewComponent("Welririx.WorkManagement.VehicleCost");
                    if (tempV == null)
                        break;
                    // Vehicle rows take the vehicle type and asset key here. The shared copy below
                    // handles only the EquipmentUnit and EquipmentType paths, which the other two
                    // types use.
                    tempV.VehicleType.Code = oldEqUsageComp.GetProperty("VehicleType.Code").ToString();
                    tempV.Vehicle.AssetKey = Converter.CastToInt(oldEqUsageComp.GetProperty("Vehicle.AssetKey"));
                    tempAddEqUsageComp = tempV;

                    break;
            }
            
            // With days of 0 or less, the whole quantity goes on this row. Otherwise
            // CalculateUsagePercentage replaces it with this row's share, based on days and
            // percentageHours.
            double quantityUsed = double.Parse(oldEqUsageComp.GetProperty("QuantityUsed").ToString());
            if (days > 0)
            {
                res += ResourceUsageUtils.CalculateUsagePercentage(quantityUsed, days, percentageHours, ref quantityUsed);
            }
            
            if (m_CostType != "Vehicle")
            {
                res += tempAddEqUsageComp.SetProperty("EquipmentUnit.AssetKey", oldEqUsageComp.GetProperty("EquipmentUnit.AssetKey"));
                res += tempAddEqUsageComp.SetProperty("EquipmentType.Code", oldEqUsageComp.GetProperty("EquipmentType.Code"));
            }
            res += tempAddEqUsageComp.SetProperty("Operator.EmployeeID", oldEqUsageComp.GetProperty("Operator.EmployeeID"));
            res += tempAddEqUsageComp.SetProperty("QuantityUsed", quantityUsed);
            res += tempAddEqUsageComp.SetProperty("Comments", oldEqUsageComp.GetProperty("Comments"));
            // The task comes from the activity path of the source cost's work order, not from a
            // task field on the cost itself.
            res += tempAddEqUsageComp.SetProperty("Task.TaskDefinitionKey", oldEqUsageComp.GetProperty("WorkOrder.Activity.TaskDefnActKey.TaskDefinitionKey"));
            res += tempAddEqUsageComp.SetProperty("ChargeDateTime", chargeStart);
            res += tempAddEqUsageComp.SetProperty("ChargeDateTimeEnd", chargeEnd);
            res += tempAddEqUsageComp.SetProperty("WorkOrder.WorkOrderNumber", oldEqUsageComp.GetProperty("WorkOrder.WorkOrderNumber"));
            res += tempAddEqUsageComp.SetProperty("Rate", oldEqUsageComp.GetProperty("Rate"));
			// Budgets are copied by their key values rather than as budget objects.
			res += tempAddEqUsageComp.SetProperty("DestinationBudgetKey.BudgetNumberKey", oldEqUsageComp.GetProperty("DestinationBudgetKey.BudgetNumberKey"));
			res += tempAddEqUsageComp.SetProperty("SourceBudgetKey.BudgetNumberKey", oldEqUsageComp.GetProperty("SourceBudgetKey.BudgetNumberKey"));

            // res is replaced at each step, so Begin runs only if every property copy succeeded. A
            // failed Begin or Add leads to the rollback below.
            if (res.IsSuccess)
                res = tempAddEqUsageComp.BeginTransaction("AddEquipCost");

            if (res.IsSuccess)
                res = tempAddEqUsageComp.Add();
            
            if (res.IsSuccess)
            {
                res += tempAddEqUsageComp.CommitTransaction("AddEquipCost");
            }
            else
            {
                res += tempAddEqUsageComp.RollBackTransaction("AddEquipCost");
            }

            return res;
        }
        
		//************* Rule Operations ----------------------
		public Result WorkOrderPopup()
		{
			Result res = Result.Success;
            // The typed work order is converted to an int and handed to the lookup applet.
            // BackFromWorkOrderPopup writes the chosen key back into the same box.
            int workOrder = Converter.CastToInt(GetControlValueContaining("ebWorkOrder"));
            res = CallChildApplet("Welririx.WorkManagement.WorkOrderLookupApplet", new Welririx.UI.Web.Events.EventDelegate(this.BackFromWorkOrderPopup), false, false, workOrder, false);
			return res;
		}

		/// <summary>
		/// Opens the system search for fleet equipment, keyed on its ID. PEQPopup and VEHPopup do
		/// the same for plant equipment and vehicles.
		/// </summary>
		public Result FEQPopup()
		{
			Result res = Result.Success;
			res += base.SystemPopupSearch("Welririx.AssetManagement.Fleet.FleetEquipment", "FleetEquipment.ID");
			return res;
		}

		public Result PEQPopup()
		{
			return base.SystemPopupSearch("Welririx.AssetManagement.Plant.PlantEquipment", "PlantEquipment.ID");
		}

        public Result VEHPopup()
        {
            return base.SystemPopupSearch("Welririx.AssetManagement.Fleet.Vehicle", "Vehicle.ID");
        }

		public Result OpenPartPopup()
		{
			Result res = Result.Success;
			// The part popup's choice comes back through ReturnFromOpenPartPopup.
			res += base.CallChildApplet("Welririx.Inventory.Setup.PartPopupApplet", new EventDelegate(ReturnFromOpenPartPopup));
			return res;
		}

		/// <summary>
		/// Receives the part chosen in the part popup. Only a string first argument is taken, as
		/// the part number; anything else leaves the box unchanged.
		/// </summary>
		public Result ReturnFromOpenPartPopup(params object[] parameters)
		{
			Result res = Result.Success;
			if (parameters != null && parameters.Length > 0 &&
				parameters[0] is string)
			{
				string SKUValue = parameters[0].ToString();
				res+= base.SetControlValue("ebPartNumber", SKUValue);
			}

			return res;
		}
		
		/// <summary>
		/// Loads the cost row for m_CostKey into the registered component matching m_CostType and
		/// returns it through oComp. oComp is set only when the load succeeds and finds data. An
		/// unrecognized type leaves it null and returns Success.
		/// </summary>
		private Result LoadComponentWithKey(out IComponent oComp)
		{
			Result res = Result.Success;
			oComp = null;
			if (m_CostType == "Fleet Equipment")
			{
				IFleetEquipmentCost tempFEC = (IFleetEquipmentCost)base.CompList.GetByID(rm_FleetEquipmentCost);
				tempFEC.CostKey = m_CostKey;
				res = tempFEC.LoadByKey();
				if (res.IsSuccess && !res.IsNoDataFound) 
				oComp = tempFEC;
			}
			else if (m_CostType == "Plant Equipment")
			{
				IPlantEquipmentCost tempPEC = (IPlantEquipmentCost)base.CompList.GetByID(rm_PlantEquipmentCost);
				tempPEC.CostKey = m_CostKey;
				res = tempPEC.LoadByKey();
				if (res.IsSuccess && !res.IsNoDataFound) 
				oComp = tempPEC;
			}
			else if (m_CostType == "Vehicle")
			{
				IVehicleCost tempVC = (IVehicleCost)base.CompList.GetByID(rm_VehicleCost);
				tempVC.CostKey = m_CostKey;
				res = tempVC.LoadByKey();
				if (res.IsSuccess && !res.IsNoDataFound) 
				oComp = tempVC;
			}
			else if (m_CostType == "Labor")
			{
				ILaborCost tempLC = (ILaborCost)base.CompList.GetByID(rm_LaborCost);
				tempLC.CostKey= m_CostKey;
				res = tempLC.LoadByKey();
				if (res.IsSuccess && !res.IsNoDataFound) 
				oComp = tempLC;
			}
			else if (m_CostType == "Material")
			{
				IMaterialCost tempMC = (IMaterialCost)base.CompList.GetByID(rm_MaterialCost);
				tempMC.CostKey = m_CostKey;
				res = tempMC.LoadByKey();
				if (res.IsSuccess && !res.IsNoDataFound) 
				oComp = tempMC;
			}
			return res;
		}

		/// <summary>
		/// Saves edits to an existing equipment or vehicle cost in place. The asset is reloaded by
		/// the ID on the cost to confirm it exists, the stored dates are joined with the typed
		/// times, and the budgets are resolved. The form-bound cost is then updated in one
		/// UpdateEquipCosts transaction, followed by the total usage save and close callback used
		/// by AddNewEquipUsage.
		/// </summary>
		private Result UpdateEquipUsage()
		{
			Result res = Result.Success;
			IComponent eqUsageComp = null;
			string csTransName = "UpdateEquipCosts";
			IEquipmentAsset tempEquip = null;

			switch (m_CostType)
			{
				case "Fleet Equipment":
					IFleetEquipmentCost fe = (IFleetEquipmentCost)this.CompList.GetByID(rm_FleetEquipmentCost);
					tempEquip = (IEquipmentAsset)NewComponent("Welririx.AssetManagement.Fleet.FleetEquipment");
					tempEquip.ID = fe.EquipmentUnit.ID;

					res += tempEquip.LoadByID();
					eqUsageComp = fe;

					break;
				case "Plant Equipment":
					IPlantEquipmentCost pe = (IPlantEquipmentCost)this.CompList.GetByID(rm_PlantEquipmentCost);
					tempEquip = (IEquipmentAsset)NewComponent("Welririx.AssetManagement.Plant.PlantEquipment");
					tempEquip.ID = pe.EquipmentUnit.ID;

					res += tempEquip.LoadByID();
					eqUsageComp = pe;

					break;
				case "Vehicle":
					IVehicleCost v = (IVehicleCost)this.CompList.GetByID(rm_VehicleCost);
					tempEquip = (IEquipmentAsset)NewComponent("Welririx.AssetManagement.Fleet.Vehicle");
					tempEquip.ID = v.Vehicle.ID;
					res += tempEquip.LoadByID();

					eqUsageComp = v;
					break;
			}

			if (res.IsSuccess && !res.IsNoDataFound) 
			{
				//Time
				object oTmpVal;
				DateTime dBegDateTime = (DateTime)eqUsageComp.GetProperty("ChargeDateTime");
				DateTime dEndDateTime = (DateTime)eqUsageComp.GetProperty("ChargeDateTimeEnd");

				string sFromTime = "";
				string sToTime = "";
				oTmpVal = GetControlValueContaining("ebChargeFromTime");
				if (oTmpVal != null)
					sFromTime = oTmpVal.ToString();

				oTmpVal = GetControlValueContaining("ebChargeToTime");
				if (oTmpVal != null)
					sToTime = oTmpVal.ToString();				

				// An unset end takes the start's date. Example: a start day with "8:0" and an
				// unset end with "11:30" store 08:00 and 11:30 on the start day.
				if (dEndDateTime ==  NullDefault.DateTimeDefault)
				{
					dEndDateTime = DateTime.Parse(dBegDateTime.ToShortDateString() + " " + sToTime);
				}

				// Unlike the add path, the joined times are written onto the cost itself, so the
				// update stores the typed times on the stored dates.
				res += eqUsageComp.SetProperty("ChargeDateTime", DateTime.Parse(dBegDateTime.ToShortDateString() + " " + sFromTime));
				res += eqUsageComp.SetProperty("ChargeDateTimeEnd", DateTime.Parse(dEndDateTime.ToShortDateString() + " " + sToTime));

				IBudgetNumber tempSource = (IBudgetNumber) NewComponent("Welririx.Resources.BudgetNumber");
				IBudgetNumber tempDest = (IBudgetNumber) NewComponent("Welririx.Resources.BudgetNumber");

				// Update the Budgets
				object oTemp;
				string sSourceBudgetNum = "";
				string sDestBudgetNum = "";
				oTemp = GetControlValueContaining("uccSourceBudgetNum_Content_SearchEdit_ebBudgetNumber");
				if (oTemp != null)
				{
					sSourceBudgetNum = oTemp.ToString();
					if (tempSource != null && sSourceBudgetNum != "")
					{
						tempSource.Code = sSourceBudgetNum;
						res += tempSource.Load();
						if (res.IsSuccess && tempSource.IsLoaded)
							res += eqUsageComp.SetProperty("SourceBudgetKey", tempSource);
					}
					else
					{
						res += eqUsageComp.SetProperty("SourceBudgetKey", null);
					}
				}

				oTemp = GetControlValueContaining("uccDestBudgetNum_Content_SearchEdit_ebBudgetNumber");
				if (oTemp != null)
				{
					sDestBudgetNum = oTemp.ToString();
					if (tempDest != null && sDestBudgetNum != "")
					{
						tempDest.Code = sDestBudgetNum;
						res += tempDest.Load();
						if (res.IsSuccess && tempDest.IsLoaded)
							res += eqUsageComp.SetProperty("DestinationBudgetKey", tempDest);
					}
					else
					{
						res += eqUsageComp.SetProperty("DestinationBudgetKey", null);
					}
				}

				// res is replaced at each transaction step, so the earlier load results no longer
				// count after this point. A failed Begin or Update is rolled back.
				if (res.IsSuccess) 
				{
					res = eqUsageComp.BeginTransaction(csTransName);
					if(res.IsSuccess)
					{
						res = eqUsageComp.Update();
					}
					if(res.IsSuccess) 
					{
						res = eqUsageComp.CommitTransaction(csTransName);
					}
					else
					{
						res += eqUsageComp.RollBackTransaction(csTransName);
					}
				}

				// Total usage is saved only after the cost update commits, and only for non-empty
				// text that converts to more than 0.
				if (res.IsSuccess) 
				{
					//saving TotalUsage 
					string sTotalUsage =  GetControlValueContaining("ebTotalUsage").ToString();
					if (sTotalUsage.Length > 0 && tempEquip != null)
					{
						double dValue = Converter.CastToDouble(sTotalUsage);

						tempEquip.TotalUsage = dValue;
						if(tempEquip.TotalUsage > 0)
						{

							res += tempEquip.BeginTransaction("EquipmentTotalUsage");
							if(res.IsSuccess)
							{
								res += tempEquip.Update();
								if(res.IsSuccess)
								{
									res += tempEquip.CommitTransaction("EquipmentTotalUsage");
								}
								else
								{
									res += tempEquip.RollBackTransaction("EquipmentTotalUsage");
								}
							}
						}
					}
				}
				
				if (res.IsSuccess)
				{
					string sCallBackType =m_CostType;
					string sCallBackKey = "";
					if (m_CostType == "Vehicle")
					{
						sCallBackKey = eqUsageComp.GetProperty("Vehicle.AssetKey").ToString();
					}
					else
					{
						sCallBackKey = eqUsageComp.GetProperty("EquipmentUnit.AssetKey").ToString();
					}
					if (m_TypeNumber > 1)
					{
						sCallBackType = "WorkOrder";
						sCallBackKey = m_TypeNumber.ToString();
					}

					res += CloseView(sCallBackKey, sCallBackType, m_CostType);

				}
			}
			else
			{
				string sErrMsg = "InvalidEquipmentId";
				LoadLocalString(ref sErrMsg, sErrMsg);
				OpenMessageBox(sErrMsg);
			}
			return res;
		}

		/// <summary>
		/// Saves edits to an existing labor cost in place. It applies the same employee expiry
		/// check as AddNewLaborUsage, then writes the typed times, joined with the stored dates,
		/// onto the cost. Budgets are resolved, with blank codes clearing them, and the cost is
		/// updated in one UpdateCosts transaction before the view closes.
		/// </summary>
		private Result UpdateLaborUsage()
		{
			Result res = Result.Success;
			ILaborCost tempLCost = (ILaborCost)this.CompList.GetByID(rm_LaborCost);
			bool bContinueProcessing = true;

			// Check whether employee expired
			if (tempLCost.Employee.EmployeeID != "") 
			{
				IEmployee tempEmp = (IEmployee) this.NewComponent("Welririx.Resources.Employee");
				if (tempEmp != null) 
				{
					tempEmp.EmployeeID = tempLCost.Employee.EmployeeID;
					res = tempEmp.LoadByID();
					if (res.IsSuccess && !res.IsNoDataFound)
					{
						if (tempEmp.ExpireDate != NULL_DATETIME_DEFAULT &&
							tempEmp.ExpireDate < tempLCost.ChargeDateTimeEnd)
						{
							string msg = "ExpiredEmployee";
							LoadLocalString (ref msg, msg, tempLCost.Employee.EmployeeID);
							OpenMessageBox (msg, CmdShowMessageBox.MessageBoxType.YesNo);

							bContinueProcessing = false;
						}
					}
					else
					{
						string msg = "InvalidEmployee";
						LoadLocalString (ref msg, msg, tempLCost.Employee.EmployeeID);
						OpenMessageBox (msg, CmdShowMessageBox.MessageBoxType.YesNo);

						bContinueProcessing = false;
					}
				}
			}

			if (bContinueProcessing)
			{
			//Starting Time
			object oTmpVal;
			string sFromTime = "";
			string sToTime = "";
			oTmpVal = GetControlValueContaining("ebChargeFromTime");
			if (oTmpVal != null)
				sFromTime = oTmpVal.ToString();

			//Ending Time
			oTmpVal = GetControlValueContaining("ebChargeToTime");
			if (oTmpVal != null)
				sToTime = oTmpVal.ToString();

			//Check for EndTime
			if (tempLCost.ChargeDateTimeEnd ==  NullDefault.DateTimeDefault)
			{
				tempLCost.ChargeDateTimeEnd = tempLCost.ChargeDateTime;
			}

			// The start date is joined with the from-time and the end date with the to-time. An
			// end that was unset has already taken the start's date.
			tempLCost.ChargeDateTime = DateTime.Parse(tempLCost.ChargeDateTime.ToShortDateString() + " " + sFromTime);
			tempLCost.ChargeDateTimeEnd = DateTime.Parse(tempLCost.ChargeDateTimeEnd.ToShortDateString() + " " + sToTime);
			IBudgetNumber tempSource = (IBudgetNumber) NewComponent("Welririx.Resources.BudgetNumber");
			IBudgetNumber tempDest = (IBudgetNumber) NewComponent("Welririx.Resources.BudgetNumber");

			object oTemp;
			string sSourceBudgetNum = "";
			string sDestBudgetNum = "";
			oTemp = GetControlValueContaining("uccSourceBudgetNum_Content_SearchEdit_ebBudgetNumber");
			if (oTemp != null)
			{
				sSourceBudgetNum = oTemp.ToString();
				// if nothing is entered into source code textbox, clear it
				if (tempSource != null && sSourceBudgetNum != "")
				{
					tempSource.Code = sSourceBudgetNum;
					res += tempSource.Load();
					if (res.IsSuccess && tempSource.IsLoaded)
						tempLCost.SourceBudgetKey = tempSource;
				}
				else
				{
					tempLCost.SourceBudgetKey = null;
				}
			}
			oTemp = GetControlValueContaining("uccDestBudgetNum_Content_SearchEdit_ebBudgetNumber");
			if (oTemp != null)
			{
				sDestBudgetNum = oTemp.ToString();
				// if nothing is entered into dest code textbox, clear it
				if (tempDest != null && sDestBudgetNum != "")
				{
					tempDest.Code = sDestBudgetNum;
					res += tempDest.Load();
					if (res.IsSuccess && tempDest.IsLoaded)
						tempLCost.DestinationBudgetKey = tempDest;
				}
				else
				{
					tempLCost.DestinationBudgetKey = null;
				}
			}

			// The update runs only if the budget loads above succeeded.
			if (res.IsSuccess)
			{
				res = tempLCost.BeginTransaction("UpdateCosts");

				if (res.IsSuccess)
					res = tempLCost.Update();

				if (res.IsSuccess)
				{
					res = tempLCost.CommitTransaction("UpdateCosts");
				}
				else
				{
					res += tempLCost.RollBackTransaction("UpdateCosts");
				}
			}

			if (res.IsSuccess)
				{
					// The close callback matches AddNewLaborUsage: the work order number when
					// opened for an order, otherwise the employee ID.
					if (m_TypeNumber > 1)
					{
						res += CloseView(m_TypeNumber, "WorkOrder", "Labor");
					}
					else
					{
						res += CloseView(tempLCost.Employee.EmployeeID, "Labor");
					}
				}
			}
			return res;
		}

        #region Operations and Rule stubs

		/// <summary>
		/// Handles the return from the work order lookup. The first argument must be a GridState
		/// with a selected key, which is written into the work order box as text.
		/// </summary>
		public Result BackFromWorkOrderPopup(params object[] info)
		{
			Result res = Result.Success;

			if (info != null && info.Length > 0 && info[0] is GridState)
			{
				GridState gs = info[0] as GridState;
				if (gs.SelectedKey != null)
				{
					string sWO = gs.SelectedKey.ToString();
                    SetControlValueContaining("ebWorkOrder", sWO);
				}
			}
			return res;
		}
        #endregion

		/// <summary>
		/// Reads the budget chosen in the BudgetNumberControlApplet child. With no child or key,
		/// the outputs stay at key 1 and an empty code. An int key is loaded into a BudgetNumber
		/// first; any other non-null value is cast to IBudgetNumber, so it has to be one already.
		/// </summary>
		private Result GetBudgetInfo(string p_sBudgetType, out int p_iBudgetKey, out string p_sBudgetCode)
		{
			Result result = Result.Success;
			p_iBudgetKey = 1;
            p_sBudgetCode = "";
			object dpKey = GetChildDelegatePrimaryKey("Welririx.Resources.BudgetNumberControlApplet");
            if(dpKey != null)
            {
                if(dpKey is int)
                {
                    IBudgetNumber tempBN = (IBudgetNumber)base.NewComponent("Welririx.Resources.BudgetNumber");
                    tempBN.BudgetNumberKey = (int)dpKey;
                    tempBN.Load();
                    dpKey = tempBN;
                }
                IBudgetNumber budgetNum = (IBudgetNumber)dpKey;
                p_iBudgetKey = budgetNum.BudgetNumberKey;
                p_sBudgetCode = budgetNum.Code;
            }
			return result;
		}


		/// <summary>
		/// In the Primary Key checkbox was checked for this Delegate, 
		/// the value of the property will be returned, otherwise a null is returned
		/// </summary>
		/// <param name="strChildDelegateMoniker"></param>
		protected object GetChildDelegatePrimaryKey(String strChildDelegateMoniker)
		{
			// Any exception while finding the child or reading its property is shown in an error
			// box, and null is returned, as when no child or key exists.
			object selectedKey = null;
			try
			{
				VisualDelegate theChild = base.FindChild(strChildDelegateMoniker);
				if (theChild != null)
				{
					object dpKey = base.GetDelegateProperty(theChild, "PrimaryKey");
					if (dpKey != null)
					{
						selectedKey = dpKey;
					}
				}
			}
			catch(Exception ex)
			{
				OpenErrorBox(ex);
			}
			return selectedKey;
		}

        /// <summary>
        /// Result codes produced by CheckChargeFields and tested by the Rule methods to decide when
        /// to show a message box. DATESIncorrect means a stored end before the stored start;
        /// TIMEIncorrect means a malformed or reversed typed time.
        /// </summary>
        public enum AppletErrorCode
        {
            DATESIncorrect = 1,
            TIMEIncorrect = 2
        };
    }
}
