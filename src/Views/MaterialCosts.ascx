<%@ Control Language="C#" Inherits="Welririx.ResourcesManager.MaterialCosts" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- The day's material costs of the chosen work order, group project, service request or inspection (rows of the gcSummary table the browser hands to AddData); the row key is the cost ordinal (kind letter and cost key) --%>
<wx:Grid id="gd_MaterialCosts" runat="server" Title="Material Costs" KeyColumn="gcSummaryOrdinal" OnRowAddRuleId="RuleAddCosts" OnRowDeleteRuleId="RuleDeleteMaterialCost">
  <wx:GridColumn id="gcSummaryOrdinal" runat="server" DisplayName="Cost" Zoom="RuleUpdateCosts" ZoomColumn="gcSummaryOrdinal" />
  <wx:GridColumn id="gcSummaryChargeFrom" runat="server" DisplayName="Date" />
  <wx:GridColumn id="gcSummaryItem" runat="server" DisplayName="Part" />
  <wx:GridColumn id="gcSummaryDescription" runat="server" DisplayName="Description" />
  <wx:GridColumn id="gcSummaryUsage" runat="server" DisplayName="Quantity Used" />
  <wx:GridColumn id="gcSummaryUnits" runat="server" DisplayName="Unit" />
  <wx:GridColumn id="gcSummaryActivity" runat="server" DisplayName="Activity" />
  <wx:GridColumn id="gcSummaryTask" runat="server" DisplayName="Task" />
  <wx:GridColumn id="gcSummaryComments" runat="server" DisplayName="Comments" />
  <wx:GridColumn id="gcSummaryCostKey" runat="server" DisplayName="Cost Key" HideAlways="true" />
  <wx:GridColumn id="gcSummaryHistKey" runat="server" DisplayName="Work Order" HideAlways="true" />
  <wx:GridColumn id="gcSummaryTaskKey" runat="server" DisplayName="Task Key" HideAlways="true" />
</wx:Grid>
