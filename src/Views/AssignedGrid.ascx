<%@ Control Language="C#" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- A piece of equipment's schedules on the view date: all of them (gdSchedules) and those booked on work orders,
     group projects and service requests (gd_WOAssigned, gd_GPAssigned, gd_SRAssigned). Every grid's rows are
     tables the browser hands to AddData; the row key is the schedule key. --%>
<wx:Grid id="gdSchedules" runat="server" Title="Schedule" KeyColumn="gcScheduleKey" CanEdit="false"
    OnRowAddRuleId="RuleAddSchedule" OnRowDeleteRuleId="RuleDeleteSchedule">
  <wx:GridColumn id="gcScheduleKey" runat="server" DisplayName="Schedule" HideAlways="true" />
  <wx:GridColumn id="gcStartDate" runat="server" DisplayName="From" />
  <wx:GridColumn id="gcEndDate" runat="server" DisplayName="To" />
  <wx:GridColumn id="gcType" runat="server" DisplayName="Type" />
  <wx:GridColumn id="gcID" runat="server" DisplayName="Number" />
  <wx:GridColumn id="gcDescription" runat="server" DisplayName="Description" />
</wx:Grid>
<wx:Grid id="gd_WOAssigned" runat="server" Title="Work Orders" KeyColumn="gcScheduleKey" CanEdit="false"
    OnRowAddRuleId="RuleAddEquipWOSchedule" OnRowDeleteRuleId="RuleDelEquipSchedule">
  <wx:GridColumn id="gcScheduleKey" runat="server" DisplayName="Schedule" HideAlways="true" />
  <wx:GridColumn id="gcID" runat="server" DisplayName="Work Order" />
  <wx:GridColumn id="gcStartDate" runat="server" DisplayName="From" />
  <wx:GridColumn id="gcEndDate" runat="server" DisplayName="To" />
  <wx:GridColumn id="gcDescription" runat="server" DisplayName="Work" />
</wx:Grid>
<wx:Grid id="gd_GPAssigned" runat="server" Title="Group Projects" KeyColumn="gcScheduleKey" CanEdit="false"
    OnRowAddRuleId="RuleAddEquipGPSchedule" OnRowDeleteRuleId="RuleDelEquipSchedule">
  <wx:GridColumn id="gcScheduleKey" runat="server" DisplayName="Schedule" HideAlways="true" />
  <wx:GridColumn id="gcID" runat="server" DisplayName="Group Project" />
  <wx:GridColumn id="gcStartDate" runat="server" DisplayName="From" />
  <wx:GridColumn id="gcEndDate" runat="server" DisplayName="To" />
  <wx:GridColumn id="gcDescription" runat="server" DisplayName="Work" />
</wx:Grid>
<wx:Grid id="gd_SRAssigned" runat="server" Title="Service Requests" KeyColumn="gcScheduleKey" CanEdit="false"
    OnRowAddRuleId="RuleAddEquipSRSchedule" OnRowDeleteRuleId="RuleDelEquipSchedule">
  <wx:GridColumn id="gcScheduleKey" runat="server" DisplayName="Schedule" HideAlways="true" />
  <wx:GridColumn id="gcID" runat="server" DisplayName="Service Request" />
  <wx:GridColumn id="gcStartDate" runat="server" DisplayName="From" />
  <wx:GridColumn id="gcEndDate" runat="server" DisplayName="To" />
  <wx:GridColumn id="gcDescription" runat="server" DisplayName="Work" />
</wx:Grid>
