/*
 * Adds or edits employee leave and "other" labor cost records from a popup window, and adds a
 * schedule entry for each new record. SetDefaultValues registers one leave and one other component
 * in CompList under fixed bind IDs, and every later method looks them up by those IDs. InitView
 * opens the matching popup page and either stamps the employee ID on both components or loads an
 * existing cost record by its key. The two Add methods then either update that loaded record or
 * split a new entry into one cost record per day, each with its own schedule entry, and close the
 * view on success.
 */
using System;
using System.Web.UI;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;
using Welririx.ResourcesManager.Scheduling;

namespace Welririx.ResourcesManager
{
	/// <summary>
	/// Summary description for EmployeeAddLeaveOtherApplet.
	/// </summary>
	public class EmployeeAddLeaveOtherApplet : ChildVisualApplet
	{
		/// <summary>
		/// Bind IDs under which the leave and other components are stored in CompList;
		/// SetDefaultValues registers them and every lookup in this class uses the same IDs.
		/// </summary>
		private string m_EmployeeLeaveBind = "EmployeeLeave";
		private string m_EmployeeOtherBind = "EmployeeOther";
		
		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;
			result += base.SetDefaultValues();

			// CompList is cleared first, so a repeated call leaves exactly these two components
			// registered.
			result += this.CompList.Clear();
			this.CompList.Add("Welririx.Resources.EmployeeLeave", m_EmployeeLeaveBind);
			this.CompList.Add("Welririx.Resources.EmployeeOther", m_EmployeeOtherBind);

			return result;
		}

		/// <summary>
		/// New-entry path: both components get the employee ID whichever page is opened, and an
		/// addType matching neither case still sets the IDs but opens no window.
		/// </summary>
		public Result InitView(string sEmployeeID, string addType)
		{
			Result result = Result.Success;

			switch (addType)
			{
				case "Employee Leave" :
					result += OpenWindow(PagePath + "/Employee/CostAddEmployeeLeave.aspx", 640, 516);
					break;
				case "Employee Other" :
					result += OpenWindow(PagePath + "/Employee/CostAddEmployeeOther.aspx", 640, 516);
					break;
			}

			IEmployeeLeave employeeLeave = (IEmployeeLeave) this.CompList.GetByID(m_EmployeeLeaveBind);
			employeeLeave.Employee.EmployeeID = sEmployeeID;

			IEmployeeOther employeeOther = (IEmployeeOther) this.CompList.GetByID(m_EmployeeOtherBind);
			employeeOther.Employee.EmployeeID = sEmployeeID;


			return result;
		}
		/// <summary>
		/// Edit path: only the component for the chosen type gets the cost key and is loaded, so a
		/// later save sees a CostKey above 1 and takes the update branch.
		/// </summary>
		public Result InitView(int iCostKey, string addType)
		{
			Result result = Result.Success;

			switch (addType)
			{
				case "Employee Leave" :
					result += OpenWindow(PagePath + "/Employee/CostAddEmployeeLeave.aspx", 640, 516);
					IEmployeeLeave employeeLeave = (IEmployeeLeave) this.CompList.GetByID(m_EmployeeLeaveBind);
					employeeLeave.CostKey = iCostKey;
					result += employeeLeave.Load();
					break;
				case "Employee Other" :
					result += OpenWindow(PagePath + "/Employee/CostAddEmployeeOther.aspx", 640, 516);
					IEmployeeOther employeeOther = (IEmployeeOther) this.CompList.GetByID(m_EmployeeOtherBind);
					employeeOther.CostKey = iCostKey;
					result += employeeOther.Load();
					break;
			}

			return result;
		}

		public Result AddEmployeeOtherLaborUsage()
		{
			Result result = Result.Success;

			//======================================================
			// Populate employee schedule for the EmployeeOther 
			//======================================================
			if (this.ValidatePageControls())
			{
				// Saving goes ahead only when child validation succeeds with severity None, so a
				// successful result that still carries a warning also stops the save.
				result += this.ValidateChildApplets();
				if (result.IsSuccess)
				{
					if (result.Severity == ResultSeverity.None)
					{
						IEmployeeOther employeeOther = (IEmployeeOther)this.CompList.GetByID(m_EmployeeOtherBind);
						if (employeeOther != null)
						{
							// An end left at the null default with a real start becomes equal to
							// the start, making the entry a single day.
							if (employeeOther.ChargeDateTimeEnd.Date == NullDefault.DateTimeDefault)
							{
								if (employeeOther.ChargeDateTime.Date > NullDefault.DateTimeDefault)
								{
									employeeOther.ChargeDateTimeEnd = employeeOther.ChargeDateTime;
								}
							}
							// A key above 1 means an existing record loaded by InitView(int),
							// which is updated in place instead of being split.
							if (employeeOther.CostKey > 1)
							{
								result += employeeOther.UpdateCost();
							}
							else
							{
								// One day is added to the end so the last day counts: a start on
								// day 1 at 08:00 and an end on day 3 at 16:00 give 3 days 8 hours,
								// so Days is 3.
								TimeSpan tsChargeSpan = employeeOther.ChargeDateTimeEnd.AddDays(1) - employeeOther.ChargeDateTime;
								System.DateTime[] chargeDates;
								// The GetDays result replaces the accumulated result, so the
								// success checks in the loop see GetDays and AddCost outcomes
								// only.
								result = Welririx.Core.DateUtils.GetDays(out chargeDates, employeeOther.ChargeDateTime, 0, tsChargeSpan.Days, false, true, true, this.CurrentUser);

								foreach (DateTime dt in chargeDates)
								{
									IEmployeeOther newEmployeeOther = (IEmployeeOther)this.NewComponent("Welririx.Resources.EmployeeOther");
									if (newEmployeeOther != null)
									{
										newEmployeeOther.Employee.EmployeeID = employeeOther.Employee.EmployeeID;
										newEmployeeOther.Rate = employeeOther.Rate;
										newEmployeeOther.PayType.Code = employeeOther.PayType.Code;
										newEmployeeOther.JobClassification.Code = employeeOther.JobClassification.Code;
										newEmployeeOther.Comments = employeeOther.Comments;
										// Total hours are spread evenly over the returned days,
										// for example 24 hours over 3 dates gives 8 per record;
										// with no dates the loop never runs and nothing is added.
										newEmployeeOther.WorkHours = employeeOther.WorkHours / chargeDates.Length;
										// Each record takes its date from the returned day and its
										// time of day from the original start and end, so a 08:00
										// to 16:00 entry repeats those hours on every day.
										newEmployeeOther.ChargeDateTime = new DateTime(dt.Year, dt.Month, dt.Day, employeeOther.ChargeDateTime.Hour, employeeOther.ChargeDateTime.Minute, employeeOther.ChargeDateTime.Second);
										newEmployeeOther.ChargeDateTimeEnd = new DateTime(dt.Year, dt.Month, dt.Day, employeeOther.ChargeDateTimeEnd.Hour, employeeOther.ChargeDateTimeEnd.Minute, employeeOther.ChargeDateTimeEnd.Second);
										newEmployeeOther.LaborType.Code = employeeOther.LaborType.Code;
										newEmployeeOther.DestBudgetNumber.Code = employeeOther.DestBudgetNumber.Code;
										newEmployeeOther.SourceBudgetNumber.Code = employeeOther.SourceBudgetNumber.Code;
										result += newEmployeeOther.AddCost();
									}

									if (result.IsSuccess)
									{
										// The schedule entry is linked through the CostKey read
										// from the record after AddCost, and its times match that
										// record's start and end.
										IEmployeeSchedule employeeSchedule = (IEmployeeSchedule)this.NewComponent("Welririx.ResourcesManager.Scheduling.EmployeeSchedule");
										if (employeeSchedule != null)
										{
											employeeSchedule.EmployeeOther.CostKey = newEmployeeOther.CostKey;
											employeeSchedule.Source = ScheduleSource.EmployeeOther;
											employeeSchedule.Employee.EmployeeID = employeeOther.Employee.EmployeeID;
											employeeSchedule.ScheduledStartDateTime = newEmployeeOther.ChargeDateTime;
											employeeSchedule.ScheduledCompletionDateTime = newEmployeeOther.ChargeDateTimeEnd;

											result += employeeSchedule.AddEmployeeSchedule();
										}
									}
								}
							}
							//-- Close the view
							if (result.IsSuccess)
								result += this.CloseView();
						}
					}
				}
			}
			return result;
		}


		public Result AddEmployeeLeaveLaborUsage()
		{
			Result result = Result.Success;
			//======================================================
			// Populate employee schedule for the EmployeeLeave 
			//======================================================
			if (this.ValidatePageControls())
			{
				result += this.ValidateChildApplets();
				if (result.IsSuccess)
				{
					if (result.Severity == ResultSeverity.None)
					{
						// Same flow as AddEmployeeOtherLaborUsage, using leave dates, leave hours
						// and leave type and no labor type.
						IEmployeeLeave employeeLeave = (IEmployeeLeave) this.CompList.GetByID(m_EmployeeLeaveBind);
						if (employeeLeave != null)	
						{
							if (employeeLeave.LeaveDateTimeEnd.Date == NullDefault.DateTimeDefault)
							{
								if (employeeLeave.LeaveDateTime.Date > NullDefault.DateTimeDefault)
								{
									employeeLeave.LeaveDateTimeEnd = employeeLeave.LeaveDateTime;
								}
							}
							if (employeeLeave.CostKey > 1)
							{
								result += employeeLeave.UpdateCost();
							}
							else
							{
								// Whole days between start and end plus one, as in the other-labor
								// method, for example day 1 to day 3 gives 3.
								TimeSpan tsLeaveSpan = employeeLeave.LeaveDateTimeEnd.AddDays(1) - employeeLeave.LeaveDateTime;
								System.DateTime[] chargeDates;
								result = Welririx.Core.DateUtils.GetDays(out chargeDates, employeeLeave.LeaveDateTime, 0, tsLeaveSpan.Days, false, true, true, this.CurrentUser);

								foreach (DateTime dt in chargeDates)
								{
									IEmployeeLeave newEmployeeLeave = (IEmployeeLeave)this.NewComponent("Welririx.Resources.EmployeeLeave");
									if (newEmployeeLeave != null)
									{
										newEmployeeLeave.Employee.EmployeeID = employeeLeave.Employee.EmployeeID;
										newEmployeeLeave.Rate = employeeLeave.Rate;
										newEmployeeLeave.LeaveType.Code = employeeLeave.LeaveType.Code;
										newEmployeeLeave.JobClassification.Code = employeeLeave.JobClassification.Code;
										newEmployeeLeave.Comments = employeeLeave.Comments;
										// Leave hours are divided evenly across the dates, one
										// leave record per date.
										newEmployeeLeave.LeaveHours = employeeLeave.LeaveHours / chargeDates.Length;
										newEmployeeLeave.LeaveDateTime = new DateTime(dt.Year, dt.Month, dt.Day, employeeLeave.LeaveDateTime.Hour, employeeLeave.LeaveDateTime.Minute, employeeLeave.LeaveDateTime.Second);
										newEmployeeLeave.LeaveDateTimeEnd = new DateTime(dt.Year, dt.Month, dt.Day, employeeLeave.LeaveDateTimeEnd.Hour, employeeLeave.LeaveDateTimeEnd.Minute, employeeLeave.LeaveDateTimeEnd.Second);
										newEmployeeLeave.DestBudgetNumber.Code = employeeLeave.DestBudgetNumber.Code;
										newEmployeeLeave.SourceBudgetNumber.Code = employeeLeave.SourceBudgetNumber.Code;
										result += newEmployeeLeave.AddCost();
									}

									if (result.IsSuccess)
									{
										IEmployeeSchedule employeeSchedule = (IEmployeeSchedule)this.NewComponent("Welririx.ResourcesManager.Scheduling.EmployeeSchedule");
										if (employeeSchedule != null)
										{
											employeeSchedule.EmployeeLeave.CostKey = newEmployeeLeave.CostKey;
											employeeSchedule.Source = ScheduleSource.EmployeeLeave;
											employeeSchedule.Employee.EmployeeID = employeeLeave.Employee.EmployeeID;
											employeeSchedule.ScheduledStartDateTime = newEmployeeLeave.LeaveDateTime;
											employeeSchedule.ScheduledCompletionDateTime = newEmployeeLeave.LeaveDateTimeEnd;
											result += employeeSchedule.AddEmployeeSchedule();
										}
									}
								}
								
							}
							//-- Close the view
							if (result.IsSuccess)
								result += this.CloseView();
						}
					}
				}
			}
			return result;
		}
	}
}
