<%@ Control Language="C#" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- Fleet equipment scheduled on the chosen work order, group project, service request or inspection on the view date
     (CompList "FleetEqSchedules"); add schedules one more. --%>
<wx:Grid id="gFeqSchedule" runat="server" Title="Assigned" Bind="FleetEqSchedules" KeyColumn="gcScheduleKey" CanEdit="false" CanDelete="false"
    OnRowAddRuleId="RuleAddAssignEquipSchedules">
  <wx:GridColumn id="gcScheduleKey" runat="server" DisplayName="Schedule" Bind="ScheduleKey" HideAlways="true" />
  <wx:GridColumn id="gcEquipID" runat="server" DisplayName="ID" Bind="Asset.ID" />
  <wx:GridColumn id="gcUnitDesc" runat="server" DisplayName="Description" Bind="Asset.UnitDesc" />
  <wx:GridColumn id="gcStart" runat="server" DisplayName="From" Bind="ScheduledStartDateTime" />
  <wx:GridColumn id="gcEnd" runat="server" DisplayName="To" Bind="ScheduledCompletionDateTime" />
  <wx:GridColumn id="gcWorkDescription" runat="server" DisplayName="Work" Bind="WorkDescription" />
</wx:Grid>
