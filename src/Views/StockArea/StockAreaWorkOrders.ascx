<%@ Control Language="C#" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- The work orders that charged one part (CompList "PartWorkOrders", registered with the Materials Management licence). --%>
<wx:Grid id="gdStockAreaWorkOrders" runat="server" Title="Work Orders" Bind="PartWorkOrders" CanAdd="false" CanEdit="false" CanDelete="false">
  <wx:GridColumn id="gcWorkOrderNumber" runat="server" DisplayName="Work Order" Bind="WorkOrderNumber" />
  <wx:GridColumn id="gcDescription" runat="server" DisplayName="Description" Bind="Description" />
  <wx:GridColumn id="gcScheduled" runat="server" DisplayName="Scheduled" Bind="ScheduledDateTime" />
</wx:Grid>
