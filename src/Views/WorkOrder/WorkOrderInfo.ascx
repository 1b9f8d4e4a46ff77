<%@ Control Language="C#" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- The supervisor's open work orders in the view window, or one group project's (CompList "WorkOrders"). --%>
<wx:Grid id="gdWorkOrder" runat="server" Title="Work Orders" Bind="WorkOrders" KeyColumn="gcWorkOrderNumber"
    OnRowAddRuleId="RuleAddWorkOrderList" OnRowDeleteRuleId="RuleDeleteWorkOrderList">
  <wx:GridColumn id="gcWorkOrderNumber" runat="server" DisplayName="Work Order" Bind="WorkOrderNumber" Zoom="GridOpenViewerRule" ZoomColumn="gcWorkOrderNumber" />
  <wx:GridColumn id="gcDescription" runat="server" DisplayName="Description" Bind="Description" />
  <wx:GridColumn id="gcScheduled" runat="server" DisplayName="Scheduled" Bind="ScheduledDateTime" />
  <wx:GridColumn id="gcAssignedTo" runat="server" DisplayName="Assigned To" Bind="AssignedTo.EmployeeID" />
  <wx:GridColumn id="gcMilestone" runat="server" DisplayName="Milestone" Bind="Milestone" />
  <wx:GridColumn id="gcGroupProject" runat="server" DisplayName="Group Project" Bind="GroupProject.ProjectDescription" />
</wx:Grid>
