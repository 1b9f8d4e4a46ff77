<%@ Control Language="C#" Inherits="Welririx.ResourcesManager.StockAreaPurchaseOrders" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- The open purchase-order lines of one part (CompList "PurchaseOrders", registered with the Materials Management licence). --%>
<wx:Grid id="gd_StockAreaPurchaseOrder" runat="server" Title="Purchase Orders" Bind="PurchaseOrders" CanAdd="false" CanEdit="false" CanDelete="false">
  <wx:GridColumn id="gc_PurchaseOrderNum" runat="server" DisplayName="Purchase Order" Bind="PurchaseOrder.ReferenceNumber" />
  <wx:GridColumn id="gc_ItemNum" runat="server" DisplayName="Line" Bind="LineItemKey" />
  <wx:GridColumn id="gc_QtyOrdered" runat="server" DisplayName="Ordered" Bind="QuantityOrdered" />
  <wx:GridColumn id="gc_QtyReceived" runat="server" DisplayName="Received" Bind="QuantityReceived" />
</wx:Grid>
