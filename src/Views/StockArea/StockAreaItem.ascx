<%@ Control Language="C#" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- One part of a stock area: the part (CompList "PartCatalog"), its stock in that area and every issue from that area
     (CompList "IssueTransCollection"). --%>
<wx:GroupBox id="gbPart" runat="server" GroupBoxTitle="Part">
  <wx:EditBox id="ebPartNumber" runat="server" LabelText="Part" Bind="PartCatalog.PartNumber" Enabled="false" />
  <wx:EditBox id="ebPartDescription" runat="server" LabelText="Description" Bind="PartCatalog.Description" Enabled="false" />
  <wx:EditBox id="ebClassification" runat="server" LabelText="Classification" Bind="PartCatalog.PartClassification.Code" Enabled="false" />
  <wx:EditBox id="ebUnit" runat="server" LabelText="Unit" Bind="PartCatalog.UnitOfMeasure" Enabled="false" />
</wx:GroupBox>
<wx:Grid id="gdStockInformation" runat="server" Title="Stock" Bind="PartCatalog.PartStockInformation" CanAdd="false" CanEdit="false" CanDelete="false">
  <wx:GridColumn id="gcStockArea" runat="server" DisplayName="Stock Area" Bind="StockArea.StockArea" />
  <wx:GridColumn id="gcQuantityOnHand" runat="server" DisplayName="On Hand" Bind="QuantityOnHand" />
</wx:Grid>
<wx:Grid id="gdIssueTransactions" runat="server" Title="Issues from the stock area" Bind="IssueTransCollection" CanAdd="false" CanEdit="false" CanDelete="false">
  <wx:GridColumn id="gcPartNumber" runat="server" DisplayName="Part" Bind="Part.PartNumber" />
  <wx:GridColumn id="gcQuantity" runat="server" DisplayName="Quantity" Bind="Quantity" />
  <wx:GridColumn id="gcWorkOrder" runat="server" DisplayName="Work Order" Bind="WorkOrder.WorkOrderNumber" />
  <wx:GridColumn id="gcGroupProject" runat="server" DisplayName="Group Project" Bind="GroupProject.GroupProjectKey" />
  <wx:GridColumn id="gcServiceRequest" runat="server" DisplayName="Service Request" Bind="ServiceRequestNumber.ServiceRequestNumber" />
  <wx:GridColumn id="gcTransactionDate" runat="server" DisplayName="Date" Bind="TransactionDateTime" />
</wx:Grid>
