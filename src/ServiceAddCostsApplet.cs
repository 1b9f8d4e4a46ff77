/*
 * Records labor, fleet equipment, plant equipment, vehicle and material costs against a service
 * request in a popup view, either adding new cost rows or updating one existing row.
 * SetDefaultValues registers one cost component per kind in CompList under the rm_ IDs. The
 * InitView overloads stamp a request number, employee or asset onto the component picked by the
 * cost-type text, and choose the page to open. m_TypeNumber, m_CostType, m_Page and m_CostKey are
 * kept across postbacks by the view-state save and retrieve overrides. On submit a Rule method
 * validates the entry, then adds cost rows (labor and equipment through ResourceUsageUtils
 * callbacks) or updates in place inside named transactions, and finally CloseView returns to the
 * request, employee or asset.
 */
namespace Welririx.ResourcesManager
{
	using System;
	using Welririx.Core;
	using Welririx.Core.Business;
	using Welririx.Core.Data;
	using Welririx.CRM;
	using Welririx.Resources;
	using Welririx.AssetManagement;
	using Welririx.Inventory;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web.Events;

	/// <summary>
	/// Applet that adds labor, equipment, vehicle and material costs to a service request.
	/// </summary>
	public class ServiceAddCostsApplet : ChildVisualApplet
	{
		/// <summary>
		/// The Result codes that CheckChargeFields builds and the rule methods branch on.
		/// </summary>
		public enum AppletErrorCode 
		{
			/// <summary>
			/// Code 1 means the stored end date-time is earlier than the start. Code 2 covers two
			/// cases: time text without a colon, and an end time earlier than the start time on the
			/// same date.
			/// </summary>
			DATESIncorrect = 1,
			TIMEIncorrect = 2
		}

		/// <summary>
		/// CompList IDs under which SetDefaultValues registers the five cost components. Every
		/// GetByID in the class uses these same strings, so a registration and its lookups must
		/// keep the same ID.
		/// </summary>
		private string rm_LaborCost = "LaborInspectionCost";
		private string rm_FleetEquipmentCost = "FleetEquipmentInspectionCost";
		private string rm_PlantEquipmentCost = "PlantEquipmentInspectionCost";
		private string rm_MaterialCost = "MaterialInspectionCost";
		private string rm_VehicleCost = "VehicleInspectionCost";
		/// <summary>
		/// Service request number the cost belongs to. Values of 1 or less mean no request:
		/// InitialLoad then enables the request edit box, and the labor and equipment save paths
		/// close back to the employee or asset instead of the request.
		/// </summary>
		private int m_TypeNumber = 1;
		/// <summary>
		/// Cost-kind text matched by exact, case-sensitive comparison against "Labor", "Fleet
		/// Equipment", "Plant Equipment", "Vehicle" and "Material". It selects the component, the
		/// page and the save path.
		/// </summary>
		private string m_CostType = "";
		/// <summary>
		/// Page suffix chosen by InitView(string). It already starts with a slash, and PageUrl
		/// appends it after "/Service".
		/// </summary>
		private string m_Page = "";
		/// <summary>
		/// Key of an existing cost row. Above 1 means edit mode: the rules call Update instead of
		/// Add, and InitialLoad loads that row to prefill the time boxes. The default of 1 means a
		/// new cost.
		/// </summary>
		private int m_CostKey = 1;

		protected override string PageUrl
		{
			get
			{
				// For the labor page this yields PagePath + "/Service/ServiceCostNewLabor.aspx".
				// While m_Page is still empty, the URL ends at "/Service".
				string strPath = base.PagePath;
				strPath = strPath + "/Service" + m_Page;
				return strPath;
			}
		}
		/// <summary>
		/// An employee ExpireDate equal to this value is read as "no expiry date", so the expiry
		/// checks skip that employee.
		/// </summary>
		static public readonly DateTime NULL_DATETIME_DEFAULT = DateTime.MinValue;
		public override Result InitView()
		{
			Result res = Result.Success;
			// The parameterless entry opens the current PageUrl in a 640 by 436 window without
			// touching any component or field.
			res = OpenWindow( PageUrl , 640 , 436 );
			return res;
		}

		public Result InitView(object key , string sId)
		{
			Result res = Result.Success;
			res = OpenWindow( PageUrl , 480 , 436 );
			return res;
		}

		#region InitView Overloads for usage based creation OOTB
		public Result InitView(string sCostType 
			, string sEmpId 
			, string sType)
		{
			Result res = Result.Success;
            // Puts the given employee ID on the labor component before delegating, so the labor
            // component already carries that employee when the view opens. If the labor component
            // is not registered, the ID step is skipped and the view still opens.
            ILaborInspectionCost comp = (ILaborInspectionCost)CompList.GetByID(rm_LaborCost);
			if (comp != null)
				comp.Employee.EmployeeID = sEmpId;

			res += InitView(sCostType);
			return res;
		}

		public Result InitView(string sCostType
			, int iEquipKey)
		{
			Result res = Result.Success;
			// Only the three asset kinds load anything here. They set the asset key and load the
			// asset by key. For "Labor", "Material" or any other text the key is ignored.
			// LoadByKey results are added into res, but the view opens in every case.
			switch(sCostType)
			{
				case "Fleet Equipment":
                    {
                        IFleetEquipmentInspectionCost comp = (IFleetEquipmentInspectionCost)CompList.GetByID(rm_FleetEquipmentCost);
                        comp.EquipmentUnit.AssetKey = iEquipKey;
                        res += comp.EquipmentUnit.LoadByKey();
                    }
					break;
				case "Plant Equipment":
                    {
                        IPlantEquipmentInspectionCost comp = (IPlantEquipmentInspectionCost)CompList.GetByID(rm_PlantEquipmentCost);
                        comp.EquipmentUnit.AssetKey = iEquipKey;
                        res += comp.EquipmentUnit.LoadByKey();
                    }
					break;
				case "Vehicle":
				{
					IVehicleInspectionCost comp = (IVehicleInspectionCost)CompList.GetByID(rm_VehicleCost);
					comp.Vehicle.AssetKey = iEquipKey;
					res += comp.Vehicle.LoadByKey();
				}
					break;
			}
			res += InitView(sCostType);
			return res;
		}

		public Result InitView(string sCostType)
		{
			Result res = Result.Success;
			// Each string-based overload ends here. m_TypeNumber must already hold the request
			// number, because it is copied onto the chosen component. For example,
			// InitView("Vehicle", "1005") sets 1005 first, and then the vehicle component gets
			// request number 1005.
			m_CostType = sCostType;

			// Text that matches no case leaves m_Page at its previous value (empty on a fresh
			// applet) and touches no component, yet the window still opens.
			switch (m_CostType)
			{
				case "Labor" :
					m_Page = "/ServiceCostNewLabor.aspx";

                    {
                        ILaborInspectionCost comp = (ILaborInspectionCost)CompList.GetByID(rm_LaborCost);
                        comp.ServiceRequest.ServiceRequestNumber = m_TypeNumber;
                    }
					break;
				case "Fleet Equipment":
					m_Page = "/ServiceCostNewFleetEquipment.aspx";

                    {
                        IFleetEquipmentInspectionCost comp = (IFleetEquipmentInspectionCost)CompList.GetByID(rm_FleetEquipmentCost);
                        comp.ServiceRequest.ServiceRequestNumber = m_TypeNumber;
                    }

					break;
				case "Plant Equipment":
					m_Page = "/ServiceCostNewPlantEquipment.aspx";

                    {
                        IPlantEquipmentInspectionCost comp = (IPlantEquipmentInspectionCost)CompList.GetByID(rm_PlantEquipmentCost);
                        comp.ServiceRequest.ServiceRequestNumber = m_TypeNumber;
                    }
					break;
				case "Material" :
					m_Page = "/ServiceCostNewMaterial.aspx";

                    {
                        IMaterialInspectionCost comp = (IMaterialInspectionCost)CompList.GetByID(rm_MaterialCost);
                        comp.ServiceRequest.ServiceRequestNumber = m_TypeNumber;
                    }

					break;
				case "Vehicle" :
					m_Page = "/ServiceCostNewVehicle.aspx";
					{
						IVehicleInspectionCost comp = (IVehicleInspectionCost)CompList.GetByID(rm_VehicleCost);						
						comp.ServiceRequest.ServiceRequestNumber = m_TypeNumber;
					}
					break;
			}

			// The window opens at 520 by 456. The result replaces res, so OpenWindow's outcome is
			// what the caller sees.
			res = OpenWindow( PageUrl , 520 , 456 );
			return res;
		}

		public Result InitView(string sCostType , string sTypeNumber)
		{
			Result res = Result.Success;
			// Convert.ToInt32 returns 0 for a null string and throws FormatException for
			// non-numeric text. A result of 0 or 1 is handled as "no request" everywhere
			// m_TypeNumber is tested.
			m_TypeNumber = Convert.ToInt32(sTypeNumber);

			res = InitView(sCostType);
			
			return res;
		}

		public Result InitView(string sCostType
			, string sTypeNumber
			, int intCostKey)
		{
			Result res = Result.Success;
			// The cost key is set before delegating so that SaveStateSettings persists it. The
			// later InitialLoad and rule calls then take the edit path when the key is above 1.
			m_CostKey = intCostKey;
			res = InitView(sCostType , sTypeNumber);
			return res;
		}
		#endregion

		#region IApplet Member

		/* 
		 * Type : Preconfigured
		 * This method has been modified in order to also set the default values to controls which refer 
		 * any component property.
		 * */
		protected override Result InitialLoad()
		{
			Result res = Result.Success;
			// Base loading runs first so the page controls exist before FindControl and
			// SetControlValue are used below.
			res = base.InitialLoad();
			// Without a request number the request box is enabled for entry. Because of the
			// else-if, the edit prefill runs only when the request number and the cost key are
			// both above 1.
			if (m_TypeNumber <= 1)
			{
				EditBox ebServiceRequest = (EditBox)FindControl("ebServiceRequest");
				if (ebServiceRequest != null)
				{
					ebServiceRequest.Enabled = true;
				}				
			}

			//SWPM00553920 - The charge dates were not populating for an edit when the date portion
			//										 was NULL.  Added an else to fix the problem.
            //SWPM00416405 - Added if so the code is only executed when m_CostKey greater than 1.
            else if (m_CostKey > 1)
            {
                string sChargeTimeStart = string.Empty;
                string sChargeTimeEnd = string.Empty;
                DateTime dtChgStart = NullDefault.DateTimeDefault;
                DateTime dtChgEnd = NullDefault.DateTimeDefault;

                IComponent oComp = null;
                // LoadComponentWithKey outputs null when no row is found for m_CostKey or the cost
                // type is unrecognized. In that case nothing is prefilled, and only the load
                // result is merged into res.
                res += this.LoadComponentWithKey(out oComp);
                if (oComp != null)
                {
                    // Material costs carry a single ChargeDateTime. The other kinds carry a start
                    // and end pair, and only their time of day is shown in the boxes.
                    if (m_CostType == "Material")
                    {
                        dtChgStart = (DateTime)oComp.GetProperty("ChargeDateTime");
                    }
                    else
                    {
                        dtChgStart = (DateTime)oComp.GetProperty("ChargeDateTimeStart");
                        dtChgEnd = (DateTime)oComp.GetProperty("ChargeDateTimeEnd");
                        // Hours and minutes are not zero-padded. For example, 9:05 becomes "9:5"
                        // and 14:30 becomes "14:30". CheckChargeFields splits on the colon and
                        // converts each part to a number, so the unpadded text reads back to the
                        // same time.
                        sChargeTimeStart = dtChgStart.Hour.ToString() + ":" + dtChgStart.Minute.ToString();
                        sChargeTimeEnd = dtChgEnd.Hour.ToString() + ":" + dtChgEnd.Minute.ToString();
                    }

                    if (m_CostType == "Material")
                    {
                        // Each FindControl check lets a page without that box skip the write.
                        // Material gets its date written to editboxChargeFrom, and the other kinds
                        // get their time text written to the two time boxes.
                        EditBox ebChargeFrom = (EditBox)FindControl("editboxChargeFrom");
                        if (ebChargeFrom != null)
                        {
                            SetControlValue("editboxChargeFrom", dtChgStart);
                        }
                    }
                    else
                    {
                        EditBox ebChargeFromTime = (EditBox)FindControl("ebChargeFromTime");
                        if (ebChargeFromTime != null)
                        {
                            SetControlValue("ebChargeFromTime", sChargeTimeStart);
                        }

                        EditBox ebChargeToTime = (EditBox)FindControl("ebChargeToTime");
                        if (ebChargeToTime != null)
                        {
                            SetControlValue("ebChargeToTime", sChargeTimeEnd);
                        }
                    }
                }
            }


			return res;
		}

		/// <summary>
		/// removes all the state keys and values from ViewState
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();  // always call this, some default values are not set here

			// These four keys must match the ones written by SaveStateSettings and read by
			// RetrieveStateSettings. Otherwise a value survives or goes missing across postbacks.
			ClearStateValue("_TypeNumber");
			ClearStateValue("_CostType");
			ClearStateValue("_CurrPage");
			ClearStateValue("COSTKEY");
		}

		/// <summary>
		/// retrieves all the state keys and values from ViewState
		/// </summary>
		protected override Result RetrieveStateSettings()
		{
			// The casts unbox directly, so each key must hold the matching type. SaveStateSettings
			// writes all four straight from the int and string fields, which keeps the types
			// aligned.
			m_TypeNumber = (int)GetStateValue("_TypeNumber");
			m_CostType = (string)GetStateValue("_CostType");
			m_Page = (string)GetStateValue("_CurrPage");
			m_CostKey = (int)GetStateValue("COSTKEY");

			return base.RetrieveStateSettings();
		}

		/// <summary>
		/// saves all the state keys and values to ViewState
		/// </summary>
		protected override void SaveStateSettings(bool final)
		{
			// The applet fields are saved before base state, mirroring RetrieveStateSettings,
			// which reads them before delegating to the base.
			SaveStateValue("_TypeNumber" , m_TypeNumber);
			SaveStateValue("_CostType" , m_CostType);
			SaveStateValue("_CurrPage" , m_Page);
			SaveStateValue("COSTKEY" , m_CostKey);

			base.SaveStateSettings(final);
		}

		#endregion

		/// <summary>
		/// initialize key components
		/// </summary> 
		protected override Result SetDefaultValues()
		{
			// Components are created only when the base defaults succeeded. Each one is registered
			// under its rm_ ID and later cast to the interface for that kind, so a registration's
			// type must match the interface used at lookup.
			Result res = base.SetDefaultValues();
			if (res.IsSuccess)
			{
				//create 
				ILaborInspectionCost oLaborCost = (ILaborInspectionCost)NewComponent("Welririx.CRM.LaborInspectionCost");
				CompList.Add(oLaborCost , rm_LaborCost);

				IFleetEquipmentInspectionCost oFleetEquipCost = (IFleetEquipmentInspectionCost)NewComponent("Welririx.CRM.FleetEquipmentInspectionCost");
				CompList.Add(oFleetEquipCost , rm_FleetEquipmentCost);

				IPlantEquipmentInspectionCost oPlantEquipCost = (IPlantEquipmentInspectionCost)NewComponent("Welririx.CRM.PlantEquipmentInspectionCost");
				CompList.Add(oPlantEquipCost , rm_PlantEquipmentCost);
				 
				IVehicleInspectionCost oVehCost = (IVehicleInspectionCost)NewComponent("Welririx.CRM.VehicleInspectionCost");
				CompList.Add(oVehCost, rm_VehicleCost);
				
				IMaterialInspectionCost oMatCost = (IMaterialInspectionCost)NewComponent("Welririx.CRM.MaterialInspectionCost");
				CompList.Add(oMatCost , rm_MaterialCost);
				
			}
			return res;
		}

		#region Business Rules
		/// <summary>
		/// rule to add material part usage to a service request
		/// </summary>
		public Result RuleAddMaterialUsage()
		{
			Result res = Result.Success;
			// Material costs bypass CheckChargeFields. Only page validation guards this path, and
			// then the part must load before stock is checked.
			if (ValidatePageControls())
			{
				IMaterialInspectionCost comp = (IMaterialInspectionCost)CompList.GetByID(rm_MaterialCost);
				if (comp != null)
				{
					// If the part is not found, the rule ends without saving or showing a message,
					// and returns the no-data result.
					res += comp.Part.Load();
					if (res.IsSuccess && !res.IsNoDataFound)
					{
						// Stock check: the rule searches inventory issue transactions for the same
						// service request and part. Finding at least one qualifying issue is what
						// allows the cost to be saved.
						IIssueTransactionCollection coll = (IIssueTransactionCollection)NewComponent("Welririx.Inventory.IssueTransactionCollection");
						DBOperativeCollection dbOpColl = new DBOperativeCollection();
						dbOpColl.Add(new IDOperativeByCommonID("Inventory" , "IssueTransaction.ServiceRequestNumber.ServiceRequestNumber"
							, ComparisonOperator.Equals , comp.ServiceRequest.ServiceRequestNumber));
						dbOpColl.Add(new IDOperativeByCommonID("Inventory" , "IssueTransaction.Part.PartNumber" , ComparisonOperator.Equals , comp.Part.PartNumber));
						// An issue of at least the used quantity qualifies. For example, an issue
						// of 5 with 5 used matches.
						dbOpColl.Add(new IDOperativeByCommonID("Inventory" , "IssueTransaction.Quantity" , ComparisonOperator.GreaterEqual , comp.QuantityUsed));
						
						res = coll.Load(dbOpColl);
						if (res.IsSuccess && !res.IsNoDataFound)
						{
							res += comp.BeginTransaction();
							if (res.IsSuccess)
							{
								// A cost key above 1 updates the loaded material row. Otherwise a
								// new row is added. Both happen inside one transaction that is
								// rolled back if the write fails.
								if (m_CostKey > 1)
								{
									res += comp.Update();
								}
								else
								{
									res += comp.Add();
								}
								if (res.IsSuccess)
								{
									res += comp.CommitTransaction();
									if (res.IsSuccess)
										res += CloseView(comp.ServiceRequest.ServiceRequestNumber , "Material" , "Services");
								}
								else
								{
									res += comp.RollBackTransaction();
								}
							}
						}
						else
						{
							// No qualifying issue was found, so the localized InsufficientParts
							// text is attached to the part number box and nothing is saved.
							string sMsg = "InsufficientParts";
							res += this.LoadLocalString(ref sMsg , sMsg);
							res += SetValidationMessage("ebPartNumber" , sMsg);
						}
					}
				}
			}
			return res;
		}

		/// <summary>
		/// rule to add labor usage to a service request
		/// </summary>
		public Result RuleAddLaborUsage()
		{
			Result res = Result.Success;
			ILaborInspectionCost comp = (ILaborInspectionCost)CompList.GetByID(rm_LaborCost);
			if (this.ValidatePageControls())
			{
				// Trim makes whitespace-only values count as blank. When both the employee and the
				// job classification are blank, an error box opens and nothing is saved.
				if (comp.Employee.EmployeeID.Trim() == ""
					&& comp.JobClassification.Code.Trim() == "")
				{
					string sMessage;
					sMessage = "EmpOrClassRequired";
					this.LoadLocalString(ref sMessage , sMessage);
					res = this.OpenMessageBox(sMessage, CmdShowMessageBox.MessageBoxType.ERROR);
												
				}
				else
				{
                    // Besides validating, CheckChargeFields copies the start into
                    // ChargeDateTimeEnd when no end was entered. The add and update paths that
                    // follow rely on that.
                    res = this.CheckChargeFields();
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
                    else if (res.Code == (long)AppletErrorCode.TIMEIncorrect)
                    {
                        res = this.OpenMessageBox(res.Description);
                    }
                    else if (res.Code == (long)AppletErrorCode.DATESIncorrect)
                    {
                        res = this.OpenMessageBox(res.Description);
                    }
				}	
			}

			return res;
		}

		/// <summary>
		/// rule to add equipment usage to service request
		/// </summary>
		public Result RuleAddEquipUsage()
		{
			Result res = Result.Success;
			if (this.ValidatePageControls())
			{
                // Same flow as the labor rule without the employee or classification requirement.
                // m_CostType decides whether the fleet, plant or vehicle component is validated
                // and saved.
                res = this.CheckChargeFields();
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
                else if (res.Code == (long)AppletErrorCode.TIMEIncorrect)
                {
                    res = this.OpenMessageBox(res.Description);
                }
                else if (res.Code == (long)AppletErrorCode.DATESIncorrect)
                {
                    res = this.OpenMessageBox(res.Description);
                }
			}

			return res;
		}
	
		private Result AddNewLaborUsage()
		{
			Result res = Result.Success;

			ILaborInspectionCost cost = (ILaborInspectionCost)CompList.GetByID(rm_LaborCost);
			bool toBeAdded = true;

			//check whether employee is expired
			if (cost.Employee.EmployeeID != "") 
			{
				IEmployee employee = (IEmployee)NewComponent("Welririx.Resources.Employee");
				if (employee != null)
				{
					employee.EmployeeID = cost.Employee.EmployeeID ;
					res = employee.LoadByID();
							
					if (res.IsSuccess && !res.IsNoDataFound)
					{
						// The expiry is compared with the component's ChargeDateTimeEnd as it
						// stands before the time text is combined in below.
						if (employee.ExpireDate != NULL_DATETIME_DEFAULT
							&& employee.ExpireDate < cost.ChargeDateTimeEnd)
						{
							string msgExpiredEmployee = "ExpiredEmployee";
							LoadLocalString(ref msgExpiredEmployee, msgExpiredEmployee, cost.Employee.EmployeeID);
							OpenMessageBox(msgExpiredEmployee, CmdShowMessageBox.MessageBoxType.OK);
							toBeAdded = false;
						}
					}
					else
					{
						string msgInvalidEmployee = "InvalidEmployee";
						LoadLocalString(ref msgInvalidEmployee, msgInvalidEmployee, cost.Employee.EmployeeID);
						OpenMessageBox(msgInvalidEmployee, CmdShowMessageBox.MessageBoxType.OK);
						toBeAdded = false;
					}
				}
			}

			// Budget rules: a null control value leaves the key unchanged, an empty code clears
			// it, and a non-empty code is loaded and assigned only when the budget is found. An
			// unknown code therefore keeps the previous key.
			IBudgetNumber sourceBudget = (IBudgetNumber)NewComponent("Welririx.Resources.BudgetNumber");
			IBudgetNumber destBudget = (IBudgetNumber)NewComponent("Welririx.Resources.BudgetNumber");

			object val;
			string sSourceBudNum = "";
			string sDestBudNum = "";
			val = GetControlValueContaining("uccSourceBudgetNum_Content_SearchEdit_ebBudgetNumber");
			if (val != null )
			{
				sSourceBudNum = val.ToString();

				if (sourceBudget != null && sSourceBudNum!="")
				{
					sourceBudget.Code = sSourceBudNum;
					res += sourceBudget.Load();
					if (res.IsSuccess && sourceBudget.IsLoaded)
					{
						cost.SourceBudgetKey = sourceBudget;
					}
				}
				else
				{
					cost.SourceBudgetKey = null;
				}
			}

			val = GetControlValueContaining("uccDestBudgetNum_Content_SearchEdit_ebBudgetNumber");
			if (val != null )
			{
				sDestBudNum = val.ToString();

				if (destBudget != null && sDestBudNum!="")
				{
					destBudget.Code = sDestBudNum;
					res += destBudget.Load();
					if (res.IsSuccess && destBudget.IsLoaded)
					{
						cost.DestinationBudgetKey = destBudget;
					}
				}
				else
				{
					cost.DestinationBudgetKey = null;
				}
			}

			object objValue;
			string chargeTimeStart = "";
			string chargeTimeEnd = "";

			// The time text from the two edit boxes stays empty when a control returns null.
			objValue = GetControlValueContaining("ebChargeFromTime");
			if (objValue != null)
			{
				chargeTimeStart = objValue.ToString();
			}

			objValue = GetControlValueContaining("ebChargeToTime");
			if (objValue != null)
			{
				chargeTimeEnd = objValue.ToString();
			}

			// A charge with no end date is treated as ending on its start date.
			if (cost.ChargeDateTimeEnd == NullDefault.DateTimeDefault)
				cost.ChargeDateTimeEnd = cost.ChargeDateTimeStart;

			DateTime chargeStartDateTime, chargeEndDateTime;
            DateTime chargeStartDate = cost.ChargeDateTimeStart;
			// Only the date part of each stored value is kept, and the time text is added to it.
			// For example, the start date plus "8:30" parses to that date at 08:30. These parses
			// run before toBeAdded is tested, so they depend on CheckChargeFields having already
			// required the H:M form.
			chargeStartDateTime = DateTime.Parse(chargeStartDate.ToShortDateString() + " " + chargeTimeStart);
			chargeEndDateTime = DateTime.Parse(cost.ChargeDateTimeEnd.ToShortDateString() + " " + chargeTimeEnd);



			if(toBeAdded)
			{
				// The outer "AddSRCost" transaction wraps the costing call. That call receives
				// both the date-only values and the combined date-times, and it creates rows
				// through the AddLaborUsageRecord callback.
				res += cost.BeginTransaction("AddSRCost");
				if (res.IsSuccess)
				{
					res += ResourceUsageUtils.ResourceUsageDateAndTimeCosting(cost.ChargeDateTimeStart, 
						cost.ChargeDateTimeEnd, 
						chargeStartDateTime, 
						chargeEndDateTime, 
						new ResourceUsageParams(), new ResourceUsageUtils.AddUsageRecord(AddLaborUsageRecord)
						, this.CurrentUser );
				}

				if (res.IsSuccess)
				{
					// The outer transaction commits only if every callback row succeeded.
					// Otherwise the whole add is rolled back.
					res += cost.CommitTransaction("AddSRCost");
				}
				else
				{
					res += cost.RollBackTransaction("AddSRCost");
				}
				if (res.IsSuccess)
				{
					// With a request number the view returns to that request's labor tab.
					// Otherwise it closes keyed on the employee ID.
					if (m_TypeNumber > 1)
					{
						res += CloseView(m_TypeNumber , "ServiceRequest" , "Labor");
					}
					else
					{
						res += CloseView(cost.Employee.EmployeeID, "Labor");
					}
				}
			}
 
			return res;
		}

		/// <summary>
		/// adds one labor usage record for the given charge period
		/// </summary>
		private Result AddLaborUsageRecord(DateTime chargeStart , 
			DateTime chargeEnd , 
			double days ,
            double percentageHours,
			ResourceUsageParams laborParams)
		{
			Result res = Result.Success;

			// cost is the screen's labor component, used as a template. comp is a fresh component
			// that becomes the one row this call adds.
			ILaborInspectionCost cost = (ILaborInspectionCost)this.CompList.GetByID(rm_LaborCost);
			ILaborInspectionCost comp = (ILaborInspectionCost)this.NewComponent("Welririx.CRM.LaborInspectionCost");

			res = comp.BeginTransaction("AddLaborCosts");
			// When days is above 0, CalculateHoursWorked scales the entered hours using days and
			// percentageHours. When days is 0 or less, the entered HoursWorked is copied
			// unchanged.
			double dHoursWorked = cost.HoursWorked;
			if(days > 0)
			{
				res += comp.CalculateHoursWorked(cost.HoursWorked, days, percentageHours, ref dHoursWorked);
			}
			comp.Employee.EmployeeID = cost.Employee.EmployeeID;
			comp.JobClassification.Code = cost.JobClassification.Code;
			comp.HoursWorked = dHoursWorked;
			comp.Comments = cost.Comments;
			comp.ChargeDateTimeStart = chargeStart;
			comp.ChargeDateTimeEnd = chargeEnd;
			comp.PayType.Code = cost.PayType.Code;

			comp.ServiceRequest.ServiceRequestNumber = cost.ServiceRequest.ServiceRequestNumber;
			comp.Rate = cost.Rate;
			comp.DestinationBudgetKey = cost.DestinationBudgetKey;
			comp.SourceBudgetKey = cost.SourceBudgetKey;
			// Add is skipped when beginning the transaction or scaling the hours failed. In that
			// case the rollback branch runs instead of the commit.
			if (res.IsSuccess)
			{
				res = comp.Add();
			}
			if (res.IsSuccess)
			{
				res = comp.CommitTransaction("AddLaborCosts");
			}
			else
			{
				res += comp.RollBackTransaction("AddLaborCosts");
			}



			return res;
		}


		/// <summary>
		/// add fleet equipment or plant equipment depending on the m_CostType
		/// </summary>
		private Result AddNewEquipUsage()
		{
			Result res = Result.Success;

			// fleetEquip holds whichever equipment or vehicle asset matches m_CostType. It is used
			// for the asset key and for the total usage update after the save.
			IComponent curComp = null;
			IEquipmentAsset fleetEquip = null;
			if (m_CostType == "Fleet Equipment")
			{
				IFleetEquipmentInspectionCost cost = (IFleetEquipmentInspectionCost)CompList.GetByID(rm_FleetEquipmentCost);
				if (cost != null)
				{
					curComp = cost;
					fleetEquip = (IEquipmentAsset)this.NewComponent("Welririx.AssetManagement.Fleet.FleetEquipment");
					// The asset is looked up by the ID typed on the page. A successful load
					// supplies the AssetKey that is written back onto the cost component below.
					fleetEquip.ID = cost.EquipmentUnit.ID;
					res += fleetEquip.LoadByID();
				}
			}
			else if (m_CostType == "Plant Equipment")
			{
				IPlantEquipmentInspectionCost cost = (IPlantEquipmentInspectionCost)CompList.GetByID(rm_PlantEquipmentCost);
				if (cost != null)
				{
					curComp = cost;
					fleetEquip = (IEquipmentAsset)this.NewComponent("Welririx.AssetManagement.Plant.PlantEquipment");
					fleetEquip.ID = cost.EquipmentUnit.ID;
					res += fleetEquip.LoadByID();
				}
			}
			else if (m_CostType == "Vehicle")
			{
				IVehicleInspectionCost cost = (IVehicleInspectionCost)CompList.GetByID(rm_VehicleCost);
				if (cost != null)
				{
					curComp = cost;
					fleetEquip = (IEquipmentAsset)this.NewComponent("Welririx.AssetManagement.Fleet.Vehicle");
					fleetEquip.ID = cost.Vehicle.ID;
					res += fleetEquip.LoadByID();
				}
			}				

			// The save continues only when the asset loaded and was found. Otherwise
			// InvalidEquipmentId is shown and nothing is written.
			if (res.IsSuccess && !res.IsNoDataFound)
			{
                if (m_CostType == "Vehicle")
                {
                    // The resolved asset key goes to Vehicle.AssetKey for vehicles and to
                    // EquipmentUnit.AssetKey for both equipment kinds, matching each component's
                    // property layout.
                    res += curComp.SetProperty("Vehicle.AssetKey", fleetEquip.AssetKey);
                }
                else
                {
                    res += curComp.SetProperty("EquipmentUnit.AssetKey", fleetEquip.AssetKey);
                }


				bool toBeAdded = true;
				string sEmpId = curComp.GetProperty("Operator.EmployeeID").ToString(); 

				DateTime chargeStartTime = (DateTime)curComp.GetProperty("ChargeDateTimeStart");
				DateTime chargeEndTime = (DateTime)curComp.GetProperty("ChargeDateTimeEnd");

				object objValue;
				string chargeTimeStart = "";
				string chargeTimeEnd = "";

				objValue = GetControlValueContaining("ebChargeFromTime");
				if (objValue != null)
				{
					chargeTimeStart = objValue.ToString();
				}

				objValue = GetControlValueContaining("ebChargeToTime");
				if (objValue != null)
				{
					chargeTimeEnd = objValue.ToString();
				}
                // A missing end date is replaced by the start date combined with the end time
                // text.
                if (chargeEndTime == NullDefault.DateTimeDefault)
                    chargeEndTime = DateTime.Parse(chargeStartTime.ToShortDateString() + " " + chargeTimeEnd);

				DateTime chargeStartDateTime, chargeEndDateTime;
				// Only the date parts are kept and the typed times are added. When the end was
				// just built above, recombining it gives the same value.
				chargeStartDateTime = DateTime.Parse(chargeStartTime.ToShortDateString() + " " + chargeTimeStart);
				chargeEndDateTime = DateTime.Parse(chargeEndTime.ToShortDateString() + " " + chargeTimeEnd);

				//check whether employee is expired
				if (sEmpId != "") 
				{
					IEmployee employee = (IEmployee)NewComponent("Welririx.Resources.Employee");
					if (employee != null)
					{
						employee.EmployeeID = sEmpId;
						res = employee.LoadByID();
							
						if (res.IsSuccess && !res.IsNoDataFound)
						{
							// The operator's expiry is compared with the charge end, using the
							// same rules as the labor path: a missing operator blocks the save
							// with InvalidEmployee.
							if (employee.ExpireDate != NULL_DATETIME_DEFAULT
								&& employee.ExpireDate < chargeEndTime)
							{
								string msgExpiredEmployee = "ExpiredEmployee";
								LoadLocalString(ref msgExpiredEmployee, msgExpiredEmployee, sEmpId);
								OpenMessageBox(msgExpiredEmployee, CmdShowMessageBox.MessageBoxType.OK);
								toBeAdded = false;
							}
						}
						else
						{
							string msgInvalidEmployee = "InvalidEmployee";
							LoadLocalString(ref msgInvalidEmployee, msgInvalidEmployee, sEmpId);
							OpenMessageBox(msgInvalidEmployee, CmdShowMessageBox.MessageBoxType.OK);
							toBeAdded = false;
						}
					}
				}
	
				if (toBeAdded)
				{
					IBudgetNumber sourceBudget = (IBudgetNumber)NewComponent("Welririx.Resources.BudgetNumber");
					IBudgetNumber destBudget = (IBudgetNumber)NewComponent("Welririx.Resources.BudgetNumber");

					object val;
					string sSourceBudNum = "";
					string sDestBudNum = "";
					// Budget keys follow the labor rules (null control leaves the key, empty
					// clears it, a code must load to be set), but they are written through
					// SetProperty on the generic component.
					val = GetControlValueContaining("uccSourceBudgetNum_Content_SearchEdit_ebBudgetNumber");
					if (val != null )
					{
						sSourceBudNum = val.ToString();

						if (sourceBudget != null && sSourceBudNum!="")
						{
							sourceBudget.Code = sSourceBudNum;
							res += sourceBudget.Load();
							if (res.IsSuccess && sourceBudget.IsLoaded)
							{
								res += curComp.SetProperty("SourceBudgetKey", sourceBudget);
							}
						}
						else
						{
							res += curComp.SetProperty("SourceBudgetKey" , null);
						}
					}

					val = GetControlValueContaining("uccDestBudgetNum_Content_SearchEdit_ebBudgetNumber");
					if (val != null )
					{
						sDestBudNum = val.ToString();

						if (destBudget != null && sDestBudNum!="")
						{
							destBudget.Code = sDestBudNum;
							res += destBudget.Load();
							if (res.IsSuccess && destBudget.IsLoaded)
							{
								res += curComp.SetProperty("DestinationBudgetKey", destBudget);
							}
						}
						else
						{
							res += curComp.SetProperty("DestinationBudgetKey", null);
						}
					}

					// Each row is created by the AddEquipmentUsageRecord callback inside the
					// "AddSRCost" transaction on the screen's component.
					res += curComp.BeginTransaction("AddSRCost");
					if (res.IsSuccess)
					{
						res += ResourceUsageUtils.ResourceUsageDateAndTimeCosting(
							chargeStartTime, 
							chargeEndTime, 
							chargeStartDateTime, 
							chargeEndDateTime, 
							new ResourceUsageParams(), 
							new ResourceUsageUtils.AddUsageRecord(AddEquipmentUsageRecord)
							, this.CurrentUser );
					}

					if (res.IsSuccess)
					{
						//update the the total usage in Fleet Equipment 

						res += curComp.CommitTransaction("AddSRCost");
						// After the cost commit, a non-empty ebTotalUsage value is converted to a
						// number. Only a value above 0 is saved onto the asset, in its own
						// "EquipmentTotalUsage" transaction. A failure there does not undo the
						// committed cost rows.
						string sTotalUsage= GetControlValueContaining("ebTotalUsage").ToString();
						
						if (sTotalUsage.Length > 0 && fleetEquip != null)
						{
							double dTotalUsage = Converter.CastToDouble(sTotalUsage);
							fleetEquip.TotalUsage = dTotalUsage;
							if (fleetEquip.TotalUsage > 0)
							{
								res += fleetEquip.BeginTransaction("EquipmentTotalUsage");

								if (res.IsSuccess)
								{
									res += fleetEquip.Update();
									if (res.IsSuccess)
									{
										res += fleetEquip.CommitTransaction("EquipmentTotalUsage");
									}
									else
									{
										res += fleetEquip.RollBackTransaction("EquipmentTotalUsage");
									}
								}
							}
						}
					}
					else
					{				
						res += curComp.RollBackTransaction("AddSRCost");
					}

					if (res.IsSuccess)
					{
						//if a request number exists, go back to request
						//else go back to equipment

						string tabToClose = m_CostType;
						// Example: a vehicle with asset key 42 and no request closes with ("42",
						// "Vehicle", "Vehicle"). With request 1005 it closes with ("1005",
						// "ServiceRequest", "Vehicle").
						string nbrToClose = "";
                        if (m_CostType == "Vehicle")
                        {
                            nbrToClose = curComp.GetProperty("Vehicle.AssetKey").ToString();
                        }
                        else
                        {
                            nbrToClose = curComp.GetProperty("EquipmentUnit.AssetKey").ToString();
                        }

						if (m_TypeNumber > 1)
						{
							tabToClose = "ServiceRequest";
							nbrToClose = m_TypeNumber.ToString();
						}

						res += CloseView(nbrToClose, tabToClose, m_CostType);
					}
				}
				
			}
			else
			{
				// Reached when the asset load failed or found nothing. A localized
				// InvalidEquipmentId box opens and nothing is saved.
				string msgInvalidEquipId = "InvalidEquipmentId";
				LoadLocalString(ref msgInvalidEquipId, msgInvalidEquipId);
				OpenMessageBox(msgInvalidEquipId);
			}

			return res;
		}

		/// <summary>
		/// adds equipment usage record given a start and an end date-time
		/// </summary>
		private Result AddEquipmentUsageRecord(DateTime chargeStart , DateTime chargeEnd , double days, double percentageHours,
			ResourceUsageParams eqParams)
		{
			Result res = Result.Success;
			IComponent comp = null , oCurrentComp = null;
			IEquipmentAsset equipment = null;

			#region Choose the Current Component and create new component
			// For each charge period, the current screen component serves as the template and a
			// new component of the same kind receives the copied values.
			switch (m_CostType)
			{
				case "Fleet Equipment" :
					{
                        IFleetEquipmentInspectionCost cost = (IFleetEquipmentInspectionCost)this.CompList.GetByID(rm_FleetEquipmentCost);
						if (cost != null)
						{
							oCurrentComp = cost;

							equipment = (IEquipmentAsset)this.NewComponent("Welririx.AssetManagement.Fleet.FleetEquipment");
							equipment.ID = cost.EquipmentUnit.ID;
							res += equipment.LoadByID();

							IFleetEquipmentInspectionCost oFleetEquipCost = (IFleetEquipmentInspectionCost)this.NewComponent("Welririx.CRM.FleetEquipmentInspectionCost");
							if (oFleetEquipCost != null)
							{
								comp = oFleetEquipCost;
							}
						}
						break;
					}

				case "Plant Equipment" :
					{
                        IPlantEquipmentInspectionCost cost = (IPlantEquipmentInspectionCost)this.CompList.GetByID(rm_PlantEquipmentCost);
						if (cost != null)
						{
							oCurrentComp = cost;

							equipment = (IEquipmentAsset)this.NewComponent("Welririx.AssetManagement.Plant.PlantEquipment");
							equipment.ID = cost.EquipmentUnit.ID;
							res += equipment.LoadByID();

							IPlantEquipmentInspectionCost oPlantEquipCost = (IPlantEquipmentInspectionCost)this.NewComponent("Welririx.CRM.PlantEquipmentInspectionCost");
							if (oPlantEquipCost != null)
							{
								comp = oPlantEquipCost;
							}
						}
						break;
					}
				case "Vehicle" :
				{
					IVehicleInspectionCost cost = (IVehicleInspectionCost)this.CompList.GetByID(rm_VehicleCost);
					if(cost != null)
					{
						oCurrentComp = cost;
						equipment = (IEquipmentAsset)this.NewComponent("Welririx.AssetManagement.Fleet.Vehicle");
						equipment.ID = cost.Vehicle.ID;
						res += equipment.LoadByID();

						IVehicleInspectionCost oVehCost = (IVehicleInspectionCost)this.NewComponent("Welririx.CRM.VehicleInspectionCost");
						if(oVehCost != null)
						{
							// The vehicle path copies the vehicle asset key and vehicle type code
							// here. The equipment kinds copy their unit key and type code below.
							oVehCost.Vehicle.AssetKey = Converter.CastToInt(oCurrentComp.GetProperty("Vehicle.AssetKey"));
							oVehCost.VehicleType.Code = oCurrentComp.GetProperty("VehicleType.Code").ToString();
							comp = oVehCost;
						}
					}
					break;
				}
			}
			#endregion

			// Every new row gets the template's service request number through the generic
			// property path.
			res += comp.SetProperty("ServiceRequest.ServiceRequestNumber" ,
				oCurrentComp.GetProperty("ServiceRequest.ServiceRequestNumber"));

			if (m_CostType != "Vehicle")
			{
				res += comp.SetProperty("EquipmentUnit.AssetKey" , oCurrentComp.GetProperty("EquipmentUnit.AssetKey"));
				res += comp.SetProperty("EquipmentType.Code" , oCurrentComp.GetProperty("EquipmentType.Code"));
			}

			// QuantityUsed is parsed from its text form. When days is above 0,
			// CalculateUsagePercentage scales it by days and percentageHours. Otherwise the full
			// quantity goes on this row.
			double dQuantityUsed = double.Parse(oCurrentComp.GetProperty("QuantityUsed").ToString());
			if(days > 0)
			{
				res += ResourceUsageUtils.CalculateUsagePercentage(dQuantityUsed, days, percentageHours, ref dQuantityUsed);
			}

			res += comp.SetProperty("Operator.EmployeeID" , oCurrentComp.GetProperty("Operator.EmployeeID"));
			res += comp.SetProperty("QuantityUsed" , dQuantityUsed);
			res += comp.SetProperty("Comments" , oCurrentComp.GetProperty("Comments"));
			res += comp.SetProperty("ChargeDateTimeStart" , chargeStart);
			res += comp.SetProperty("ChargeDateTimeEnd" , chargeEnd);
			res += comp.SetProperty("Rate" , oCurrentComp.GetProperty("Rate"));

			//transfer budget numbers			
			res += comp.SetProperty("DestinationBudgetKey.BudgetNumberKey" , oCurrentComp.GetProperty("DestinationBudgetKey.BudgetNumberKey"));
			res += comp.SetProperty("SourceBudgetKey.BudgetNumberKey" , oCurrentComp.GetProperty("SourceBudgetKey.BudgetNumberKey"));

			// The row is begun and added only if every property set succeeded. Any failure sends
			// control to the rollback branch.
			if (res.IsSuccess)
			{
				res = comp.BeginTransaction("AddEquipCosts");
			}
			if (res.IsSuccess)
			{
				res = comp.Add();
			}
			if (res.IsSuccess)
			{
				res = comp.CommitTransaction("AddEquipCosts");
			}
			else
			{
				res += comp.RollBackTransaction("AddEquipCosts");
			}

			return res;
		}

		/// <summary>
		/// validates the charge dates and times
		/// </summary>
		private Result CheckChargeFields()
		{
            Result res = Result.Success;

            IComponent comp = null;
            // Any cost type other than the three asset kinds, including Material, is checked
            // against the labor component.
            if (m_CostType == "Fleet Equipment")
            {
                comp = (IFleetEquipmentInspectionCost)this.CompList.GetByID(rm_FleetEquipmentCost);
            }
            else if (m_CostType == "Plant Equipment")
            {
                comp = (IPlantEquipmentInspectionCost)this.CompList.GetByID(rm_PlantEquipmentCost);
            }
            else if (m_CostType == "Vehicle")
            {
                comp = (IVehicleInspectionCost)this.CompList.GetByID(rm_VehicleCost);
            }
            else
            {
                comp = (ILaborInspectionCost)this.CompList.GetByID(rm_LaborCost);
            }

            DateTime chargeto = NullDefault.DateTimeDefault;
            DateTime chargefrom = (DateTime)comp.GetProperty("ChargeDateTimeStart");
            DateTime chargeEndDate = (DateTime)comp.GetProperty("ChargeDateTimeEnd");
            // Zero ticks is DateTime.MinValue, meaning no end was entered. The start is copied to
            // millisecond precision and written back to the component, so later comparisons and
            // saves see a charge that starts and ends at the same moment.
            if (chargeEndDate.Ticks == 0)
            {
                chargeto = new DateTime(chargefrom.Year, chargefrom.Month, chargefrom.Day, chargefrom.Hour, chargefrom.Minute, chargefrom.Second, chargefrom.Millisecond);
                comp.SetProperty("ChargeDateTimeEnd", chargeto);
                chargeEndDate = chargeto;
            }


            object val = null;
            string[] chargefromtime = null;
            string[] chargetotime = null;
            string sFromTime = "";
            string sToTime = "";
            // The time boxes are read as text. A null control value leaves an empty string, which
            // fails the colon check below.
            val = GetControlValueContaining("ebChargeFromTime");
            if (val != null)
            {
                sFromTime = val.ToString();
            }

            val = GetControlValueContaining("ebChargeToTime");
            if (val != null)
            {
                sToTime = val.ToString();
            }

            // The time text must contain a colon. "930" splits to a single element and is
            // refused with code 2 before index 1 is read.
            chargefromtime = sFromTime.Split(':');
            chargetotime = sToTime.Split(':');
            if (chargefromtime.Length < 2 || chargetotime.Length < 2)
            {
                string msgTimeFormat = "Enter the charge times as H:M.";
                this.LoadLocalString(ref msgTimeFormat, "ChargeTimeFormat");
                return new Result((long)AppletErrorCode.TIMEIncorrect, ResultSeverity.Error, msgTimeFormat);
            }

            DateTime dtFrom, dtTo;
            // Today's date carries the typed hour and minute, so only the times are compared.
            // Example: from "17:00" to "8:30" on one date gives dtTo < dtFrom and code 2. An hour
            // outside 0 to 23 or a minute outside 0 to 59 makes the DateTime constructor throw
            // ArgumentOutOfRangeException.
            dtFrom = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, Converter.CastToInt(chargefromtime[0]), Converter.CastToInt(chargefromtime[1]), 0);
            dtTo = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, Converter.CastToInt(chargetotime[0]), Converter.CastToInt(chargetotime[1]), 0);
            // chargeEndDate holds the end date (the start date when none was entered), so the
            // time check runs for every charge that starts and ends on one date.
            if (dtTo < dtFrom && chargefrom.ToShortDateString() == chargeEndDate.ToShortDateString())
            {
                string msgCheckTime = "ChargeToLessThanChargeFromTime";
                this.LoadLocalString(ref msgCheckTime, msgCheckTime);
                res += new Result((long)AppletErrorCode.TIMEIncorrect, ResultSeverity.Error, msgCheckTime);
            }

            // The date check runs only when the time check passed. It compares the stored
            // date-time values, and an end copied from the start above compares equal, not
            // earlier.
            if (res.IsSuccess && (DateTime)comp.GetProperty("ChargeDateTimeEnd") < (DateTime)comp.GetProperty("ChargeDateTimeStart"))
            {
                string msgCheckDate = "ChargeToLessThanChargeFrom";
                res = this.LoadLocalString(ref msgCheckDate, msgCheckDate);
                res += new Result((long)AppletErrorCode.DATESIncorrect, ResultSeverity.Error, msgCheckDate);
            }

            return res;
		}
		#endregion 

		#region Popups / Returns
		public Result ServiceRequestPopup()
		{
			Result res = Result.Success;
			// The current request box value is converted and passed as the third argument to the
			// request lookup applet. The selection comes back through BackFromServiceRequestPopup.
			int iSRNumber = Converter.CastToInt(GetControlValueContaining("ebServiceRequest"));
			res = CallChildApplet("Welririx.CRM.SRLookupApplet" , 
				new EventDelegate(this.BackFromServiceRequestPopup),
				new object[] {false , false , iSRNumber});
			return res;
		}

		public Result FEQPopup()
		{
			Result res = Result.Success;
			// Opens the system search for fleet equipment keyed on its ID field. The vehicle and
			// plant searches below work the same way.
			res += SystemPopupSearch( "Welririx.AssetManagement.Fleet.FleetEquipment", "FleetEquipment.ID");
			return res;
		}		

		public Result PEQPopup()
		{
			return SystemPopupSearch( "Welririx.AssetManagement.Plant.PlantEquipment", "PlantEquipment.ID");
		}

		public Result VEHPopup()
		{
			return SystemPopupSearch( "Welririx.AssetManagement.Fleet.Vehicle", "Vehicle.ID");
		}

		/// <summary>
		/// part numeber popup when costing
		/// </summary>
		public Result OpenPartPopup()
		{
			Result res = Result.Success;			
			// Opens the part picker. The chosen part number is returned through
			// ReturnFromOpenPartPopup.
			res += CallChildApplet("Welririx.Inventory.Setup.PartPopupApplet" ,
				new EventDelegate(this.ReturnFromOpenPartPopup));

			return res;			
		}

		public Result ReturnFromOpenPartPopup(params object[] parameters)
		{
			Result res = Result.Success;

			// Only a first parameter that is a string is written into ebPartNumber. An empty or
			// differently shaped reply leaves the box as it was.
			if (parameters != null && parameters.Length > 0
				&& parameters[0] is string)
			{
				string strParam1 = parameters[0].ToString();				
				res += SetControlValue("ebPartNumber" , strParam1);
			}

			return res;
		}

		
		/// <summary>
		/// loads a component with key
		/// specifies whether to use plant equip, fleet equip or material component
		/// </summary>
		private Result LoadComponentWithKey(out IComponent oComp)
		{
			Result res = Result.Success;
			oComp = null;
			// Each branch sets CostKey from m_CostKey and loads that row into the registered
			// component. oComp is set only when the row is found. An unrecognized type returns
			// Success with oComp null.
			if (m_CostType == "Fleet Equipment")
			{
                IFleetEquipmentInspectionCost comp = (IFleetEquipmentInspectionCost)CompList.GetByID(rm_FleetEquipmentCost);
				comp.CostKey = m_CostKey;
				res = comp.LoadByKey();
				if (res.IsSuccess && !res.IsNoDataFound)
				{
					oComp = comp;
				}
			}
			else if (m_CostType == "Plant Equipment")
			{
                IPlantEquipmentInspectionCost comp = (IPlantEquipmentInspectionCost)CompList.GetByID(rm_PlantEquipmentCost);
				comp.CostKey = m_CostKey;
				res = comp.LoadByKey();
				if (res.IsSuccess && !res.IsNoDataFound)
				{
					oComp = comp;
				}
			}
			else if (m_CostType == "Vehicle")
			{
                IVehicleInspectionCost comp = (IVehicleInspectionCost)CompList.GetByID(rm_VehicleCost);
				comp.CostKey = m_CostKey;
				res = comp.LoadByKey();
				if (res.IsSuccess && !res.IsNoDataFound)
				{
					oComp = comp;
				}
			}
			else if (m_CostType == "Labor")
			{
                ILaborInspectionCost comp = (ILaborInspectionCost)CompList.GetByID(rm_LaborCost);
				comp.CostKey = m_CostKey;
				res = comp.LoadByKey();
				if (res.IsSuccess && !res.IsNoDataFound)
				{
					oComp = comp;
				}
			}
			else if (m_CostType == "Material")
			{
                IMaterialInspectionCost comp = (IMaterialInspectionCost)CompList.GetByID(rm_MaterialCost);
				comp.CostKey = m_CostKey;
				res = comp.LoadByKey();
				if (res.IsSuccess && !res.IsNoDataFound)
				{
					oComp = comp;
				}
			}
			return res;
		}

		/// <summary>
		/// updates an equipment usage
		/// </summary>
		private Result UpdateEquipUsage()
		{
			Result res = Result.Success;
			bool toBeAdded = true;
			IComponent oComp = null;
			string strOperation = "UpdateEquipCosts";			
			IEquipmentAsset fleetEquip = null;
			// Unlike the add path, the screen's component itself is updated as a single row. There
			// is no split into periods and no per-period callback.
			if (m_CostType == "Fleet Equipment")
			{
                IFleetEquipmentInspectionCost cost = (IFleetEquipmentInspectionCost)CompList.GetByID(rm_FleetEquipmentCost);
				fleetEquip = (IEquipmentAsset)this.NewComponent("Welririx.AssetManagement.Fleet.FleetEquipment");
                fleetEquip.ID = cost.EquipmentUnit.ID;
				res += fleetEquip.LoadByID();
				oComp = cost;
			}
			else if (m_CostType == "Plant Equipment")
			{
                IPlantEquipmentInspectionCost cost = (IPlantEquipmentInspectionCost)CompList.GetByID(rm_PlantEquipmentCost);
				fleetEquip = (IEquipmentAsset)this.NewComponent("Welririx.AssetManagement.Plant.PlantEquipment");
                fleetEquip.ID = cost.EquipmentUnit.ID;
				res += fleetEquip.LoadByID();
				oComp = cost;
			}
			else if (m_CostType == "Vehicle")
			{
				IVehicleInspectionCost cost = (IVehicleInspectionCost)CompList.GetByID(rm_VehicleCost);
				fleetEquip = (IEquipmentAsset)this.NewComponent("Welririx.AssetManagement.Fleet.Vehicle");
				fleetEquip.ID = cost.Vehicle.ID;
				res += fleetEquip.LoadByID();
				oComp = cost;
			}
			
			if (res.IsSuccess && !res.IsNoDataFound)
			{
				string sEmpId = oComp.GetProperty("Operator.EmployeeID").ToString();

				DateTime chargeStartTime = (DateTime)oComp.GetProperty("ChargeDateTimeStart");
				DateTime chargeEndTime = (DateTime)oComp.GetProperty("ChargeDateTimeEnd");

				object objValue;
				string chargeTimeStart = "";
				string chargeTimeEnd = "";

				objValue = GetControlValueContaining("ebChargeFromTime");
				if (objValue != null)
				{
					chargeTimeStart = objValue.ToString();
				}
				objValue = GetControlValueContaining("ebChargeToTime");
				if (objValue != null)
				{
					chargeTimeEnd = objValue.ToString();
				}
                // As in the add path, a missing end date takes the start date with the end time
                // text.
                if (chargeEndTime == NullDefault.DateTimeDefault)
                    chargeEndTime = DateTime.Parse(chargeStartTime.ToShortDateString() + " " + chargeTimeEnd);

				if (sEmpId != "") 
				{
					IEmployee employee = (IEmployee)NewComponent("Welririx.Resources.Employee");
					if (employee != null)
					{
						employee.EmployeeID = sEmpId;
						res = employee.LoadByID();
							
						if (res.IsSuccess && !res.IsNoDataFound)
						{
							if (employee.ExpireDate != NULL_DATETIME_DEFAULT
								&& employee.ExpireDate < chargeEndTime)
							{
								string msgExpiredEmployee = "ExpiredEmployee";
								LoadLocalString(ref msgExpiredEmployee, msgExpiredEmployee, sEmpId);
								OpenMessageBox(msgExpiredEmployee, CmdShowMessageBox.MessageBoxType.OK);
								toBeAdded = false;
							}
						}
						else
						{
							string msgInvalidEmployee = "InvalidEmployee";
							LoadLocalString(ref msgInvalidEmployee, msgInvalidEmployee, sEmpId);
							OpenMessageBox(msgInvalidEmployee, CmdShowMessageBox.MessageBoxType.OK);
							toBeAdded = false;
						}
					}
				}

				
				if (toBeAdded)
				{
					// The typed times are combined with the stored dates and written straight onto
					// the component before it is updated.
					res += oComp.SetProperty("ChargeDateTimeStart" , 
						DateTime.Parse(chargeStartTime.ToShortDateString() + " " + chargeTimeStart) );
					res += oComp.SetProperty("ChargeDateTimeEnd" , 
						DateTime.Parse(chargeEndTime.ToShortDateString() + " " + chargeTimeEnd) );

					// SWPM00137706 Enable the user to change budget numbers
					IBudgetNumber sourceBudget = (IBudgetNumber)this.NewComponent("Welririx.Resources.BudgetNumber");
					IBudgetNumber destBudget = (IBudgetNumber)this.NewComponent("Welririx.Resources.BudgetNumber");

					object val;
					string sSourceBudNum = "";
					string sDestBudNum = "";
					val = GetControlValueContaining("uccSourceBudgetNum_Content_SearchEdit_ebBudgetNumber");
					if (val != null )
					{
						sSourceBudNum = val.ToString();

						if (sourceBudget != null && sSourceBudNum!="")
						{
							sourceBudget.Code = sSourceBudNum;
							res += sourceBudget.Load();
							if (res.IsSuccess && sourceBudget.IsLoaded)
							{
								res += oComp.SetProperty("SourceBudgetKey", sourceBudget);
							}
						}
						else
						{
							res += oComp.SetProperty("SourceBudgetKey", null);
						}
					}

					val = GetControlValueContaining("uccDestBudgetNum_Content_SearchEdit_ebBudgetNumber");
					if (val != null )
					{
						sDestBudNum = val.ToString();

						if (destBudget != null && sDestBudNum!="")
						{
							destBudget.Code = sDestBudNum;
							res += destBudget.Load();
							if (res.IsSuccess && destBudget.IsLoaded)
							{
								res += oComp.SetProperty("DestinationBudgetKey", destBudget);
							}
						}
						else
						{
							res += oComp.SetProperty("DestinationBudgetKey", null);
						}
					}

					// Begin, Update and Commit each run only if the previous step succeeded. Any
					// failure rolls back "UpdateEquipCosts".
					if (res.IsSuccess)
					{
						if (res.IsSuccess)
						{
							res = oComp.BeginTransaction(strOperation);
						}
						if (res.IsSuccess)
						{
							res = oComp.Update();
						}
						if (res.IsSuccess)
						{
							res = oComp.CommitTransaction(strOperation);
						}
						else
						{
							res += oComp.RollBackTransaction(strOperation);
						}
					}

					if (res.IsSuccess)
					{
						// The same total usage rule applies as when adding: only a non-empty,
						// positive value is saved onto the asset, after the cost update has
						// succeeded.
						string sTotalUsage = GetControlValueContaining("ebTotalUsage").ToString();
						
						if (sTotalUsage.Length > 0 && fleetEquip != null)
						{
							double dTotalUsage = Converter.CastToDouble(sTotalUsage);
							fleetEquip.TotalUsage = dTotalUsage;
							if (fleetEquip.TotalUsage > 0)
							{
								res += fleetEquip.BeginTransaction("EquipmentTotalUsage");

								if (res.IsSuccess)
								{
									res += fleetEquip.Update();
									if (res.IsSuccess)
									{
										res += fleetEquip.CommitTransaction("EquipmentTotalUsage");
									}
									else
									{
										res += fleetEquip.RollBackTransaction("EquipmentTotalUsage");
									}
								}
							}
						}
					}

					// close view
					if (res.IsSuccess)
					{
						//if a request number exists, go back to request
						//else go back to equipment

						string tabToClose = m_CostType;
						string nbrToClose = "";
                        if (m_CostType == "Vehicle")
                        {
                            nbrToClose = oComp.GetProperty("Vehicle.AssetKey").ToString();
                        }
                        else
                        {
                            nbrToClose = oComp.GetProperty("EquipmentUnit.AssetKey").ToString();
                        }

						// Same close routing as the add path: the request number wins over the
						// asset key when it is above 1.
						if (m_TypeNumber > 1)
						{
							tabToClose = "ServiceRequest";
							nbrToClose = m_TypeNumber.ToString();
						}

						res += CloseView(nbrToClose , tabToClose , m_CostType);
					}
				}
 
			}
			else
			{
				string msgInvalidEquipId = "InvalidEquipmentId";
				LoadLocalString(ref msgInvalidEquipId, msgInvalidEquipId);
				OpenMessageBox(msgInvalidEquipId);
			}

			return res;
		}

		/// <summary>
		/// update an existing labor inspection cost
		/// </summary>
		private Result UpdateLaborUsage()
		{
			Result res = Result.Success;
			ILaborInspectionCost cost = (ILaborInspectionCost)CompList.GetByID(rm_LaborCost);
			bool toBeAdded = true;
			// Same employee check as AddNewLaborUsage. An expired or unknown employee leaves
			// toBeAdded false, so the row is not updated.
			if (cost.Employee.EmployeeID != "") 
			{
				IEmployee employee = (IEmployee)NewComponent("Welririx.Resources.Employee");
				if (employee != null)
				{
					employee.EmployeeID = cost.Employee.EmployeeID ;
					res = employee.LoadByID();
							
					if (res.IsSuccess && !res.IsNoDataFound)
					{
						if (employee.ExpireDate != NULL_DATETIME_DEFAULT
							&& employee.ExpireDate < cost.ChargeDateTimeEnd)
						{
							string msgExpiredEmployee = "ExpiredEmployee";
							LoadLocalString(ref msgExpiredEmployee, msgExpiredEmployee, cost.Employee.EmployeeID);
							OpenMessageBox(msgExpiredEmployee, CmdShowMessageBox.MessageBoxType.OK);
							toBeAdded = false;
						}
					}
					else
					{
						string msgInvalidEmployee = "InvalidEmployee";
						LoadLocalString(ref msgInvalidEmployee, msgInvalidEmployee, cost.Employee.EmployeeID);
						OpenMessageBox(msgInvalidEmployee, CmdShowMessageBox.MessageBoxType.OK);
						toBeAdded = false;
					}
				}
			} 
			if (toBeAdded)
			{
				object val;
				string chargeTimeStart = "";
				string chargeTimeEnd = "";

				val =GetControlValueContaining("ebChargeFromTime");
				if (val != null)
				{
					chargeTimeStart = val.ToString();
				}

				val =GetControlValueContaining("ebChargeToTime");
				if (val != null)
				{
					chargeTimeEnd = val.ToString();
				}

				// A missing end takes the start date. Both values are then rebuilt as date plus
				// typed time on the component itself, so the update writes exactly one row.
				if (cost.ChargeDateTimeEnd == NullDefault.DateTimeDefault)
					cost.ChargeDateTimeEnd = cost.ChargeDateTimeStart;


				cost.ChargeDateTimeStart = DateTime.Parse(cost.ChargeDateTimeStart.ToShortDateString() + " " + chargeTimeStart);
				cost.ChargeDateTimeEnd = DateTime.Parse(cost.ChargeDateTimeEnd.ToShortDateString() + " " + chargeTimeEnd);

				IBudgetNumber sourceBudget = (IBudgetNumber)NewComponent("Welririx.Resources.BudgetNumber");
				IBudgetNumber destBudget = (IBudgetNumber)NewComponent("Welririx.Resources.BudgetNumber");

				string sSourceBudNum = "";
				string sDestBudNum = "";
				val = GetControlValueContaining("uccSourceBudgetNum_Content_SearchEdit_ebBudgetNumber");
				if (val != null )
				{
					sSourceBudNum = val.ToString();

					if (sourceBudget != null && sSourceBudNum!="")
					{
						sourceBudget.Code = sSourceBudNum;
						res += sourceBudget.Load();
						if (res.IsSuccess && sourceBudget.IsLoaded)
						{
							cost.SourceBudgetKey = sourceBudget;
						}
					}
					else
					{
						cost.SourceBudgetKey = null;
					}
				}

				val = GetControlValueContaining("uccDestBudgetNum_Content_SearchEdit_ebBudgetNumber");
				if (val != null )
				{
					sDestBudNum = val.ToString();

					if (destBudget != null && sDestBudNum!="")
					{
						destBudget.Code = sDestBudNum;
						res += destBudget.Load();
						if (res.IsSuccess && destBudget.IsLoaded)
						{
							cost.DestinationBudgetKey = destBudget;
						}
					}
					else
					{
						cost.DestinationBudgetKey = null;
					}
				}

				// The update runs in its own "UpdateCosts" transaction only if the budget loading
				// succeeded. A failed Update rolls back.
				if (res.IsSuccess)
				{
					res = cost.BeginTransaction("UpdateCosts");
					if (res.IsSuccess)
					{
						res = cost.Update();
					}
					if (res.IsSuccess)
					{
						res = cost.CommitTransaction("UpdateCosts");
					}
					else
					{
						res += cost.RollBackTransaction("UpdateCosts");
					}
				}
				if (res.IsSuccess)
				{
					if (m_TypeNumber > 1)
					{
						res += CloseView(m_TypeNumber , "ServiceRequest" , "Labor");
					}
					else
					{
						res += CloseView(cost.Employee.EmployeeID  , "Labor");
					}
				}	
			}

			return res;
		}
		#endregion
		#region Back from Popup Methods
        public Result BackFromServiceRequestPopup(params object[] info)
        {
            Result res = Result.Success;

            // Only a GridState reply is accepted. Its selected key is written as text into the
            // request number box.
            if (info != null && info.Length > 0 && info[0] is GridState)
            {
                GridState state = info[0] as GridState;
                //if user cancels the search, the grid state is null
                if (state.SelectedKey != null)
                {
                    String val = state.SelectedKey.ToString();

                    SetControlValueContaining("ebServiceRequest", val);
                }
            }

            return res;
        }

		#endregion 
	}   
}
