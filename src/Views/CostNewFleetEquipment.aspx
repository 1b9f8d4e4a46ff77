<%@ Page Language="C#" Inherits="Welririx.ResourcesManager.CostNewFleetEquipment" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- Fleet Equipment Cost of Welririx.ResourcesManager.WorkOrderAddCostsApplet (CompList "FleetEquipmentCost"); Save runs the rule below. --%>
<wx:GroupBox id="GroupBox1" runat="server" GroupBoxTitle="Fleet Equipment Cost">
  <wx:EditBox id="ebWorkOrder" runat="server" LabelText="Work Order" Bind="FleetEquipmentCost.WorkOrder.WorkOrderNumber" DataType="Integer" Enabled="false" />
  <wx:EditBox id="ebEquipment" runat="server" LabelText="Equipment" Bind="FleetEquipmentCost.EquipmentUnit.ID" />
  <wx:EditBox id="editBoxOperator" runat="server" LabelText="Operator" Bind="FleetEquipmentCost.Operator.EmployeeID" />
  <wx:EditBox id="editBoxQuantityUsed" runat="server" LabelText="Quantity Used" Bind="FleetEquipmentCost.QuantityUsed" DataType="Number" />
  <wx:EditBox id="ebRate" runat="server" LabelText="Rate" Bind="FleetEquipmentCost.Rate" DataType="Number" />
  <wx:EditBox id="editboxChargeFrom" runat="server" LabelText="Charge From" Bind="FleetEquipmentCost.ChargeDateTime" DataType="Date" Required="true" />
  <wx:EditBox id="ebChargeFromTime" runat="server" LabelText="From Time (H:M)" Text="8:00" Required="true" />
  <wx:EditBox id="editboxChargeTo" runat="server" LabelText="Charge To" Bind="FleetEquipmentCost.ChargeDateTimeEnd" DataType="Date" />
  <wx:EditBox id="ebChargeToTime" runat="server" LabelText="To Time (H:M)" Text="17:00" Required="true" />
  <wx:EditBox id="ebTotalUsage" runat="server" LabelText="Meter Reading (total usage)" />
  <wx:EditBox id="editBoxComments" runat="server" LabelText="Comments" Bind="FleetEquipmentCost.Comments" />
  <wx:Label id="lblSourceBudgetNum" runat="server" Text="Source Budget Number" />
  <wx:UserControlContainer id="uccSourceBudgetNum" runat="server">
    <wx:EditBox id="SearchEdit_ebBudgetNumber" runat="server" LabelText="Budget number" Bind="FleetEquipmentCost.SourceBudgetKey.Code" />
  </wx:UserControlContainer>
  <wx:Label id="lblDestBudgetNum" runat="server" Text="Destination Budget Number" />
  <wx:UserControlContainer id="uccDestBudgetNum" runat="server">
    <wx:EditBox id="SearchEdit_ebBudgetNumber" runat="server" LabelText="Budget number" Bind="FleetEquipmentCost.DestinationBudgetKey.Code" />
  </wx:UserControlContainer>
  <wx:NavigationBar id="NavigationBar1" runat="server">
    <wx:NavigationCommand id="cmdSave" runat="server" Text="Save" RuleId="RuleAddEquipUsage" />
    <wx:NavigationCommand id="cmdFindWorkOrder" runat="server" Text="Find work order" RuleId="WorkOrderPopup" />
    <wx:NavigationCommand id="cmdFindEquipment" runat="server" Text="Find equipment" RuleId="FEQPopup" />
  </wx:NavigationBar>
</wx:GroupBox>
