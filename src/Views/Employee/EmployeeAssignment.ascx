<%@ Control Language="C#" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- An employee's schedules on the view date: all of them (gdSchedules, rows the browser hands to AddData, key gcScheduleKey)
     and those booked on work orders, group projects and service requests (CompList "EmpWorkOrderAssigned",
     "EmpGroupProjectAssigned", "EmpServiceRequestAssigned"; the row key is the schedule key). --%>
<wx:Grid id="gdSchedules" runat="server" Title="Employee Schedule" KeyColumn="gcScheduleKey" CanEdit="false"
    OnRowAddRuleId="RuleAddSchedule" OnRowDeleteRuleId="RuleDeleteSchedule">
  <wx:GridColumn id="gcScheduleKey" runat="server" DisplayName="Schedule" HideAlways="true" />
  <wx:GridColumn id="gcStartDate" runat="server" DisplayName="From" />
  <wx:GridColumn id="gcEndDate" runat="server" DisplayName="To" />
  <wx:GridColumn id="gcType" runat="server" DisplayName="Type" />
  <wx:GridColumn id="gcID" runat="server" DisplayName="Number" />
  <wx:GridColumn id="gcDescription" runat="server" DisplayName="Description" />
</wx:Grid>
<wx:Grid id="gd_WOAssigned" runat="server" Title="Work Orders" Bind="EmpWorkOrderAssigned" KeyColumn="gcScheduleKey" CanEdit="false"
    OnRowAddRuleId="RuleAddEmpWOSchedule" OnRowDeleteRuleId="RuleDelEmpSchedule">
  <wx:GridColumn id="gcScheduleKey" runat="server" DisplayName="Schedule" Bind="ScheduleKey" HideAlways="true" />
  <wx:GridColumn id="gcWorkOrder" runat="server" DisplayName="Work Order" Bind="WorkOrder.WorkOrderNumber" />
  <wx:GridColumn id="gcWODescription" runat="server" DisplayName="Work Order Description" Bind="WorkOrder.Description" />
  <wx:GridColumn id="gcStart" runat="server" DisplayName="From" Bind="ScheduledStartDateTime" />
  <wx:GridColumn id="gcEnd" runat="server" DisplayName="To" Bind="ScheduledCompletionDateTime" />
  <wx:GridColumn id="gcWorkDescription" runat="server" DisplayName="Work" Bind="WorkDescription" />
</wx:Grid>
<wx:Grid id="gd_GPAssigned" runat="server" Title="Group Projects" Bind="EmpGroupProjectAssigned" KeyColumn="gcScheduleKey" CanEdit="false"
    OnRowAddRuleId="RuleAddEmpGPSchedule" OnRowDeleteRuleId="RuleDelEmpSchedule">
  <wx:GridColumn id="gcScheduleKey" runat="server" DisplayName="Schedule" Bind="ScheduleKey" HideAlways="true" />
  <wx:GridColumn id="gcGroupProject" runat="server" DisplayName="Group Project" Bind="GroupProject.GroupProjectKey" />
  <wx:GridColumn id="gcGPDescription" runat="server" DisplayName="Project Description" Bind="GroupProject.ProjectDescription" />
  <wx:GridColumn id="gcStart" runat="server" DisplayName="From" Bind="ScheduledStartDateTime" />
  <wx:GridColumn id="gcEnd" runat="server" DisplayName="To" Bind="ScheduledCompletionDateTime" />
  <wx:GridColumn id="gcWorkDescription" runat="server" DisplayName="Work" Bind="WorkDescription" />
</wx:Grid>
<wx:Grid id="gd_SRAssigned" runat="server" Title="Service Requests" Bind="EmpServiceRequestAssigned" KeyColumn="gcScheduleKey" CanEdit="false"
    OnRowAddRuleId="RuleAddEmpSRSchedule" OnRowDeleteRuleId="RuleDelEmpSchedule">
  <wx:GridColumn id="gcScheduleKey" runat="server" DisplayName="Schedule" Bind="ScheduleKey" HideAlways="true" />
  <wx:GridColumn id="gcServiceRequest" runat="server" DisplayName="Service Request" Bind="ServiceRequestNumber.ServiceRequestNumber" />
  <wx:GridColumn id="gcSRDescription" runat="server" DisplayName="Request Description" Bind="ServiceRequestNumber.Description" />
  <wx:GridColumn id="gcStart" runat="server" DisplayName="From" Bind="ScheduledStartDateTime" />
  <wx:GridColumn id="gcEnd" runat="server" DisplayName="To" Bind="ScheduledCompletionDateTime" />
  <wx:GridColumn id="gcWorkDescription" runat="server" DisplayName="Work" Bind="WorkDescription" />
</wx:Grid>
