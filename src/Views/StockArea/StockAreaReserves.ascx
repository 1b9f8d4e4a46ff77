<%@ Control Language="C#" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- The reserves of one part in one stock area (CompList "ReservedTransaction"). --%>
<wx:Grid id="gdStockAreaReserves" runat="server" Title="Reserves" Bind="ReservedTransaction" CanAdd="false" CanEdit="false" CanDelete="false">
  <wx:GridColumn id="gcPartNumber" runat="server" DisplayName="Part" Bind="Part.PartNumber" />
  <wx:GridColumn id="gcQuantity" runat="server" DisplayName="Quantity" Bind="Quantity" />
  <wx:GridColumn id="gcWorkOrder" runat="server" DisplayName="Work Order" Bind="WorkOrder.WorkOrderNumber" />
  <wx:GridColumn id="gcReserveDate" runat="server" DisplayName="Reserved" Bind="ReserveDateTime" />
</wx:Grid>
