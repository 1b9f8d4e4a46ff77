<%@ Control Language="C#" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- An employee's weekly availability (CompList "Employee", its Availabilities); add and the key link open the
     Resources module's availability window; the row key is the availability key. --%>
<wx:Grid id="EmployeeAvailability_Grid1" runat="server" Title="Employee Availability" Bind="Employee.Availabilities" KeyColumn="gcAvailabilityKey"
    CanEdit="false" OnRowAddRuleId="OpenAvailabilityRule" OnRowDeleteRuleId="DeleteAvailabilityRule">
  <wx:GridColumn id="gcAvailabilityKey" runat="server" DisplayName="Availability" Bind="ResourceAvailabilityKey" Zoom="EditAvailabilityRule" ZoomColumn="gcAvailabilityKey" />
  <wx:GridColumn id="gcDayOfWeek" runat="server" DisplayName="Day (0 = Sunday)" Bind="DayOfWeek" />
  <wx:GridColumn id="gcWeek" runat="server" DisplayName="Weeks" Bind="AlternatingWeekString" />
  <wx:GridColumn id="gcShiftBegin" runat="server" DisplayName="Shift Begins" Bind="ShiftBeginTime" />
  <wx:GridColumn id="gcShiftEnd" runat="server" DisplayName="Shift Ends" Bind="ShiftEndTime" />
  <wx:GridColumn id="gcEffective" runat="server" DisplayName="Effective" Bind="EffectiveDate" />
  <wx:GridColumn id="gcExpire" runat="server" DisplayName="Expires" Bind="ExpireDate" />
</wx:Grid>
