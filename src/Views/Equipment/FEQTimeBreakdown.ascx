<%@ Control Language="C#" Inherits="Welririx.ResourcesManager.EquipmentTimeBreakdown" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- Fleet equipment usage on the view date, charged to work orders, group projects and service requests (CompList
     "WOFeqCosts", "GPFeqCosts", "SRFeqCosts"); add opens the costs window for this unit. The row key is the cost key. --%>
<wx:Grid id="gd_WOTimeBreakdown" runat="server" Title="Work Orders" Bind="WOFeqCosts" KeyColumn="gcOrdinal" CanEdit="false" CanDelete="false"
    OnRowAddRuleId="RuleAddFeqTimeBK">
  <wx:GridColumn id="gcOrdinal" runat="server" DisplayName="Cost" Bind="CostKey" HideAlways="true" />
  <wx:GridColumn id="gcWorkOrder" runat="server" DisplayName="Work Order" Bind="WorkOrder.WorkOrderNumber" />
  <wx:GridColumn id="gcEquipID" runat="server" DisplayName="ID" Bind="EquipmentUnit.ID" />
  <wx:GridColumn id="gc_EquipType" runat="server" DisplayName="Type" Bind="EquipmentType.Code" />
  <wx:GridColumn id="gc_EquipUsage" runat="server" DisplayName="Usage" Bind="QuantityUsed" />
  <wx:GridColumn id="gc_EquipTimeBank" runat="server" DisplayName="From" Bind="ChargeDateTime" />
  <wx:GridColumn id="gcChargeTo" runat="server" DisplayName="To" Bind="ChargeDateTimeEnd" />
  <wx:GridColumn id="gcDescription" runat="server" DisplayName="Comments" Bind="Comments" />
</wx:Grid>
<wx:Grid id="gd_GPTimeBreakdown" runat="server" Title="Group Projects" Bind="GPFeqCosts" KeyColumn="gcOrdinal" CanEdit="false" CanDelete="false"
    OnRowAddRuleId="RuleAddGPFeqTimeBK">
  <wx:GridColumn id="gcOrdinal" runat="server" DisplayName="Cost" Bind="CostKey" HideAlways="true" />
  <wx:GridColumn id="gcGroupProject" runat="server" DisplayName="Group Project" Bind="GroupProject.GroupProjectKey" />
  <wx:GridColumn id="gcEquipID" runat="server" DisplayName="ID" Bind="EquipmentUnit.ID" />
  <wx:GridColumn id="gc_EquipType" runat="server" DisplayName="Type" Bind="EquipmentType.Code" />
  <wx:GridColumn id="gc_EquipUsage" runat="server" DisplayName="Usage" Bind="QuantityUsed" />
  <wx:GridColumn id="gc_EquipTimeBank" runat="server" DisplayName="From" Bind="ChargeDateTime" />
  <wx:GridColumn id="gcChargeTo" runat="server" DisplayName="To" Bind="ChargeDateTimeEnd" />
  <wx:GridColumn id="gcDescription" runat="server" DisplayName="Comments" Bind="Comments" />
</wx:Grid>
<wx:Grid id="gd_SRTimeBreakdown" runat="server" Title="Service Requests" Bind="SRFeqCosts" KeyColumn="gcOrdinal" CanEdit="false" CanDelete="false"
    OnRowAddRuleId="RuleAddSRFeqTimeBK">
  <wx:GridColumn id="gcOrdinal" runat="server" DisplayName="Cost" Bind="CostKey" HideAlways="true" />
  <wx:GridColumn id="gcServiceRequest" runat="server" DisplayName="Service Request" Bind="ServiceRequest.ServiceRequestNumber" />
  <wx:GridColumn id="gcEquipID" runat="server" DisplayName="ID" Bind="EquipmentUnit.ID" />
  <wx:GridColumn id="gc_EquipType" runat="server" DisplayName="Type" Bind="EquipmentType.Code" />
  <wx:GridColumn id="gc_EquipUsage" runat="server" DisplayName="Usage" Bind="QuantityUsed" />
  <wx:GridColumn id="gc_EquipTimeBank" runat="server" DisplayName="From" Bind="ChargeDateTimeStart" />
  <wx:GridColumn id="gcChargeTo" runat="server" DisplayName="To" Bind="ChargeDateTimeEnd" />
  <wx:GridColumn id="gcDescription" runat="server" DisplayName="Comments" Bind="Comments" />
</wx:Grid>
