<%@ Page Language="C#" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- Add a stock area to the list (StockAreaPopApplet): the area typed or found goes to CompList "StockAreaManager". --%>
<wx:GroupBox id="GroupBox1" runat="server" GroupBoxTitle="Stock Area">
  <wx:EditBox id="ebStockArea" runat="server" LabelText="Stock Area" Bind="StockAreaManager.StockArea.StockArea" Required="true" HasPopupButton="true" />
  <wx:NavigationBar id="NavigationBar1" runat="server">
    <wx:NavigationCommand id="cmdFind" runat="server" Text="Find stock area" RuleId="OpenStockAreaPopup" />
    <wx:NavigationCommand id="cmdAdd" runat="server" Text="Add to list" RuleId="UpdateStockAreaManagerRule" />
    <wx:NavigationCommand id="cmdCancel" runat="server" Text="Cancel" RuleId="UpdateCloseRule" />
  </wx:NavigationBar>
</wx:GroupBox>
