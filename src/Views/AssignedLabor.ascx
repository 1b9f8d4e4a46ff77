<%@ Control Language="C#" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- The employees scheduled on the chosen work order, group project, service request or inspection on the view date
     (CompList "EmployeeSchedules"); add schedules one more employee. --%>
<wx:Grid id="gEmpSchedule" runat="server" Title="Labor Assigned" Bind="EmployeeSchedules" KeyColumn="gcScheduleKey" CanEdit="false" CanDelete="false"
    OnRowAddRuleId="RuleAddAssignLabor">
  <wx:GridColumn id="gcScheduleKey" runat="server" DisplayName="Schedule" Bind="ScheduleKey" HideAlways="true" />
  <wx:GridColumn id="gcEmployeeID" runat="server" DisplayName="Employee ID" Bind="Employee.EmployeeID" />
  <wx:GridColumn id="gcName" runat="server" DisplayName="Name" Bind="Employee.Name" />
  <wx:GridColumn id="gcStart" runat="server" DisplayName="From" Bind="ScheduledStartDateTime" />
  <wx:GridColumn id="gcEnd" runat="server" DisplayName="To" Bind="ScheduledCompletionDateTime" />
  <wx:GridColumn id="gcWorkDescription" runat="server" DisplayName="Work" Bind="WorkDescription" />
</wx:Grid>
