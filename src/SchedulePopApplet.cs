/*
 * Lets a user book an employee or an asset (fleet equipment, plant equipment or vehicle) against a
 * work order, group project, service request or inspection, inside a popup of several pages. An
 * InitView overload records either the work item or the resource and opens
 * ResourceSchedulePopup.aspx. OnInfoPageNext then checks the work link, time window and date
 * range, and moves to ScheduleAvailPage.aspx (every resource the current user manages) or
 * SchedulePage2.aspx (one resource), which InitialLoad fills. Free time is kept in hashtables that
 * map a period's start to its end, with booked time cut out by UpdateAvailabilityDay and short
 * periods dropped before the grid rows are built. OnScheduleResource or OnSchedulePool writes the
 * schedule and closes the view. Every field lives across requests only through the matching keys
 * in SaveStateSettings and RetrieveStateSettings.
 */
using System;
using System.Collections;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.ResourcesManager.Scheduling;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.WorkManagement;
using Welririx.Resources;
using Welririx.CRM;
using Welririx.AssetManagement;
using Welririx.AssetManagement.Fleet;
using Welririx.AssetManagement.Plant;

namespace Welririx.ResourcesManager
{
	/// <summary>
	/// Summary description for SchedulePopApplet provides logic for checking Employee availability for work
	/// and creating the schedule when selected.
	/// </summary>
	public class SchedulePopApplet : ChildVisualApplet
	{
		/// <summary>
		/// Keys under which SetDefaultValues registers its components in CompList; InitView and
		/// SetScheduledTimeAndWorkInformation fetch them back by the same keys.
		/// </summary>
		private string rm_ScheduleEmployee = "ScheduleEmployee";
		private string rm_WorkOrder = "WorkOrder";
		private string rm_GroupProject = "GroupProject";
		private string rm_ServiceRequest = "ServiceRequest";
		private string rm_Inspection = "Inspection";
		/// <summary>
		/// Running row key for the pool grid. AddTimeToPoolDataTable uses the value after
		/// incrementing it, so starting from 1 the first row gets key 2. It is saved to state, so
		/// keys keep rising across requests.
		/// </summary>
		private int m_GridCount = 1;
		protected int m_WorkOrderNumber;
		protected string m_EmpId = "";
		protected int m_GroupProjectNumber;
		protected int m_ServiceRequestNumber;
		protected int m_CommonInspectionKey;
		protected int m_InspectionNumber;
		/// <summary>
		/// Full runtime type name of the work item passed to the first InitView overload, or empty
		/// when the popup was opened for a given resource. A non-empty value selects the
		/// work-driven path in InitialLoad, OnInfoPageNext and OnScheduleResource.
		/// </summary>
		protected string m_ScheduleType = "";
		protected string m_TypeCode = "";
		/// <summary>
		/// Date range taken from srDateRange in OnInfoPageNext; both stay at MinValue until that
		/// runs.
		/// </summary>
		protected DateTime m_StartDate = System.DateTime.MinValue;
		protected DateTime m_EndDate = System.DateTime.MinValue;
		/// <summary>
		/// Daily time window as "HH:mm" text. OnInfoPageNext defaults empty boxes to "00:00" and
		/// "23:59", and the availability code parses these strings together with short date
		/// strings.
		/// </summary>
		protected string m_StartTime = "";
		protected string m_EndTime = "";
		/// <summary>
		/// Its negation is passed as the fourth argument to GetResourceAvailability.
		/// </summary>
		protected bool m_UseNonWorkHours = false;
		protected string m_CurrentUrl = "";
		protected string m_Avail_TimePeriod = "";
		protected string m_Avail_GroupID = "";
		/// <summary>
		/// Shortest free period that may appear in any grid, parsed from ebDuration. Zero lets
		/// every period through, and OnSelectPoolTable uses a non-zero value to compute the end
		/// time.
		/// </summary>
		protected TimeSpan m_Duration = System.TimeSpan.MinValue;
		protected DateTime m_Avail_Date = System.DateTime.MinValue;
		/// <summary>
		/// Pool type key and pool type code found in LoadResourceTableForEmployee; the code then
		/// filters the pool type collection.
		/// </summary>
		protected int m_ScheduleKey = 1;
		protected string m_EquipType = "";
		protected string m_EquipKey = "";
		protected string m_EquipId = "";
		/// <summary>
		/// Compared throughout against "Employee", "Fleet Equipment", "Plant Equipment" and
		/// "Vehicle". After the first InitView overload it holds the localized "AssignTo" text
		/// until OnInfoPageNext copies the resource type in from m_sResourceID.
		/// </summary>
		protected string m_sResourceType = "";
		/// <summary>
		/// An employee ID or an asset key held as text; Converter.CastToInt turns it back into a
		/// key for the asset types.
		/// </summary>
		protected string m_sResourceID = "";
		protected string m_sCurrentUser = "";
		/// <summary>
		/// Work type chosen in ddbWorkType and number typed in ebNumber, both captured by
		/// OnInfoPageNext and used by SetScheduledTimeAndWorkInformation to link the new schedule
		/// to its work.
		/// </summary>
		protected string m_sWorkType = "";
		protected int m_iWorkNumber;

		/// <summary>
		///  url of the popup's first page
		/// </summary>
		protected override string PageUrl
		{
			// Page used when the applet opens without an explicit page; both InitView overloads
			// instead open ResourceSchedulePopup.aspx themselves.
			get { return base.PagePath + "/SchedulePopup.aspx"; }
		}

		#region Public Functions

		/// <summary>
		/// Entry for scheduling against a given work item. It switches on the runtime type name of
		/// key, loads the item and keeps its number for later pages. A key of any other type leaves
		/// every stored number untouched. The resource type argument goes into m_sResourceID, not
		/// m_sResourceType.
		/// </summary>
		public Result InitView(object key, string sCurrentUser, string sRsrcType)
		{
			Result result = Result.Success;

			m_sCurrentUser = sCurrentUser;

			// ToString on a Type gives the namespace-qualified name, such as
			// "Welririx.WorkManagement.WorkOrder". Every switch on m_ScheduleType in this class
			// matches these exact strings, so a renamed type or namespace would fall through all
			// of them.
			m_ScheduleType = key.GetType().ToString();

			IEmployeeSchedule sched = (IEmployeeSchedule)CompList.GetByID(rm_ScheduleEmployee);

			IWorkOrder aWO;
			IGroupProject aGP;
			IServiceRequest aSR;
			IAssetInspection aInsp;

			switch (m_ScheduleType)
			{
				case "Welririx.WorkManagement.WorkOrder":
					aWO = (IWorkOrder)CompList.GetByID(rm_WorkOrder);
					aWO = (IWorkOrder)key;
					result += aWO.Load();
					m_WorkOrderNumber = aWO.WorkOrderNumber;
					break;

				case "Welririx.WorkManagement.GroupProject":
					aGP = (IGroupProject)CompList.GetByID(rm_GroupProject);
					aGP = (IGroupProject)key;
					result += aGP.Load();
					m_GroupProjectNumber = aGP.GroupProjectKey;
					break;

				case "Welririx.CRM.ServiceRequest":
					aSR = (IServiceRequest)CompList.GetByID(rm_ServiceRequest);
					aSR = (IServiceRequest)key;
					result += aSR.Load();
					m_ServiceRequestNumber = aSR.ServiceRequestNumber;
					break;

				// For inspections the registered inspection component is loaded by copying over
				// only the CommonInspectionKey, and the number shown later comes from that loaded
				// component.
				case "Welririx.AssetManagement.AssetInspection":  // inspection
					aInsp = (IAssetInspection)CompList.GetByID(rm_Inspection);
					aInsp.CommonInspectionKey = ((IAssetInspection)key).CommonInspectionKey;
					result += aInsp.Load();
					m_CommonInspectionKey = aInsp.CommonInspectionKey;
					m_InspectionNumber = aInsp.InspectionNumber;
					break;

			}

			// An empty employee ID makes the pool code consider every pool employee rather than
			// one.
			m_EmpId = "";
			// The popup opens at 640 by 486 on the first information page, whose InitialLoad
			// branch locks the work type and number fields.
			result = base.OpenWindow(this.PagePath + "/ResourceSchedulePopup.aspx", 640, 486);

			// The resource type is parked in m_sResourceID; OnInfoPageNext moves it into
			// m_sResourceType before showing ScheduleAvailPage.aspx.
			m_sResourceID = sRsrcType;
			result += base.LoadLocalString(ref m_sResourceType, "AssignTo", new string[] { });

			return result;
		}

		/// <summary>
		/// Entry for scheduling a known resource. m_ScheduleType is left as it is, which is empty
		/// by default, so OnInfoPageNext leads to SchedulePage2.aspx for this one resource.
		/// </summary>
		public Result InitView(string sResourceType, string sResourceId, string sCurrentUser)
		{
			Result result = Result.Success;

			m_sResourceID = sResourceId;
			m_sResourceType = sResourceType;
			m_sCurrentUser = sCurrentUser;

			result = base.OpenWindow(this.PagePath + "/ResourceSchedulePopup.aspx", 640, 486);

			return result;
		}

		/// <summary>
		/// Prepares the controls of whichever page is being shown, chosen by comparing ViewPage
		/// with each page file name. Each branch relies on fields that the earlier page's handlers
		/// stored.
		/// </summary>
		protected override Result InitialLoad()
		{
			Result result = Result.Success;

			// The costing page only shows the schedules booked against m_WorkOrderNumber.
			if (base.Page.ViewPage == "CostNewSchedules.aspx")
			{
				result += RuleSelectSchedules();
			}

			if (base.Page.ViewPage == "ResourceSchedulePopup.aspx")
			{
				#region init location of resource schedule popup
				// On the work-driven path the work type and number come from InitView and are
				// shown read-only, so the user cannot point the schedule at other work.
				if (m_ScheduleType.Length > 0)
				{
					DropDownBox ddbWorkType = (DropDownBox)FindControl("ddbWorkType");

					if (ddbWorkType != null)
					{
						ddbWorkType.Enabled = false;

						// "Inspection" is added to the drop-down before selection so that
						// inspection work items have a value to select.
						DropDownItem item = new DropDownItem("Inspection", "Inspection");
						ddbWorkType.Items.Add(item);

						// The selection is cleared first, so an unmatched schedule type leaves
						// nothing selected.
						ddbWorkType.SelectedValue = "";
						switch (m_ScheduleType)
						{
							case "Welririx.WorkManagement.WorkOrder":
								ddbWorkType.SelectedValue = "WorkOrder";
								break;

							case "Welririx.WorkManagement.GroupProject":
								ddbWorkType.SelectedValue = "GroupProject";
								break;

							case "Welririx.CRM.ServiceRequest":
								ddbWorkType.SelectedValue = "ServiceRequest";
								break;

							case "Welririx.AssetManagement.AssetInspection":
								ddbWorkType.SelectedValue = "Inspection";
								break;
						}
					}

					EditBox ebNumber = (EditBox)FindControl("ebNumber");

					if (ebNumber != null)
					{
						ebNumber.Enabled = false;
						ebNumber.Text = "";
						switch (m_ScheduleType)
						{
							case "Welririx.WorkManagement.WorkOrder":
								ebNumber.Text = m_WorkOrderNumber.ToString();
								break;
							case "Welririx.WorkManagement.GroupProject":
								ebNumber.Text = m_GroupProjectNumber.ToString();
								break;
							case "Welririx.CRM.ServiceRequest":
								ebNumber.Text = m_ServiceRequestNumber.ToString();
								break;
							case "Welririx.AssetManagement.AssetInspection":
								ebNumber.Text = m_InspectionNumber.ToString();
								break;
						}
					}
				}
				#endregion
				#region display resources schedule type
				EditBox ebResourceID = (EditBox)FindControl("ebResourceID");
				if (ebResourceID != null)
				{
					// The label is the localized string keyed by the resource type with spaces
					// removed, so "Fleet Equipment" looks up "FleetEquipment".
					ebResourceID.Text = GetResourceName(m_sResourceType, m_sResourceID);
					string sResource = m_sResourceType.Replace(" ", "");
					ebResourceID.LabelText = base.LoadLocalString(sResource);
				}
				#endregion
			}

			if (base.Page.ViewPage == "SchedulePopup.aspx")
			{
				// The number box is bound to a property path on the registered ScheduleEmployee
				// component, chosen by the work type read from state; inspections get no binding.
				IEmployeeSchedule schedEmp = (IEmployeeSchedule)CompList.GetByID(rm_ScheduleEmployee);

				#region init location of schedule popup
				EditBox ebNumber = (EditBox)FindControl("ebNumber");

				m_ScheduleType = (string)GetStateValue("_ScheduleType");

				if (ebNumber != null)
				{
					string sWorkType = "";
					switch (m_ScheduleType)
					{
						case "Welririx.WorkManagement.WorkOrder":
							sWorkType = "WorkOrder";
							ebNumber.Bind = "ScheduleEmployee.WorkOrder.WorkOrderNumber";
							break;

						case "Welririx.WorkManagement.GroupProject":
							sWorkType = "GroupProject";
							ebNumber.Bind = "ScheduleEmployee.GroupProject.GroupProjectKey";
							break;

						case "Welririx.CRM.ServiceRequest":
							sWorkType = "ServiceRequest";
							ebNumber.Bind = "ScheduleEmployee.ServiceRequestNumber.ServiceRequestNumber";
							break;

						case "Welririx.AssetManagement.AssetInspection":
							sWorkType = "Inspection";
							break;
					}

					// The work type key is replaced by its localized text, which then becomes the
					// label.
					result += base.LoadLocalString(ref sWorkType, sWorkType);
					ebNumber.LabelText = sWorkType;

					// Once the bound schedule already carries a work order number above 1, the
					// number box is locked and its lookup button hidden.
					if (schedEmp.WorkOrder.WorkOrderNumber > 1)
					{
						ebNumber.HasPopupButton = false;
						ebNumber.DisabledCanEdit = true;
						ebNumber.Enabled = false;
					}
				}
				#endregion
			}
			else if (base.Page.ViewPage == "SchedulePage2.aspx")
			{
				#region display type and number
				// SchedulePage2 shows the single resource chosen through the second InitView
				// overload, together with the employee ID from m_EmpId.
				EditBox ebType = (EditBox)FindControl("ebType");

				if (ebType != null)
				{
					string sResource = m_sResourceType.Replace(" ", "");
					ebType.LabelText = base.LoadLocalString(sResource);
					ebType.Text = GetResourceName(m_sResourceType, m_sResourceID);
				}

				EditBox ebEmp = (EditBox)FindControl("ebEmployee");

				if (ebEmp != null)
				{
					ebEmp.Text = m_EmpId;
				}
				#endregion

				// Employees start from their shift availability, while assets start each day from
				// the whole m_StartTime to m_EndTime window; both are reduced by existing
				// schedules and then put into gdSchedules.
				if (m_sResourceType == "Employee")
				{
					Hashtable htAvailability;
					result += LoadEmployeeResourceAvailability(m_sResourceID, out htAvailability);
					if (result.IsSuccess)
					{
						result += FillGridResource(htAvailability);
					}
				}
				else
				{
					Hashtable htResourceAvailability;
					result += LoadResourceAvailability(m_sResourceType, m_sResourceID, out htResourceAvailability); 

					if (result.IsSuccess)
					{
						result += FillGridResource(htResourceAvailability);
					}
				}
			}
			else if (base.Page.ViewPage == "ScheduleAvailPage.aspx")
			{
				#region init location of schedule pool grid
				// The second grid column is headed with the localized name of the ID kind for the
				// resource type. An unknown type leaves the key empty.
				Grid gd = (Grid)this.FindControl("gdSchedules");

				if (gd != null)
				{
					string sID = "";
					switch (m_sResourceType)
					{
						case "Employee":
							sID = "EmployeeID";
							break;
						case "Fleet Equipment":
							sID = "FEQID";
							break;
						case "Plant Equipment":
							sID = "PEQID";
							break;
						case "Vehicle":
							sID = "VehicleID";
							break;
					}
					result += base.LoadLocalString(ref sID, sID);
					gd.Columns[1].DisplayName = sID;
				}
				#endregion
				#region display schedule type
				EditBox ebType = (EditBox)FindControl("ebType");
				if (ebType != null)
				{
					string sAssign = "";
					// The label is the localized "AssignTo" text and the value is the localized
					// resource type name.
					result += base.LoadLocalString(ref sAssign, "AssignTo");
					ebType.LabelText = sAssign;
					sAssign = m_sResourceType.Trim();
					result += base.LoadLocalString(ref sAssign, sAssign);
					ebType.Text = sAssign;
				}
				#endregion
				#region load emmployees of manager or those available at borough level
				// The grid lists only resources that the current user manages, each with its free
				// periods.
				if (m_sResourceType == "Employee")
				{
					result += LoadEmployeesAvailable(m_sCurrentUser);
				}
				else
				{
					result += LoadResourcesAvailable();
				}
				#endregion
			}

			return result;
		}

		/// <summary>
		/// Clears every key that SaveStateSettings writes. A new field needs to be added to this
		/// method, to SaveStateSettings and to RetrieveStateSettings, or it will not survive the
		/// next request.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			this.ClearStateValue("_EmpId");
			this.ClearStateValue("_ScheduleType");
			this.ClearStateValue("_WorkOrderNumber");
			this.ClearStateValue("_ScheduleKey");
			this.ClearStateValue("_TypeCode");
			this.ClearStateValue("_UseNonWorkHours");
			this.ClearStateValue("_StartDate");
			this.ClearStateValue("_EndDate");
			this.ClearStateValue("_StartTime");
			this.ClearStateValue("_EndTime");
			this.ClearStateValue("_Duration");
			this.ClearStateValue("_Avail_Date");
			this.ClearStateValue("_Avail_GroupID");
			this.ClearStateValue("_Avail_TimePeriod");
			this.ClearStateValue("_GridCount");
			this.ClearStateValue("_GroupProjectNumber");
			this.ClearStateValue("_ServiceRequestNumber");
			this.ClearStateValue("_EquipType");
			this.ClearStateValue("_EquipKey");
			this.ClearStateValue("_EquipId");
			this.ClearStateValue("m_sResourceType");
			this.ClearStateValue("m_sResourceID");
			this.ClearStateValue("m_sCurrentUser");
			this.ClearStateValue("m_sWorkType");
			this.ClearStateValue("m_iWorkNumber");
			this.ClearStateValue("m_CommonInspectionKey");
			this.ClearStateValue("m_InspectionNumber");

			base.CleanUpStateSettings();
		}

		/// <summary>
		/// Each value is cast straight to its field type, so every key read here must have been
		/// saved with a value of exactly that type; for int, bool, DateTime and TimeSpan the casts
		/// are unboxing casts.
		/// </summary>
		protected override Result RetrieveStateSettings()
		{
			m_EmpId = (string)GetStateValue("_EmpId");

			m_StartDate = (DateTime)GetStateValue("_StartDate");
			m_EndDate = (DateTime)GetStateValue("_EndDate");
			m_StartTime = (string)GetStateValue("_StartTime");
			m_EndTime = (string)GetStateValue("_EndTime");
			m_GridCount = (int)GetStateValue("_GridCount");
			m_Duration = (TimeSpan)GetStateValue("_Duration");
			m_ScheduleType = (string)GetStateValue("_ScheduleType");
			m_UseNonWorkHours = (bool)GetStateValue("_UseNonWorkHours");
			m_WorkOrderNumber = (int)GetStateValue("_WorkOrderNumber");
			m_ScheduleKey = (int)GetStateValue("_ScheduleKey");
			m_GroupProjectNumber = (int)GetStateValue("_GroupProjectNumber");
			m_ServiceRequestNumber = (int)GetStateValue("_ServiceRequestNumber");
			m_EquipType = (string)GetStateValue("_EquipType");
			m_EquipKey = (string)GetStateValue("_EquipKey");
			m_EquipId = (string)GetStateValue("_EquipId");
			m_sResourceID = (string)GetStateValue("m_sResourceID");
			m_sResourceType = (string)GetStateValue("m_sResourceType");
			m_sCurrentUser = (string)GetStateValue("m_sCurrentUser");
			m_sWorkType = (string)GetStateValue("m_sWorkType");
			m_iWorkNumber = (int)GetStateValue("m_iWorkNumber");
			m_CommonInspectionKey = (int)GetStateValue("m_CommonInspectionKey");
			m_InspectionNumber = (int)GetStateValue("m_InspectionNumber");

			return base.RetrieveStateSettings();
		}

		/// <summary>
		/// Writes every field under its state key before the base class saves its own state with
		/// the same final flag.
		/// </summary>
		protected override void SaveStateSettings(bool final)
		{
			this.SaveStateValue("_EmpId", m_EmpId);

			this.SaveStateValue("_GridCount", m_GridCount);
			this.SaveStateValue("_ScheduleType", m_ScheduleType);
			this.SaveStateValue("_WorkOrderNumber", m_WorkOrderNumber);
			this.SaveStateValue("_ScheduleKey", m_ScheduleKey);
			this.SaveStateValue("_TypeCode", m_TypeCode);
			this.SaveStateValue("_UseNonWorkHours", m_UseNonWorkHours);
			this.SaveStateValue("_StartDate", m_StartDate);
			this.SaveStateValue("_EndDate", m_EndDate);
			this.SaveStateValue("_StartTime", m_StartTime);
			this.SaveStateValue("_EndTime", m_EndTime);
			this.SaveStateValue("_Duration", m_Duration);
			this.SaveStateValue("_Avail_Date", m_Avail_Date);
			this.SaveStateValue("_Avail_GroupID", m_Avail_GroupID);
			this.SaveStateValue("_Avail_TimePeriod", m_Avail_TimePeriod);
			this.SaveStateValue("_GroupProjectNumber", m_GroupProjectNumber);
			this.SaveStateValue("_ServiceRequestNumber", m_ServiceRequestNumber);
			this.SaveStateValue("_EquipType", m_EquipType);
			this.SaveStateValue("_EquipKey", m_EquipKey);
			this.SaveStateValue("_EquipId", m_EquipId);
			this.SaveStateValue("m_sResourceID", m_sResourceID);
			this.SaveStateValue("m_sResourceType", m_sResourceType);
			this.SaveStateValue("m_sCurrentUser", m_sCurrentUser);
			this.SaveStateValue("m_sWorkType", m_sWorkType);
			this.SaveStateValue("m_iWorkNumber", m_iWorkNumber);
			this.SaveStateValue("m_CommonInspectionKey", m_CommonInspectionKey);
			this.SaveStateValue("m_InspectionNumber", m_InspectionNumber);

			base.SaveStateSettings(final);
		}

		/// <summary>
		/// Creates the schedule and work components used by the popup
		/// </summary>
		/// <returns>Result.Success or Result.Failure</returns>
		protected override Result SetDefaultValues()
		{
			// Registers the schedule, work order, group project, service request and inspection
			// components that InitView, RuleSelectSchedules and SetScheduledTimeAndWorkInformation
			// later fetch from CompList by key. Nothing is registered if the base defaults fail.
			Result result = base.SetDefaultValues();

			if (result.IsSuccess)
			{
				IEmployeeSchedule oEmpSchedule = (IEmployeeSchedule)NewComponent("Welririx.ResourcesManager.Scheduling.EmployeeSchedule");
				base.CompList.Add(oEmpSchedule, rm_ScheduleEmployee);

				IWorkOrder aWO = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
				base.CompList.Add(aWO, rm_WorkOrder);

				IGroupProject aGP = (IGroupProject)NewComponent("Welririx.WorkManagement.GroupProject");
				base.CompList.Add(aGP, rm_GroupProject);

				IServiceRequest aSR = (IServiceRequest)NewComponent("Welririx.CRM.ServiceRequest");
				base.CompList.Add(aSR, rm_ServiceRequest);

				IAssetInspection aInsp = (IAssetInspection)NewComponent("Welririx.AssetManagement.AssetInspection");
				base.CompList.Add(aInsp, rm_Inspection);
			}

			return result;
		}

		#region Employee Functions

		/// <summary>
		/// Fills gPoolSchedules with the free time of pool employees. It first finds the pool type,
		/// either from m_EmpId or through the current user as supervisor, then loads the pool types
		/// with that code. For every pool type it asks GetTimeForEmployeePool about each day from
		/// m_StartDate to m_EndDate, both days included. Exceptions go to OpenErrorBox, and
		/// whatever result had built up is returned.
		/// </summary>
		public Result LoadResourceTableForEmployee()
		{
			Result result = Result.Success;

			try
			{
				DataTable dataTable = new DataTable();
				// The time of day is dropped so the day loop below steps and compares whole
				// calendar days.
				DateTime dtStart = new DateTime(m_StartDate.Year, m_StartDate.Month, m_StartDate.Day);
				DateTime dtEnd = new DateTime(m_EndDate.Year, m_EndDate.Month, m_EndDate.Day);
				DateTime dtCalDate = new DateTime(m_StartDate.Year, m_StartDate.Month, m_StartDate.Day);

				IEmployee oEmp = (IEmployee)NewComponent("Welririx.Resources.Employee");

				// The employee's own pool is found from m_EmpId. Without an employee ID, the pool is
				// found through the current user as supervisor.
				if (m_EmpId != String.Empty)
				{
					oEmp.EmployeeID = m_EmpId;
					oEmp.LoadByID();

					IPoolEmployee oPoolEmployee = (IPoolEmployee)NewComponent("Welririx.ResourcesManager.Scheduling.PoolEmployee");

					oPoolEmployee.Employee = oEmp;
					result = oPoolEmployee.LoadByID();

					if (result.IsSuccess)
					{
						m_ScheduleKey = oPoolEmployee.PoolType.PoolTypeKey;
						m_TypeCode = oPoolEmployee.PoolType.PoolType.Code;
					}
				}
				else
				{
					// The current user's employee record is loaded and set as supervisor on the
					// pool lookup, so the pool found is the one this user supervises.
					IEmployee oSupEmp = (IEmployee)NewComponent("Welririx.Resources.Employee");
					oSupEmp.EmployeeID = base.CurrentUser.Employee.EmployeeID;
					result = oSupEmp.Load();

					IPoolEmployee oPool = (IPoolEmployee)NewComponent("Welririx.ResourcesManager.Scheduling.PoolEmployee");
					oPool.Employee.Supervisor = oSupEmp;
					// The result is replaced here, so only the pool lookup decides whether the
					// pool collection is loaded.
					result = oPool.LoadByID();

					if (result.IsSuccess)
					{
						m_ScheduleKey = oPool.PoolType.PoolTypeKey;
						m_TypeCode = oPool.PoolType.PoolType.Code;
					}
				}

				if (result.IsSuccess)
				{
					IPoolEmployeeTypeCollection pColl = (IPoolEmployeeTypeCollection)NewComponent("Welririx.ResourcesManager.Scheduling.PoolEmployeeTypeCollection");

					if (pColl != null)
					{
						// With no type code found, the pool type collection is loaded without that
						// filter.
						if (m_TypeCode.Length > 0)
							pColl.PoolType = m_TypeCode;

						result += pColl.Load();

						if (result.IsSuccess)
						{
							if (pColl.Count > 0)
							{
								foreach (IPoolEmployeeType pEmpType in pColl)
								{
									// The day counter restarts for each pool type. With a start on
									// the 1st and an end on the 3rd, each type is checked for the
									// 1st, 2nd and 3rd, since the comparison uses <=.
									dtCalDate = dtStart;

									while (dtCalDate.Date <= dtEnd.Date)
									{
										result += GetTimeForEmployeePool(pEmpType, dataTable, dtCalDate);
										dtCalDate = dtCalDate.AddDays(1);
									}
								}
							}
						}
					}

					Grid grPool = (this.FindControl("gPoolSchedules") as Grid);

					if (grPool != null)
					{
						// The table is added even when it holds no rows.
						grPool.AddData(dataTable, false);
					}
				}
			}
			catch (Exception e)
			{
				OpenErrorBox(e);
			}

			return result;
		}

		/// <summary>
		/// Adds the free time of one pool type's employees on one day. Each employee is asked for
		/// availability within the saved window, and the blocks returned become rows through
		/// AddTimeToPoolDataTable; when m_EmpId is set only that employee is asked. The same
		/// htTimeBlock instance is passed by reference for every employee.
		/// </summary>
		private Result GetTimeForEmployeePool(IPoolEmployeeType oPool, DataTable dataTable, DateTime CheckDate)
		{
			Result result = Result.Success;
			Hashtable htTimeBlock = new Hashtable();

			foreach (IPoolEmployee pEmp in oPool.PoolEmployees)
			{
				if (m_EmpId != String.Empty)
				{
					if (pEmp.Employee.EmployeeID == m_EmpId)
					{
						result = pEmp.GetResourceAvailability(CheckDate, m_StartTime, m_EndTime, (!m_UseNonWorkHours), ref htTimeBlock);
						if (result.IsSuccess)
						{
							if (htTimeBlock.Count > 0)
							{
								result += AddTimeToPoolDataTable(dataTable, pEmp.Employee.EmployeeID, pEmp.Employee.EmployeeID, pEmp.OrderOfAssignment, htTimeBlock, CheckDate);
							}
						}
					}
				}
				else
				{
					result = pEmp.GetResourceAvailability(CheckDate, m_StartTime, m_EndTime, (!m_UseNonWorkHours), ref htTimeBlock);
					if (result.IsSuccess)
					{
						if (htTimeBlock.Count > 0)
						{
							result += AddTimeToPoolDataTable(dataTable, pEmp.Employee.EmployeeID, pEmp.Employee.EmployeeID, pEmp.OrderOfAssignment, htTimeBlock, CheckDate);
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Copies the selected pool row into the edit boxes: the resource into ebType, the date
		/// into ebDate and the time range into ebFromTime and ebToTime. The cell loop stops at
		/// gcPResource, so the time range and date cells must come before it in the row.
		/// </summary>
		public Result OnSelectPoolTable()
		{
			Result result = Result.Success;

			string sTime = "";
			DateTime dt = System.DateTime.MinValue;
			string sDate = "";
			string sEmployee = string.Empty;

			GridState oGrid = (GetControlValue("gPoolSchedules") as GridState);

			if (oGrid != null)
			{
				if (oGrid.SelectedKey != null)
				{
					foreach (GridState.GridCell oCell in oGrid.SelectedRows[0].Cells)
					{
						if (oCell.Column.ID == "gcPTimeRange")
						{
							sTime = oCell.Value.ToString();
						}
						else if (oCell.Column.ID == "gcPDate")
						{
							dt = ((DateTime)oCell.Value);
							sDate = dt.ToShortDateString();
						}
						else if (oCell.Column.ID == "gcPResource")
						{
							sEmployee = oCell.Value.ToString();
							break;
						}
					}


					if (sEmployee != string.Empty)
					{
						base.SetControlValue("ebType", sEmployee);
					}

					if (sDate.Length > 0)
					{
						base.SetControlValue("ebDate", sDate);
					}

					if (sTime.Length > 0)
					{
						// The range text has the form "09:00:00 - 17:00:00", as built by
						// AddTimeToPoolDataTable. Splitting on '-' and then on ':' keeps hours and
						// minutes, so the from box gets "09:00".
						string[] sSelectionFrom = sTime.Split(new char[] { '-' });

						string sCurTimeFrom = GetControlValue("ebFromTime").ToString();

						string[] sTimeFrom = sSelectionFrom[0].Split(new char[] { ':' });

						SetControlValue("ebFromTime", (sTimeFrom[0] + ":" + sTimeFrom[1]));

						// With no duration the end of the chosen block is used; otherwise the end
						// is the start plus m_Duration.
						if (m_Duration == TimeSpan.Zero)
						{
							string sCurTimeTo = GetControlValue("ebToTime").ToString();
							string[] sTimeTo = sSelectionFrom[1].Split(new char[] { ':' });
							SetControlValue("ebToTime", (sTimeTo[0] + ":" + sTimeTo[1]));
						}
						else
						{
							// Minutes carry into hours: 09:45 plus 1 hour 30 gives minutes 75 and
							// hours 10, which then become 15 and 11, so "11:15". Only the Hours
							// and Minutes parts of the duration are added.
							int minutes = (Converter.CastToInt(sTimeFrom[1]) + m_Duration.Minutes);
							int hours = (Converter.CastToInt(sTimeFrom[0]) + m_Duration.Hours);

							if (minutes >= 60)
							{
								hours = (hours + 1);
								minutes = (minutes - 60);
							}

							SetControlValue("ebToTime", (hours.ToString() + ":" + minutes.ToString()));
						}
					}
				}
			}

			return result;
		}
		#endregion
		#region Resource Functions

		/// <summary>
		/// Same as GetTimeForEmployeePool, except that availability is asked for every pool
		/// employee before the result is filtered by m_EmpId.
		/// </summary>
		private Result GetTimeForEmployeeResPool(IPoolEmployeeType oPool, DataTable dataTable, DateTime CheckDate)
		{
			Result result = Result.Success;
			Hashtable htTimeBlock = new Hashtable();

			foreach (IPoolEmployee pEmp in oPool.PoolEmployees)
			{
				result = pEmp.GetResourceAvailability(CheckDate, m_StartTime, m_EndTime, (!m_UseNonWorkHours), ref htTimeBlock);
				if (result.IsSuccess)
				{
					if (htTimeBlock.Count > 0)
					{
						if (m_EmpId != String.Empty)
						{
							if (pEmp.Employee.EmployeeID == m_EmpId)
							{
								result += AddTimeToPoolDataTable(dataTable, pEmp.Employee.EmployeeID, pEmp.Employee.EmployeeID, pEmp.OrderOfAssignment, htTimeBlock, CheckDate);
							}
						}
						else
						{
							result += AddTimeToPoolDataTable(dataTable, pEmp.Employee.EmployeeID, pEmp.Employee.EmployeeID, pEmp.OrderOfAssignment, htTimeBlock, CheckDate);
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Adds one row per free block that is at least m_Duration long. The six columns are
		/// created on the first call, when the table has none, so one table collects rows from many
		/// calls. Each htTimeBlock entry maps a block start to its end. The gcPSort text is month,
		/// day, year, hour and minute, then the order: month 3, day 7, 09:05 and order 2 give
		/// "0307", then the year digits, then "0905" and "2".
		/// </summary>
		protected Result AddTimeToPoolDataTable(DataTable dataTable, string ResourceID, string ResourceKey, int Order, Hashtable htTimeBlock, DateTime CheckDate)
		{
			Result result = Result.Success;

			DateTime dtCheck = new DateTime(CheckDate.Year, CheckDate.Month, CheckDate.Day);

			if (dataTable.Columns.Count <= 0)
			{
				dataTable.Columns.Add("gcPDate", System.Type.GetType("System.DateTime"));
				dataTable.Columns.Add("gcPTimeRange", System.Type.GetType("System.String"));
				dataTable.Columns.Add("gcPResource", System.Type.GetType("System.String"));
				dataTable.Columns.Add("gcPResourceKey", System.Type.GetType("System.String"));
				dataTable.Columns.Add("gcPKey", System.Type.GetType("System.Int32"));
				dataTable.Columns.Add("gcPSort", System.Type.GetType("System.String"));
			}

			IDictionaryEnumerator tbEnu = htTimeBlock.GetEnumerator();
			while (tbEnu.MoveNext())
			{
				TimeSpan ts;

				DateTime dtEnd = (DateTime)tbEnu.Value;
				// Only the time of day is compared, so a block's start and end are treated as
				// falling on the same day.
				ts = (dtEnd.TimeOfDay - ((DateTime)tbEnu.Key).TimeOfDay);

				if (ts >= m_Duration)
				{
					dataTable.Rows.Add(new object[] { dtCheck, (((DateTime)tbEnu.Key).TimeOfDay.ToString() + " - " + ((DateTime)tbEnu.Value).TimeOfDay.ToString()), ResourceID, ResourceKey, (m_GridCount += 1), dtCheck.Month.ToString().PadLeft(2, '0') + dtCheck.Day.ToString().PadLeft(2, '0') + dtCheck.Year.ToString() + ((DateTime)tbEnu.Key).Hour.ToString().PadLeft(2, '0') + ((DateTime)tbEnu.Key).Minute.ToString().PadLeft(2, '0') + Order.ToString() });
				}
			}

			return result;
		}


		/// <summary>
		/// Books the selected pool row for the employee in its gcPResourceKey cell, on the row's
		/// date, from the times now in ebFromTime and ebToTime. The schedule is linked to the work
		/// item according to m_ScheduleType, and the view closes with the times and employee.
		/// Without a selected row a validation message is shown and nothing is booked.
		/// </summary>
		public virtual Result OnSchedulePool()
		{
			Result result = Result.Success;

			DateTime dtDate = new DateTime();
			string sEmpID = "";
			string sEid = string.Empty;

			GridState oGrid = (GetControlValue("gPoolSchedules") as GridState);

			if (oGrid != null)
			{
				if (oGrid.SelectedKey != null)
				{
					string sTimeFrom = GetControlValue("ebFromTime").ToString();
					string sTimeTo = GetControlValue("ebToTime").ToString();

					// Both boxes are expected as "HH:mm"; hour and minute are read from the first
					// two parts of each split.
					string[] sSelectionFrom = sTimeFrom.Split(new char[] { ':' });
					string[] sSelectionTo = sTimeTo.Split(new char[] { ':' });

					foreach (GridState.GridCell oCell in oGrid.SelectedRows[0].Cells)
					{
						if (oCell.Column.ID == "gcPDate")
						{
							dtDate = (DateTime)oCell.Value;
						}
						else if (oCell.Column.ID == "gcPResourceKey")
						{
							sEmpID = oCell.Value.ToString();
						}
					}

					DateTime dtStart = new DateTime(dtDate.Year, dtDate.Month, dtDate.Day, Converter.CastToInt(sSelectionFrom[0]), Converter.CastToInt(sSelectionFrom[1]), 0);
					DateTime dtEnd = new DateTime(dtDate.Year, dtDate.Month, dtDate.Day, Converter.CastToInt(sSelectionTo[0]), Converter.CastToInt(sSelectionTo[1]), 0);

					IEmployeeSchedule oEmpSchedule = (IEmployeeSchedule)NewComponent("Welririx.ResourcesManager.Scheduling.EmployeeSchedule");

					if (result.IsSuccess && oEmpSchedule != null)
					{
						oEmpSchedule.Employee.EmployeeID = sEmpID;
						oEmpSchedule.ScheduledStartDateTime = dtStart;
						oEmpSchedule.ScheduledCompletionDateTime = dtEnd;
						oEmpSchedule.WorkDescription = GetControlValue("htmlWorkDesc").ToString();

						// Inspections have no case here, so their schedule is stored with no work
						// link or source set.
						switch (m_ScheduleType)
						{
							case "Welririx.WorkManagement.WorkOrder":
								oEmpSchedule.WorkOrder.WorkOrderNumber = m_WorkOrderNumber;
								oEmpSchedule.Source = ScheduleSource.WorkOrder;
								break;

							case "Welririx.WorkManagement.GroupProject":
								oEmpSchedule.GroupProject.GroupProjectKey = m_GroupProjectNumber;
								oEmpSchedule.Source = ScheduleSource.GroupProject;
								break;

							case "Welririx.CRM.ServiceRequest":
								oEmpSchedule.ServiceRequestNumber.ServiceRequestNumber = m_ServiceRequestNumber;
								oEmpSchedule.Source = ScheduleSource.ServiceRequest;
								break;
						}

						result += oEmpSchedule.AddEmployeeSchedule();
						sEid = sEmpID;
					}

					if (result.IsSuccess)
					{
						// sEid stays empty only when no schedule component was created, and then
						// the view closes without an employee ID.
						if (sEid == string.Empty)
						{
							result += base.CloseView(dtStart, dtEnd);
						}
						else
						{
							result += base.CloseView(dtStart, dtEnd, sEmpID);
						}
					}
				}
				else
				{
					base.SetValidationMessage("gPoolSchedules", GetLocalString("SelectItemFromGrid"));
				}
			}

			return result;
		}


		/// <summary>
		/// gets the localized string for the resource id passed in.
		/// </summary>
		/// <param name="ResourceId">The resource ID to retrieve the localized string for.</param>
		/// <returns>The localized string.</returns>
		protected string GetLocalString(string ResourceId)
		{
			return base.LoadLocalString(ResourceId);
		}

		/// <summary>
		/// Returns display text for a resource. Employees are shown by the ID as passed, assets are
		/// loaded by asset key and their ID is returned, and any other type returns the input
		/// unchanged.
		/// </summary>
		private string GetResourceName(string sResourceType, string sResourceId)
		{
			string sResourceName = "";

			Result result = Result.Success;

			switch (sResourceType)
			{
				case "Employee":
					sResourceName = sResourceId;
					break;

				case "Fleet Equipment":
					IFleetEquipment oFleetEq = NewComponent<IFleetEquipment>();
					oFleetEq.AssetKey = Converter.CastToInt(sResourceId);
					oFleetEq.LoadByKey();
					sResourceName = oFleetEq.ID;
					break;

				case "Plant Equipment":
					IPlantEquipment oPlantEq = NewComponent<IPlantEquipment>();
					oPlantEq.AssetKey = Converter.CastToInt(sResourceId);
					oPlantEq.LoadByKey();
					sResourceName = oPlantEq.ID;
					break;

				case "Vehicle":
					IVehicle oVeh = NewComponent<IVehicle>();
					oVeh.AssetKey = Converter.CastToInt(sResourceId);
					oVeh.LoadByKey();
					sResourceName = oVeh.ID;
					break;

				default:
					sResourceName = sResourceId;
					break;
			}

			return sResourceName;
		}
		/// <summary>
		/// Handles Next on the first page. It reads the work type and number, checks through
		/// CheckWorkTypeWorkID that the current user is tied to that work, then stores the
		/// duration, the daily window and the date range, and moves to the next page. If the
		/// controls fail validation or the work check fails, a message "Invalid" followed by the
		/// localized work type is shown instead.
		/// </summary>
		public Result OnInfoPageNext()
		{
			Result result = Result.Success;

			bool bValid = true;

			m_sWorkType = (string)GetControlValueContaining("ddbWorkType");

			// Convert.ToInt32 on the box value is done before any validation, so a value it cannot
			// convert throws here.
			m_iWorkNumber = Convert.ToInt32(GetControlValue("ebNumber"));

			bool bActualWork = false;
			result += CheckWorkTypeWorkID(m_iWorkNumber, m_sWorkType, out bActualWork);

			// ValidatePageControls runs first; the work check result only matters when the
			// controls are valid.
			if (ValidatePageControls() && bActualWork != false)
			{
				switch (m_ScheduleType)
				{
					case "Welririx.WorkManagement.WorkOrder":
						m_WorkOrderNumber = Convert.ToInt32(GetControlValue("ebNumber"));
						break;

					case "Welririx.WorkManagement.GroupProject":
						m_GroupProjectNumber = Convert.ToInt32(GetControlValue("ebNumber"));
						break;

					case "Welririx.CRM.ServiceRequest":
						m_ServiceRequestNumber = Convert.ToInt32(GetControlValue("ebNumber"));
						break;
				}
				string sDuration = GetControlValue("ebDuration").ToString();
				// The duration is read as "H:mm", so "1:30" becomes 1 hour 30 minutes; an empty
				// box means zero, which lets every free period through.
				if (sDuration == null || sDuration.Length == 0)
				{
					m_Duration = new TimeSpan(0, 0, 0);
				}
				else
				{
					string[] sDurationArray = sDuration.Split(new char[] { ':' });

					m_Duration = new TimeSpan(Converter.CastToInt(sDurationArray[0]), Converter.CastToInt(sDurationArray[1]), 0);
				}

				m_StartTime = GetControlValue("ebStartTime").ToString();
				if (m_StartTime == "")
				{
					m_StartTime = "00:00";
				}
				m_EndTime = GetControlValue("ebEndTime").ToString();
				if (m_EndTime == "")
				{
					m_EndTime = "23:59";
				}

				string[] sStartTime = m_StartTime.Split(new char[] { ':' });
				string[] sEndTime = m_EndTime.Split(new char[] { ':' });

				// Start must be strictly before end: hours are compared first and minutes only
				// when the hours match. "08:30" to "08:30" fails, while "08:30" to "09:00" passes.
				if ((Converter.CastToInt(sStartTime[0]) > Converter.CastToInt(sEndTime[0])) ||
						((Converter.CastToInt(sStartTime[0]) == Converter.CastToInt(sEndTime[0])) &&
							(Converter.CastToInt(sStartTime[1]) >= Converter.CastToInt(sEndTime[1]))))
				{
					SetValidationMessage("ebStartTime", GetLocalString("StartTimeBeforeEndTime"));
					bValid = false;
				}

				if (bValid)
				{
					SearchRange oSearchRange = GetControlValue("srDateRange") as SearchRange;

					if (oSearchRange != null)
					{
						// An empty from date means today and an empty to date means 30 days after
						// the start. Equal dates are widened to one day, because the availability
						// loops run once per whole day in the range and would otherwise run zero
						// times.
						if (((TextBox)oSearchRange[0]).Text == "")
						{
							m_StartDate = ServerApplication.GetDateToday();
						}
						else
						{
							m_StartDate = DateTime.Parse(((TextBox)oSearchRange[0]).Text.ToString());
						}

						if (((TextBox)oSearchRange[1]).Text == "")
						{
							m_EndDate = m_StartDate.AddDays(30);
						}
						else
						{
							m_EndDate = DateTime.Parse(((TextBox)oSearchRange[1]).Text.ToString());
						}

						if (m_EndDate == m_StartDate)
						{
							m_EndDate = m_StartDate.AddDays(1);
						}
					}
				}

				if (bValid)
				{
					if (m_ScheduleType.Length > 0)
					{
						// The resource type parked in m_sResourceID by InitView is moved into
						// place before the resource list page loads.
						m_sResourceType = m_sResourceID;

						result += base.SetViewPage(this.PagePath + "/ScheduleAvailPage.aspx");
					}
					else
					{
						result += base.SetViewPage(this.PagePath + "/SchedulePage2.aspx");
					}
				}
			}
			else
			{
				base.OpenMessageBox(GetLocalString("Invalid") + " " + GetLocalString(m_sWorkType));
			}

			return result;
		}

		/// <summary>
		/// Returns to the first page; the stored fields keep their values, so the user can change
		/// them and press Next again.
		/// </summary>
		public Result OnTablePrev()
		{
			Result result = Result.Success;

			m_CurrentUrl = "/ResourceSchedulePopup.aspx";

			result = base.SetViewPage(this.PagePath + "/ResourceSchedulePopup.aspx");

			return result;
		}

		/// <summary>
		/// Opens the work picker for the chosen work type. ResourcePopupClosed receives the number
		/// picked.
		/// </summary>
		public Result ResourcePopup()
		{
			Result result = Result.Success;

			string sWorkType = (string)GetControlValueContaining("ddbWorkType");

			result += base.CallChildApplet("Welririx.ResourcesManager.ScheduleWorkPopupApplet", new EventDelegate(ResourcePopupClosed), new object[] { m_sCurrentUser, sWorkType });

			return result;
		}

		public Result ResourcePopupClosed(params object[] parameters)
		{
			Result result = Result.Success;

			if (parameters != null && parameters.Length > 0)
			{
				// The first returned value is converted to an int and written into ebNumber; a
				// call with no values leaves the box unchanged.
				int work = Converter.CastToInt(parameters[0].ToString());
				result += SetControlValue("ebNumber", work);
			}

			return result;
		}

		/// <summary>
		/// Sets bValid to true only when the current user is tied to the work item of the given
		/// type; an unknown work type leaves it false. The returned Result carries load outcomes,
		/// so a failed lookup can leave bValid false with a failing result.
		/// </summary>
		public Result CheckWorkTypeWorkID(int iWorkID, string sWorkType, out bool bValid)
		{
			Result result = Result.Success;

			bValid = false;

			switch (sWorkType)
			{
				case "WorkOrder":
					IWorkOrder aWorkOrder = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
					aWorkOrder.WorkOrderNumber = iWorkID;
					result += aWorkOrder.Load();

					// For a work order, the first test is whether the current user is the
					// assignee. Next comes any manager row linking the user to the order, and last
					// a manager row for the order's group project.
					if (result.IsSuccess && !result.IsNoDataFound)
					{
						if (aWorkOrder.AssignedTo.EmployeeID == m_sCurrentUser)
						{
							bValid = true;
						}
					}

					if (!bValid)
					{
						IWorkOrderManagerCollection aWOMgrColl = (IWorkOrderManagerCollection)NewComponent("Welririx.ResourcesManager.WorkOrderManagerCollection");

						if (aWOMgrColl != null && result.IsSuccess)
						{
							DBOperativeCollection operWO = new DBOperativeCollection();
							operWO.Add(new IDOperativeByCommonID("ResourcesManager", "WorkOrderManager.WorkOrder", ComparisonOperator.EqualsTo, iWorkID));
							operWO.Add(new IDOperativeByCommonID("ResourcesManager", "WorkOrderManager.Manager.EmployeeID", ComparisonOperator.EqualsTo, m_sCurrentUser));

							result = aWOMgrColl.Load(operWO);

							if (result.IsSuccess && !result.IsNoDataFound)
							{
								// Finding any row at all marks the link as valid.
								foreach (IWorkOrderManager currWoMngr in aWOMgrColl)
								{
									bValid = true;
								}
							}
						}
					}

					if (!bValid)
					{
						// if this work order doesn't belong to the manager, still need to check on the group project manager
						int iGroupProjectKey = aWorkOrder.GroupProject.GroupProjectKey;

						IGroupProjectManager aGPMgr = (IGroupProjectManager)NewComponent("Welririx.ResourcesManager.GroupProjectManager");

						if (aGPMgr == null)
						{
							break;
						}

						DBOperativeCollection operGP = new DBOperativeCollection();
						operGP.Add(new IDOperativeByCommonID("ResourcesManager", "GroupProjectManager.GroupProject.GroupProjectKey", ComparisonOperator.EqualsTo, iGroupProjectKey));
						operGP.Add(new IDOperativeByCommonID("ResourcesManager", "GroupProjectManager.Manager.EmployeeID", ComparisonOperator.EqualsTo, m_sCurrentUser));

						result = aGPMgr.Load(operGP);

						if (result.IsSuccess && !result.IsNoDataFound)
						{
							bValid = true;
						}
					}
					break;

				// For a service request, the inspector counts first, then any manager row for that
				// request; a failed or empty load ends the check with bValid false.
				case "ServiceRequest":
					IServiceRequest aServiceRequest = (IServiceRequest)NewComponent("Welririx.CRM.ServiceRequest");

					aServiceRequest.ServiceRequestNumber = iWorkID;
					result += aServiceRequest.Load();

					if (!result.IsSuccess || result.IsNoDataFound)
					{
						break;
					}

					if (aServiceRequest.Inspector.EmployeeID == m_sCurrentUser)
					{
						bValid = true;
					}

					if (bValid)
					{
						break;
					}

					IServiceRequestManagerCollection aSRColl = (IServiceRequestManagerCollection)NewComponent("Welririx.ResourcesManager.ServiceRequestManagerCollection");

					if (aSRColl == null)
					{
						break;
					}

					{
					DBOperativeCollection operSR = new DBOperativeCollection();
					operSR.Add(new IDOperativeByCommonID("ResourcesManager", "ServiceRequestManager.Manager.EmployeeID", ComparisonOperator.EqualsTo, m_sCurrentUser));
					operSR.Add(new IDOperativeByCommonID("ResourcesManager", "ServiceRequestManager.ServiceRequest.ServiceRequestNumber", ComparisonOperator.EqualsTo, aServiceRequest.ServiceRequestNumber));

					result = aSRColl.Load(operSR);
					}

					if (!result.IsSuccess || result.IsNoDataFound)
					{
						break;
					}

					bValid = true;

					break;


				// For a group project, only a manager row linking the current user to the project
				// key counts.
				case "GroupProject":
					IGroupProjectManager aGroupProjectMgr = (IGroupProjectManager)NewComponent("Welririx.ResourcesManager.GroupProjectManager");

					DBOperativeCollection operGroupProject = new DBOperativeCollection();
					operGroupProject.Add(new IDOperativeByCommonID("ResourcesManager", "GroupProjectManager.Manager.EmployeeID", ComparisonOperator.EqualsTo, m_sCurrentUser));
					operGroupProject.Add(new IDOperativeByCommonID("ResourcesManager", "GroupProjectManager.GroupProject.GroupProjectKey", ComparisonOperator.EqualsTo, iWorkID));

					result += aGroupProjectMgr.Load(operGroupProject);

					if (result.IsSuccess && !result.IsNoDataFound)
					{
						bValid = true;
					}
					break;


				// Inspections are accepted without any lookup.
				case "Inspection":
					bValid = true;
					break;
			}

			return result;
		}

		/// <summary>
		/// Builds one employee's free time over the saved date range. Schedules are loaded that
		/// start on or after m_StartDate and finish by m_EndDate, and a bound is skipped when the
		/// date equals NullDefault.DateTimeDefault. For each day the shift periods from
		/// GetEmployeeAvailability are reduced by the schedules that start that day, and all the
		/// resulting periods go into one hashtable keyed by period start.
		/// </summary>
		public Result LoadEmployeeResourceAvailability(string sEmployeeID, out Hashtable htAvailability)
		{
			Result result = Result.Success;

			// look at schedulees available between start and end dates.
			DBOperativeCollection dbSchedOper = new DBOperativeCollection();
			IEmployeeScheduleCollection oSchedEmps = (IEmployeeScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.EmployeeScheduleCollection");
			if (oSchedEmps != null)
			{
				string sDBOperNS = "ResourcesManager.Scheduling";
				string sDBOperCol = "EmployeeSchedule.Employee.EmployeeID";
				dbSchedOper.Add(new IDOperativeByCommonID(sDBOperNS, sDBOperCol, ComparisonOperator.EqualsTo, sEmployeeID));
				sDBOperCol = "EmployeeSchedule.ScheduledStartDateTime";
				if (m_StartDate != NullDefault.DateTimeDefault)
					dbSchedOper.Add(new IDOperativeByCommonID(sDBOperNS, sDBOperCol, ComparisonOperator.GreaterThanEqualTo, m_StartDate));
				sDBOperCol = "EmployeeSchedule.ScheduledCompletionDateTime";
				if (m_EndDate != NullDefault.DateTimeDefault)
					dbSchedOper.Add(new IDOperativeByCommonID(sDBOperNS, sDBOperCol, ComparisonOperator.LessThanEqualTo, m_EndDate));

				result += oSchedEmps.Load(dbSchedOper);
			}

			// Get Employee Available time
			IAvailabilityCollection empAvails = (IAvailabilityCollection)NewComponent("Welririx.Resources.AvailabilityCollection");
			if (empAvails != null)
			{
				empAvails.Employee = sEmployeeID;
				result += empAvails.Load();
			}

			htAvailability = new Hashtable();

			// look at each day between the date range, update the available time
			Hashtable htTimeAvailable = new Hashtable();
			TimeSpan tsRange = (m_EndDate - m_StartDate);
			DateTime dtCal = m_StartDate;
			// The loop runs tsRange.Days times, so only whole days count and the end day is
			// excluded. A range from the 1st to the 4th covers the 1st, 2nd and 3rd.
			for (int iDay = 0; iDay < tsRange.Days; iDay++)
			{
				htTimeAvailable.Clear();

				result += GetEmployeeAvailability(dtCal, out htTimeAvailable, empAvails);

				foreach (IEmployeeSchedule oSchedEmp in oSchedEmps)
				{
					DateTime dtSchedStart = oSchedEmp.ScheduledStartDateTime;
					DateTime dtSchedEnd = oSchedEmp.ScheduledCompletionDateTime;

					// A leave entry blocks only its leave hours from its start, so leave starting
					// at 09:00 for 4 hours blocks 09:00 to 13:00.
					if (oSchedEmp.Source.ToString() == "EmployeeLeave")
					{
						dtSchedEnd = dtSchedStart.AddHours(oSchedEmp.EmployeeLeave.LeaveHours);
					}

					// A schedule affects only the day it starts on, so one that runs past midnight
					// does not reduce the next day.
					if (dtSchedStart.ToShortDateString() == dtCal.ToShortDateString())
					{
						result += UpdateAvailabilityDay(dtSchedStart, dtSchedEnd, ref htTimeAvailable);
					}
				}

				IDictionaryEnumerator aEnum = htTimeAvailable.GetEnumerator();
				while (aEnum.MoveNext())
				{
					// Keys are full DateTimes that include the date, so periods from different
					// days never collide; Hashtable.Add throws on an equal start within the
					// collected set.
					htAvailability.Add(aEnum.Key, aEnum.Value);
				}

				dtCal = dtCal.AddDays(1);
			}

			return result;
		}

		/// <summary>
		/// Same idea as the employee version, for one asset. The property path prefix of the
		/// schedule collection is chosen by resource type, and an unknown type leaves the
		/// collection null and returns an empty hashtable. Each day starts as the full m_StartTime
		/// to m_EndTime window and has schedules cut out of it.
		/// </summary>
		public Result LoadResourceAvailability(string sResourceType, string sResourceID, out Hashtable htAvailability)
		{
			Result result = Result.Success;

			// look at schedulees available between start and end dates.
			IComponentCollection oResourceColl = null;
			DBOperativeCollection dbSchedOper = new DBOperativeCollection();

			string sDBOperNS = "ResourcesManager.Scheduling";
			string sDBOperCol = "";
			switch (sResourceType)
			{
				case "Plant Equipment":
					IPlantEquipmentScheduleCollection oSchedPEqs = (IPlantEquipmentScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.PlantEquipmentScheduleCollection");
					if (oSchedPEqs == null)
					{
						break;
					}
					sDBOperCol = "PlantEquipmentSchedule";
					oResourceColl = oSchedPEqs;
					break;

				case "Fleet Equipment":
					IFleetEquipmentScheduleCollection oSchedFEqs = (IFleetEquipmentScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.FleetEquipmentScheduleCollection");
					if (oSchedFEqs == null)
					{
						break;
					}
					sDBOperCol = "FleetEquipmentSchedule";
					oResourceColl = oSchedFEqs;
					break;

				case "Vehicle":
					IVehicleScheduleCollection oSchedVehs = (IVehicleScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.VehicleScheduleCollection");
					if (oSchedVehs == null)
					{
						break;
					}
					sDBOperCol = "VehicleSchedule";
					oResourceColl = oSchedVehs;
					break;
			}

			// The asset is matched on its AssetKey, parsed from the resource ID text.
			dbSchedOper.Add(new IDOperativeByCommonID(sDBOperNS, sDBOperCol + ".Asset.AssetKey", ComparisonOperator.EqualsTo, Converter.CastToInt(sResourceID)));
			if (m_StartDate != NullDefault.DateTimeDefault)
				dbSchedOper.Add(new IDOperativeByCommonID(sDBOperNS, sDBOperCol + ".ScheduledStartDateTime", ComparisonOperator.GreaterThanEqualTo, m_StartDate));
			if (m_EndDate != NullDefault.DateTimeDefault)
				dbSchedOper.Add(new IDOperativeByCommonID(sDBOperNS, sDBOperCol + ".ScheduledCompletionDateTime", ComparisonOperator.LessThanEqualTo, m_EndDate));

			htAvailability = new Hashtable();

			// Get Availability from Resource Schedule Collection
			if (oResourceColl != null)
			{
				result += oResourceColl.Load(dbSchedOper);

				Hashtable htTimeAvailable = new Hashtable();

				TimeSpan tsRange = (m_EndDate - m_StartDate);

				DateTime dtCal = m_StartDate;
				DateTime dtRangeEnd = m_StartDate;
				DateTime dtEnd = m_StartDate;

				for (int iDay = 0; iDay < tsRange.Days; iDay++)
				{
					// For assets, each day starts as one free range from m_StartTime to m_EndTime,
					// and the schedules are cut out of it.
					dtCal = DateTime.Parse(dtCal.ToShortDateString() + " " + m_StartTime);
					dtRangeEnd = DateTime.Parse(dtCal.ToShortDateString() + " " + m_EndTime);

					htTimeAvailable.Clear();

					htTimeAvailable.Add(dtCal, dtRangeEnd);

					foreach (IComponent oSchedResource in oResourceColl)
					{
						DateTime dtSchedStart = (DateTime)oSchedResource.GetProperty("ScheduledStartDateTime");
						DateTime dtSchedEnd = (DateTime)oSchedResource.GetProperty("ScheduledCompletionDateTime");
						if (dtCal.ToShortDateString() == dtSchedStart.ToShortDateString())
						{
							result += UpdateAvailabilityDay(dtSchedStart, dtSchedEnd, ref htTimeAvailable);
						}
					}

					IDictionaryEnumerator aEnum = htTimeAvailable.GetEnumerator();
					while (aEnum.MoveNext())
					{
						htAvailability.Add(aEnum.Key, aEnum.Value);
					}

					dtCal = dtCal.AddDays(1);
				}
			}
			return result;
		}

		/// <summary>
		/// Removes the span of one schedule from every free period in htAvail. It walks a clone,
		/// because changing a Hashtable while enumerating it throws. Free 08:00 to 17:00 with a
		/// schedule from 10:00 to 12:00 becomes two periods, 08:00 to 10:00 and 12:00 to 17:00. A
		/// schedule that only touches a period's edge, such as 07:00 to 08:00 against a period
		/// starting at 08:00, leaves it unchanged.
		/// </summary>
		public Result UpdateAvailabilityDay(DateTime dtSchedStart, DateTime dtSchedEnd, ref Hashtable htAvail)
		{
			Result result = Result.Success;

			DateTime dtAvailStart, dtAvailEnd;

			Hashtable htAvailClone = (Hashtable)htAvail.Clone();
			IDictionaryEnumerator aEnum = htAvailClone.GetEnumerator();

			while (aEnum.MoveNext())
			{
				dtAvailStart = (DateTime)aEnum.Key;
				dtAvailEnd = (DateTime)aEnum.Value;

				if (dtSchedEnd < dtAvailStart || dtSchedStart > dtAvailEnd)
				{
					// do nothing, this schedule isn't in this time range
				}
				else if (dtSchedStart <= dtAvailStart && dtSchedEnd >= dtAvailEnd)
				{
					// schedule is within time range, remove entire time range
					htAvail.Remove(dtAvailStart);
				}
				else if (dtSchedStart > dtAvailStart && dtSchedEnd < dtAvailEnd)
				{
					// schedule is in the middle of this time, need to split up time range, remove entire time, reenter less time
					htAvail[dtAvailStart] = dtSchedStart;
					// The split adds a new period keyed by the schedule end, and Hashtable.Add
					// throws if a period already starts at that moment.
					htAvail.Add(dtSchedEnd, dtAvailEnd);
				}
				else if (dtSchedStart <= dtAvailStart && dtSchedEnd < dtAvailEnd && dtSchedEnd > dtAvailStart)
				{
					// schedule starts before time, ends half way through, remove entire time range, enter less time range
					htAvail.Remove(dtAvailStart);
					// The period is re-keyed, since its start is the hashtable key: 08:00 to 17:00
					// under a schedule from 07:00 to 10:00 becomes 10:00 to 17:00.
					htAvail.Add(dtSchedEnd, dtAvailEnd);
				}
				else if (dtSchedStart > dtAvailStart && dtSchedStart < dtSchedEnd && dtSchedEnd >= dtAvailEnd)
				{
					// schedule starts half way, ends after end time, shorten the time range.
					htAvail[dtAvailStart] = dtSchedStart;
				}
			}

			return result;
		}

		/// <summary>
		/// Returns one day's shift periods for an employee. The day name is mapped to 0 for Sunday
		/// through 6 for Saturday, and a shift counts when its DayOfWeek matches and its
		/// AlternatingWeekString is "All" or "This Week". Each shift's begin and end times are
		/// moved onto dtDay.
		/// </summary>
		public Result GetEmployeeAvailability(DateTime dtDay, out Hashtable htAvail, IAvailabilityCollection oAC)
		{
			Result result = Result.Success;

			string sDayOfWeek;
			int iDayOfWeek = 0;

			htAvail = new Hashtable();

			sDayOfWeek = dtDay.DayOfWeek.ToString();

			switch (sDayOfWeek)
			{
				case "Sunday":
					iDayOfWeek = 0;
					break;
				case "Monday":
					iDayOfWeek = 1;
					break;
				case "Tuesday":
					iDayOfWeek = 2;
					break;
				case "Wednesday":
					iDayOfWeek = 3;
					break;
				case "Thursday":
					iDayOfWeek = 4;
					break;
				case "Friday":
					iDayOfWeek = 5;
					break;
				case "Saturday":
					iDayOfWeek = 6;
					break;
			}

			foreach (IAvailability oAvail in oAC)
			{
				bool bInsert = false;

				if (oAvail.DayOfWeek == iDayOfWeek)
				{
					if (oAvail.AlternatingWeekString == "All" || oAvail.AlternatingWeekString == "This Week")
					{
						bInsert = true;
					}
				}

				if (bInsert)
				{
					// Only the time of day of each shift is kept, joined to dtDay's short date and
					// parsed back, so the text round trip depends on the current culture's short
					// formats.
					DateTime dtStart = DateTime.Parse(dtDay.ToShortDateString() + " " + oAvail.ShiftBeginTime.ToShortTimeString());
					DateTime dtEnd = DateTime.Parse(dtDay.ToShortDateString() + " " + oAvail.ShiftEndTime.ToShortTimeString());

					// Two matching shifts with the same start time would make Hashtable.Add throw.
					htAvail.Add(dtStart, dtEnd);
				}
			}

			return result;
		}

		/// <summary>
		/// Turns one resource's free periods into gdSchedules rows. Each period is clipped to the
		/// daily window and kept only if at least m_Duration remains. With a window of 08:00 to
		/// 17:00, a period from 07:00 to 12:00 becomes 08:00 to 12:00 and passes a 2-hour duration.
		/// Row keys run from 1 in hashtable enumeration order, which follows no date order.
		/// </summary>
		public Result FillGridResource(Hashtable htAvail)
		{
			Result result = Result.Success;

			DataTable oDataTable = new DataTable();
			oDataTable.Columns.Add("gcDate", System.Type.GetType("System.DateTime"));
			oDataTable.Columns.Add("gcStartTime", System.Type.GetType("System.DateTime"));
			oDataTable.Columns.Add("gcEndTime", System.Type.GetType("System.DateTime"));
			oDataTable.Columns.Add("gcKey", System.Type.GetType("System.Int32"));

			int iKey = 0;

			DateTime dtCurStart;
			DateTime dtCurEnd;

			DateTime dtNewStart;
			DateTime dtNewEnd;

			TimeSpan ts;

			IDictionaryEnumerator aEnum = htAvail.GetEnumerator();
			while (aEnum.MoveNext())
			{
				dtCurStart = (DateTime)aEnum.Key;
				dtCurEnd = (DateTime)aEnum.Value;

				dtNewStart = DateTime.Parse(dtCurStart.ToShortDateString() + " " + m_StartTime);
				dtNewEnd = DateTime.Parse(dtCurEnd.ToShortDateString() + " " + m_EndTime);

				if (dtCurStart < dtNewStart)
				{
					dtCurStart = dtNewStart;
				}

				if (dtCurEnd > dtNewEnd)
				{
					dtCurEnd = dtNewEnd;
				}

				// After clipping, a period lying wholly after the window ends up with its start
				// past the window end (18:00 to 20:00 becomes 18:00 to 17:00). A period wholly
				// before it ends before the window start, and both are skipped.
				if (dtCurStart > dtNewEnd)
				{
					continue;
				}

				if (dtCurEnd < dtNewStart)
				{
					continue;
				}

				ts = (dtCurEnd - dtCurStart);

				if (ts >= m_Duration)
				{
					iKey += 1;
					oDataTable.Rows.Add(new object[] { dtCurStart, dtCurStart, dtCurEnd, iKey });
				}
			}

			Grid gdSchedules = (Grid)this.FindControl("gdSchedules");
			if (gdSchedules != null)
			{
				result += gdSchedules.AddData(oDataTable);
			}

			return result;
		}

		/// <summary>
		/// Books the resource for the times now in ebFromTime and ebToTime, on the selected row's
		/// date. The schedule is created only when those times lie inside the row's free period.
		/// With a row from 08:00 to 12:00, a request from 09:00 to 11:00 is booked, while one from
		/// 11:00 to 13:00 does nothing and shows no message. After a successful booking the view
		/// closes with the resource type and ID.
		/// </summary>
		public Result OnScheduleResource()
		{
			Result result = Result.Success;

			if (ValidatePageControls())
			{
				GridState oGrid = (GridState)GetControlValue("gdSchedules");

				if (oGrid != null)
				{
					if (oGrid.SelectedRows.Count > 0)
					{
						DateTime dtDate = (DateTime)(oGrid.SelectedRows[0].Cells["gcDate"].Value);

						string sTimeStart = oGrid.SelectedRows[0].Cells["gcStartTime"].Value.ToString();
						string sTimeEnd = oGrid.SelectedRows[0].Cells["gcEndTime"].Value.ToString();

						if (m_ScheduleType.Length > 0)
						{
							// On the work-driven path the grid comes from FillGridResources, and
							// its gcNameKey cell gives the chosen resource; otherwise the resource
							// fixed by InitView is used.
							m_sResourceID = oGrid.SelectedRows[0].Cells["gcNameKey"].Value.ToString();
						}

						DateTime dtResTimeStart = (DateTime)oGrid.SelectedRows[0].Cells["gcStartTime"].Value;
						DateTime dtResTimeEnd = (DateTime)oGrid.SelectedRows[0].Cells["gcEndTime"].Value;

						// The row's date is joined with the start and end cells' times, so only
						// their time of day counts.
						dtResTimeStart = DateTime.Parse(dtDate.ToShortDateString() + " " + dtResTimeStart.ToShortTimeString());
						dtResTimeEnd = DateTime.Parse(dtDate.ToShortDateString() + " " + dtResTimeEnd.ToShortTimeString());

						sTimeStart = (string)GetControlValue("ebFromTime");
						sTimeEnd = (string)GetControlValue("ebToTime");

						DateTime dtStart = DateTime.Parse(dtDate.ToShortDateString() + " " + sTimeStart);
						DateTime dtEnd = DateTime.Parse(dtDate.ToShortDateString() + " " + sTimeEnd);

						string sWorkDesc = (string)GetControlValue("htmlWorkDesc");

						if (dtStart >= dtResTimeStart && dtEnd <= dtResTimeEnd)
						{
							IComponent oComp;
							IEmployeeSchedule oEmpSchedule;
							IFleetEquipmentSchedule oFleetEq;
							IPlantEquipmentSchedule oPlantEq;
							IVehicleSchedule oVeh;

							// For a resource type outside these four no schedule is created, and
							// with the result still successful the view closes anyway.
							switch (m_sResourceType)
							{
								case "Employee":
									oEmpSchedule = (IEmployeeSchedule)NewComponent("Welririx.ResourcesManager.Scheduling.EmployeeSchedule");
									oEmpSchedule.Employee.EmployeeID = m_sResourceID;
									oComp = oEmpSchedule;
									result += SetScheduledTimeAndWorkInformation(ref oComp, dtStart, dtEnd, sWorkDesc);
									oEmpSchedule = (IEmployeeSchedule)oComp;
									result += oEmpSchedule.AddEmployeeSchedule();
									break;
								case "Fleet Equipment":
									oFleetEq = (IFleetEquipmentSchedule)NewComponent("Welririx.ResourcesManager.Scheduling.FleetEquipmentSchedule");
									oFleetEq.Asset.AssetKey = Converter.CastToInt(m_sResourceID);
									oComp = oFleetEq;
									result += SetScheduledTimeAndWorkInformation(ref oComp, dtStart, dtEnd, sWorkDesc);
									oFleetEq = (IFleetEquipmentSchedule)oComp;
									result += oFleetEq.AddFleetEquipmentSchedule();
									break;
								case "Plant Equipment":
									oPlantEq = (IPlantEquipmentSchedule)NewComponent("Welririx.ResourcesManager.Scheduling.PlantEquipmentSchedule");
									oPlantEq.Asset.AssetKey = Converter.CastToInt(m_sResourceID);
									oComp = oPlantEq;
									result += SetScheduledTimeAndWorkInformation(ref oComp, dtStart, dtEnd, sWorkDesc);
									oPlantEq = (IPlantEquipmentSchedule)oComp;
									result += oPlantEq.AddPlantEquipmentSchedule();
									break;
								case "Vehicle":
									oVeh = (IVehicleSchedule)NewComponent("Welririx.ResourcesManager.Scheduling.VehicleSchedule");
									oVeh.Asset.AssetKey = Converter.CastToInt(m_sResourceID);
									oComp = oVeh;
									result += SetScheduledTimeAndWorkInformation(ref oComp, dtStart, dtEnd, sWorkDesc);
									oVeh = (IVehicleSchedule)oComp;
									result += oVeh.AddVehicleSchedule();
									break;
							}

							if (result.IsSuccess)
							{
								result += base.CloseView(m_sResourceType, m_sResourceID);
							}
						}
					}
					else
					{
						base.SetValidationMessage("gdSchedules", GetLocalString("SelectItemFromGrid"));
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Sets the time, description and work link on any schedule component by property name, so
		/// employee and asset schedules share one path. The link follows m_sWorkType, and any other
		/// value sets only times and description. The component is passed by reference, and callers
		/// cast it back to their own type before adding it.
		/// </summary>
		public Result SetScheduledTimeAndWorkInformation(ref IComponent oC, DateTime dtSchedStart, DateTime dtSchedEnd, string sWorkDescription)
		{
			Result result = Result.Success;

			result += oC.SetProperty("ScheduledStartDateTime", dtSchedStart);
			result += oC.SetProperty("ScheduledCompletionDateTime", dtSchedEnd);
			result += oC.SetProperty("WorkDescription", sWorkDescription);
			switch (m_sWorkType)
			{
				case "WorkOrder":
					result += oC.SetProperty("WorkOrder.WorkOrderNumber", m_iWorkNumber);
					result += oC.SetProperty("Source", ScheduleSource.WorkOrder);
					break;

				case "ServiceRequest":
					result += oC.SetProperty("ServiceRequestNumber.ServiceRequestNumber", m_iWorkNumber);
					result += oC.SetProperty("Source", ScheduleSource.ServiceRequest);
					break;

				case "GroupProject":
					result += oC.SetProperty("GroupProject.GroupProjectKey", m_iWorkNumber);
					result += oC.SetProperty("Source", ScheduleSource.GroupProject);
					break;

				case "Inspection":

					// The registered inspection is reloaded from m_CommonInspectionKey, and its
					// number and asset type go onto the schedule.
					IAssetInspection oInsp = (IAssetInspection)CompList.GetByID(rm_Inspection);
					oInsp.CommonInspectionKey = m_CommonInspectionKey;
					result += oInsp.Load();

					result += oC.SetProperty("Inspection", oInsp.InspectionNumber);
					ScheduleSource eSource = ScheduleSource.Inspection;
					result += oC.SetProperty("Source", eSource);
					result += oC.SetProperty("AssetType.AssetType", oInsp.AssetType.AssetType);
					break;

				default:
					break;
			}

			return result;
		}
		#endregion

		#region Pool and Resources

		/// <summary>
		/// Lists each employee the user manages with that employee's free periods, then fills the
		/// grid. m_sResourceType is replaced by the localized text for "Employee". Entries are
		/// keyed by employee ID, and each value is a list holding the name and an availability
		/// hashtable. Once the accumulated result fails, no further employees are added and the
		/// grid is not filled.
		/// </summary>
		public Result LoadEmployeesAvailable(string sCurrentUser)
		{
			Result result = Result.Success;

			Hashtable htTable = new Hashtable();

			result += base.LoadLocalString(ref m_sResourceType, "Employee");

			IEmployeeManagerCollection aEmpMgrColl = (IEmployeeManagerCollection)NewComponent("Welririx.ResourcesManager.EmployeeManagerCollection");

			if (aEmpMgrColl != null)
			{
				aEmpMgrColl.Manager = sCurrentUser;
				result += aEmpMgrColl.Load();

				if (result.IsSuccess)
				{
					foreach (IEmployeeManager aEMgr in aEmpMgrColl)
					{
						Hashtable htAvail;

						result += LoadEmployeeResourceAvailability(aEMgr.Employee.EmployeeID, out htAvail);

						ArrayList aList = new ArrayList();

						aList.Add(aEMgr.Employee.Name);
						aList.Add(htAvail);

						if (result.IsSuccess)
						{
							// A duplicate employee ID in the manager collection would make
							// Hashtable.Add throw.
							htTable.Add(aEMgr.Employee.EmployeeID, aList);
						}
					}
				}
			}


			if (result.IsSuccess)
			{
				result += FillGridResources(htTable);
			}

			return result;
		}

		/// <summary>
		/// Builds gdSchedules rows for many resources from a hashtable mapping each resource key to
		/// a list holding its name and its period hashtable. Periods are clipped and filtered as in
		/// FillGridResource. The gcNameKey column carries the resource key that OnScheduleResource
		/// books against.
		/// </summary>
		public Result FillGridResources(Hashtable htAvail)
		{
			Result result = Result.Success;

			DataTable dataTable = new DataTable();
			dataTable.Columns.Add("gcNameKey", System.Type.GetType("System.String"));
			dataTable.Columns.Add("gcName", System.Type.GetType("System.String"));
			dataTable.Columns.Add("gcDate", System.Type.GetType("System.DateTime"));
			dataTable.Columns.Add("gcStartTime", System.Type.GetType("System.DateTime"));
			dataTable.Columns.Add("gcEndTime", System.Type.GetType("System.DateTime"));
			dataTable.Columns.Add("gcKey", System.Type.GetType("System.Int32"));

			int iKey = 0;

			string sGcNameKey = "";
			string sGcName = "";

			DateTime dtCurStart;
			DateTime dtCurEnd;

			DateTime dtNewStart;
			DateTime dtNewEnd;


			TimeSpan ts = System.TimeSpan.MinValue;

			IDictionaryEnumerator primEnum = htAvail.GetEnumerator();
			while (primEnum.MoveNext())
			{
				sGcNameKey = primEnum.Key.ToString();

				ArrayList aList = (ArrayList)primEnum.Value;

				sGcName = aList[0].ToString();

				Hashtable htAvailSched = (Hashtable)aList[1];

				IDictionaryEnumerator aEnum = htAvailSched.GetEnumerator();

				while (aEnum.MoveNext())
				{
					dtCurStart = (DateTime)aEnum.Key;
					dtCurEnd = (DateTime)aEnum.Value;

					dtNewStart = DateTime.Parse(dtCurStart.ToShortDateString() + " " + m_StartTime);
					dtNewEnd = DateTime.Parse(dtCurEnd.ToShortDateString() + " " + m_EndTime);

					if (dtCurStart < dtNewStart)
					{
						dtCurStart = dtNewStart;
					}

					if (dtCurEnd > dtNewEnd)
					{
						dtCurEnd = dtNewEnd;
					}

					if (dtCurStart > dtNewEnd)
					{
						continue;
					}

					if (dtCurEnd < dtNewStart)
					{
						continue;
					}

					ts = (dtCurEnd - dtCurStart);

					if (ts >= m_Duration)
					{
						iKey += 1;
						dataTable.Rows.Add(new object[] { sGcNameKey, sGcName, dtCurStart, dtCurStart, dtCurEnd, iKey });
					}
				}
			}

			Grid gdSchedules = (Grid)this.FindControl("gdSchedules");
			if (gdSchedules != null)
			{
				result += gdSchedules.AddData(dataTable);
			}

			return result;
		}

		/// <summary>
		/// Asset version of LoadEmployeesAvailable: each managed fleet equipment, plant equipment
		/// or vehicle asset is keyed by its int AssetKey and paired with its ID and free periods.
		/// An unknown resource type gives an empty grid. The grid is filled whatever the result.
		/// </summary>
		public Result LoadResourcesAvailable()
		{
			Result result = Result.Success;

			Hashtable htTable = new Hashtable();

			switch (m_sResourceType)
			{
				case "Fleet Equipment":
					IFleetEquipmentManagerCollection aFEqMgrColl = (IFleetEquipmentManagerCollection)NewComponent("Welririx.ResourcesManager.FleetEquipmentManagerCollection");

					if (aFEqMgrColl != null)
					{
						aFEqMgrColl.Manager = m_sCurrentUser;
						result += aFEqMgrColl.Load();

						foreach (IFleetEquipmentManager fEMgr in aFEqMgrColl)
						{
							Hashtable htAvail;

							result += LoadResourceAvailability("Fleet Equipment", fEMgr.Asset.AssetKey.ToString(), out htAvail);

							ArrayList aList = new ArrayList();

							aList.Add(fEMgr.Asset.ID);
							aList.Add(htAvail);
							if (result.IsSuccess)
							{
								htTable.Add(fEMgr.Asset.AssetKey, aList);
							}
						}
					}
					break;

				case "Plant Equipment":
					IPlantEquipmentManagerCollection aPEqMgrColl = (IPlantEquipmentManagerCollection)NewComponent("Welririx.ResourcesManager.PlantEquipmentManagerCollection");

					if (aPEqMgrColl != null)
					{
						aPEqMgrColl.Manager = m_sCurrentUser;
						result += aPEqMgrColl.Load();

						foreach (IPlantEquipmentManager pEMgr in aPEqMgrColl)
						{
							Hashtable htAvail;
							result += LoadResourceAvailability("Plant Equipment", pEMgr.Asset.AssetKey.ToString(), out htAvail);

							ArrayList aList = new ArrayList();
							aList.Add(pEMgr.Asset.ID);
							aList.Add(htAvail);
							if (result.IsSuccess)
							{
								htTable.Add(pEMgr.Asset.AssetKey, aList);
							}
						}
					}
					break;

				case "Vehicle":
					IVehicleManagerCollection aVehMgrColl = (IVehicleManagerCollection)NewComponent("Welririx.ResourcesManager.VehicleManagerCollection");

					if (aVehMgrColl != null)
					{
						aVehMgrColl.Manager = m_sCurrentUser;
						result += aVehMgrColl.Load();
						foreach (IVehicleManager vehMgr in aVehMgrColl)
						{
							Hashtable htAvail;
							result += LoadResourceAvailability("Vehicle", vehMgr.Asset.AssetKey.ToString(), out htAvail);

							ArrayList aList = new ArrayList();
							aList.Add(vehMgr.Asset.ID);
							aList.Add(htAvail);
							if (result.IsSuccess)
							{
								htTable.Add(vehMgr.Asset.AssetKey, aList);
							}
						}
					}
					break;
			}

			result += FillGridResources(htTable);

			return result;
		}

		/// <summary>
		/// Fills the costing grid with every employee, plant, fleet and vehicle schedule booked
		/// against m_WorkOrderNumber. Each loaded collection appends its rows to the one
		/// twelve-column table through GetCostingData. Nothing is loaded unless a WorkOrder
		/// component is registered in CompList.
		/// </summary>
		public Result RuleSelectSchedules()
		{
			Result result = Result.Success;

			DataSet dsDBResult = new DataSet();
			dsDBResult.Tables.Add();
			dsDBResult.Tables[0].Columns.Add("gcOrdinal", System.Type.GetType("System.String"));
			dsDBResult.Tables[0].Columns.Add("gcTaskKey", System.Type.GetType("System.String"));
			dsDBResult.Tables[0].Columns.Add("gcUsageType", System.Type.GetType("System.String"));
			dsDBResult.Tables[0].Columns.Add("gcID", System.Type.GetType("System.String"));
			dsDBResult.Tables[0].Columns.Add("gcDescription", System.Type.GetType("System.String"));
			dsDBResult.Tables[0].Columns.Add("gcUnitType", System.Type.GetType("System.String"));
			dsDBResult.Tables[0].Columns.Add("gcJobClass", System.Type.GetType("System.String"));
			dsDBResult.Tables[0].Columns.Add("gcTotalUsage", System.Type.GetType("System.Double"));
			dsDBResult.Tables[0].Columns.Add("gcFromTime", System.Type.GetType("System.DateTime"));
			dsDBResult.Tables[0].Columns.Add("gcToTime", System.Type.GetType("System.DateTime"));
			dsDBResult.Tables[0].Columns.Add("gcIsCosted", System.Type.GetType("System.Boolean"));
			dsDBResult.Tables[0].Columns.Add("gcScheduleKey", System.Type.GetType("System.Int32"));


			IWorkOrder oWorkOrder = (IWorkOrder)CompList.GetByID("WorkOrder");

			if (oWorkOrder != null)
			{
				IEmployeeScheduleCollection oEmpScheds = (IEmployeeScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.EmployeeScheduleCollection");
				if (oEmpScheds != null)
				{
					oEmpScheds.WorkOrder = m_WorkOrderNumber;
					// The result is replaced by each load and costing call, so the value returned
					// reflects the calls made last.
					result = oEmpScheds.Load();
					if (result.IsSuccess && !result.IsNoDataFound)
					{
						result = oEmpScheds.GetCostingData(ref dsDBResult);
					}
				}

				IPlantEquipmentScheduleCollection oPLschedules = (IPlantEquipmentScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.PlantEquipmentScheduleCollection");

				if (oPLschedules != null)
				{
					oPLschedules.WorkOrder = m_WorkOrderNumber;
					result = oPLschedules.Load();
					if (result.IsSuccess && !result.IsNoDataFound)
					{
						result = oPLschedules.GetCostingData(ref dsDBResult);
					}
				}

				IFleetEquipmentScheduleCollection oFEschedules = (IFleetEquipmentScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.FleetEquipmentScheduleCollection");

				if (oFEschedules != null)
				{
					oFEschedules.WorkOrder = m_WorkOrderNumber;
					result = oFEschedules.Load();
					if (result.IsSuccess && !result.IsNoDataFound)
					{
						result = oFEschedules.GetCostingData(ref dsDBResult);
					}
				}

				IVehicleScheduleCollection oVschedules = (IVehicleScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.VehicleScheduleCollection");

				if (oVschedules != null)
				{
					oVschedules.WorkOrder = m_WorkOrderNumber;
					result = oVschedules.Load();
					if (result.IsSuccess && !result.IsNoDataFound)
					{
						result = oVschedules.GetCostingData(ref dsDBResult);
					}
				}
			}

			// The grid's state is tried first under its decorated name, and the control itself is
			// used only when no state is found.
			GridState oGrid = (GridState)GetControlValue(GetDecoratedName("gdSchedules"));

			if (oGrid != null)
			{
				if (dsDBResult != null && dsDBResult.Tables.Count > 0)
				{
					oGrid.AddData(dsDBResult.Tables[0], false);
				}
				else
				{
					oGrid.ClearData();
				}
			}
			else
			{
				Grid gdSchedules = (Grid)this.FindControl("gdSchedules");

				if (gdSchedules != null)
				{
					if (dsDBResult != null && dsDBResult.Tables.Count > 0)
					{
						gdSchedules.AddData(dsDBResult.Tables[0], false);
					}
					else
					{
						oGrid.ClearData();
					}
				}
			}

			return result;
		}

		#endregion
		#endregion
	}
}
