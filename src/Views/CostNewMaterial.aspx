<%@ Page Language="C#" Inherits="Welririx.ResourcesManager.CostNewMaterial" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- Material Cost of Welririx.ResourcesManager.WorkOrderAddCostsApplet (CompList "MaterialCost"); Save runs the rule below. --%>
<wx:GroupBox id="GroupBox1" runat="server" GroupBoxTitle="Material Cost">
  <wx:EditBox id="ebWorkOrder" runat="server" LabelText="Work Order" Bind="MaterialCost.WorkOrder.WorkOrderNumber" DataType="Integer" Enabled="false" />
  <wx:EditBox id="ebPartNumber" runat="server" LabelText="Part Number" Bind="MaterialCost.Part.PartNumber" Required="true" />
  <wx:EditBox id="EBQuantityUsed" runat="server" LabelText="Quantity Used" Bind="MaterialCost.QuantityUsed" DataType="Number" />
  <wx:EditBox id="ebRate" runat="server" LabelText="Rate" Bind="MaterialCost.Rate" DataType="Number" />
  <wx:EditBox id="editboxChargeFrom" runat="server" LabelText="Charge Date" Bind="MaterialCost.ChargeDateTime" DataType="Date" Required="true" />
  <wx:NavigationBar id="NavigationBar1" runat="server">
    <wx:NavigationCommand id="cmdSave" runat="server" Text="Save" RuleId="RuleAddMaterialUsage" />
    <wx:NavigationCommand id="cmdFindWorkOrder" runat="server" Text="Find work order" RuleId="WorkOrderPopup" />
    <wx:NavigationCommand id="cmdFindPart" runat="server" Text="Find part" RuleId="OpenPartPopup" />
  </wx:NavigationBar>
</wx:GroupBox>
