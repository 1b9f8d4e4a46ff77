<%@ Control Language="C#" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- The stock areas the supervisor manages (CompList "StockArea"); a row's key is the stock area key (RuleDeleteStockArea). --%>
<wx:Grid id="gdStockAreaInfo" runat="server" Title="Stock Areas" Bind="StockArea" KeyColumn="gcStockAreaKey"
    OnRowAddRuleId="RuleAddStockArea" OnRowDeleteRuleId="RuleDeleteStockArea">
  <wx:GridColumn id="gcStockArea" runat="server" DisplayName="Stock Area" Bind="StockArea" Zoom="GridOpenViewerRule" ZoomColumn="gcStockArea" />
  <wx:GridColumn id="gcDescription" runat="server" DisplayName="Description" Bind="Description" />
  <wx:GridColumn id="gcStockAreaKey" runat="server" DisplayName="Key" Bind="StockAreaKey" HideAlways="true" />
</wx:Grid>
