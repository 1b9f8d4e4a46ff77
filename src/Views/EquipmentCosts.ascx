<%@ Control Language="C#" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- The day's fleet equipment, plant equipment or vehicle costs of the chosen work order, group project, service request or inspection (rows of the gcSummary table the browser hands to AddData); the row key is the cost ordinal (kind letter and cost key) --%>
<wx:Grid id="gd_EquipCosts" runat="server" Title="Equipment Costs" KeyColumn="gcSummaryOrdinal" OnRowAddRuleId="RuleAddCosts" OnRowDeleteRuleId="RuleDeleteEquipCost">
  <wx:GridColumn id="gcSummaryOrdinal" runat="server" DisplayName="Cost" Zoom="RuleUpdateCosts" ZoomColumn="gcSummaryOrdinal" />
  <wx:GridColumn id="gcSummaryChargeFrom" runat="server" DisplayName="Charge From" />
  <wx:GridColumn id="gcSummaryChargeEnd" runat="server" DisplayName="Charge To" />
  <wx:GridColumn id="gcSummaryItem" runat="server" DisplayName="Equipment" />
  <wx:GridColumn id="gcSummaryDescription" runat="server" DisplayName="Description" />
  <wx:GridColumn id="gcSummaryUsage" runat="server" DisplayName="Quantity Used" />
  <wx:GridColumn id="gcSummaryUnits" runat="server" DisplayName="Units" />
  <wx:GridColumn id="gcSummaryActivity" runat="server" DisplayName="Activity" />
  <wx:GridColumn id="gcSummaryTask" runat="server" DisplayName="Task" />
  <wx:GridColumn id="gcSummaryComments" runat="server" DisplayName="Comments" />
  <wx:GridColumn id="gcSummaryCostKey" runat="server" DisplayName="Cost Key" HideAlways="true" />
  <wx:GridColumn id="gcSummaryHistKey" runat="server" DisplayName="Work Order" HideAlways="true" />
  <wx:GridColumn id="gcSummaryTaskKey" runat="server" DisplayName="Task Key" HideAlways="true" />
</wx:Grid>
