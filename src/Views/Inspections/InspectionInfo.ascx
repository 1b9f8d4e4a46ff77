<%@ Control Language="C#" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- The open inspections assigned to the supervisor (CompList "Inspections"); a row's key is the common inspection key. --%>
<wx:Grid id="gdInspections" runat="server" Title="Inspections" Bind="Inspections" KeyColumn="gcCommonInspectionKey"
    OnRowAddRuleId="OnAddListRule" OnRowDeleteRuleId="OnDeleteInspection">
  <wx:GridColumn id="gcInspectionNumber" runat="server" DisplayName="Inspection" Bind="InspectionNumber" Zoom="GridOpenViewerRule" ZoomColumn="gcCommonInspectionKey" />
  <wx:GridColumn id="gcInspectionType" runat="server" DisplayName="Type" Bind="InspectionType" />
  <wx:GridColumn id="gcAssetType" runat="server" DisplayName="Asset Type" Bind="AssetType.Description" />
  <wx:GridColumn id="gcScheduled" runat="server" DisplayName="Scheduled" Bind="ScheduledDateTime" />
  <wx:GridColumn id="gcCommonInspectionKey" runat="server" DisplayName="Key" Bind="CommonInspectionKey" HideAlways="true" />
</wx:Grid>
