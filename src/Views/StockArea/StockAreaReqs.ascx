<%@ Control Language="C#" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- The open requisitions of one part (CompList "Requisitions", registered with the Materials Management licence). --%>
<wx:Grid id="gdStockAreaRequisitions" runat="server" Title="Requisitions" Bind="Requisitions" CanAdd="false" CanEdit="false" CanDelete="false">
  <wx:GridColumn id="gcRequisition" runat="server" DisplayName="Requisition" Bind="RequisitionLine.Requisition.RequisitionKey" />
  <wx:GridColumn id="gcStatus" runat="server" DisplayName="Status" Bind="RequisitionLine.Requisition.RequisitionStatus" />
  <wx:GridColumn id="gcQuantity" runat="server" DisplayName="Quantity" Bind="RequisitionLine.Quantity" />
</wx:Grid>
