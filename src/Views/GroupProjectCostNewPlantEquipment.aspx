<%@ Page Language="C#" Inherits="Welririx.ResourcesManager.GroupProjectCostNewPlantEquipment" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- Plant Equipment Cost of Welririx.ResourcesManager.GroupProjectAddCostsApplet (CompList "GroupProjectPlantEquipmentCost"); Save runs the rule below. --%>
<wx:GroupBox id="GroupBox1" runat="server" GroupBoxTitle="Plant Equipment Cost">
  <wx:EditBox id="ebGroupProject" runat="server" LabelText="Group Project" Bind="GroupProjectPlantEquipmentCost.GroupProject.GroupProjectKey" DataType="Integer" Enabled="false" />
  <wx:EditBox id="ebEquipment" runat="server" LabelText="Equipment" Bind="GroupProjectPlantEquipmentCost.EquipmentUnit.ID" />
  <wx:EditBox id="editBoxOperator" runat="server" LabelText="Operator" Bind="GroupProjectPlantEquipmentCost.Operator.EmployeeID" />
  <wx:EditBox id="editBoxQuantityUsed" runat="server" LabelText="Quantity Used" Bind="GroupProjectPlantEquipmentCost.QuantityUsed" DataType="Number" />
  <wx:EditBox id="ebRate" runat="server" LabelText="Rate" Bind="GroupProjectPlantEquipmentCost.Rate" DataType="Number" />
  <wx:EditBox id="editboxChargeFrom" runat="server" LabelText="Charge From" Bind="GroupProjectPlantEquipmentCost.ChargeDateTime" DataType="Date" Required="true" />
  <wx:EditBox id="ebChargeFromTime" runat="server" LabelText="From Time (H:M)" Text="8:00" Required="true" />
  <wx:EditBox id="editboxChargeTo" runat="server" LabelText="Charge To" Bind="GroupProjectPlantEquipmentCost.ChargeDateTimeEnd" DataType="Date" />
  <wx:EditBox id="ebChargeToTime" runat="server" LabelText="To Time (H:M)" Text="17:00" Required="true" />
  <wx:EditBox id="ebTotalUsage" runat="server" LabelText="Meter Reading (total usage)" />
  <wx:EditBox id="editBoxComments" runat="server" LabelText="Comments" Bind="GroupProjectPlantEquipmentCost.Comments" />
  <wx:Label id="lblSourceBudgetNum" runat="server" Text="Source Budget Number" />
  <wx:UserControlContainer id="uccSourceBudgetNum" runat="server">
    <wx:EditBox id="SearchEdit_ebBudgetNumber" runat="server" LabelText="Budget number" Bind="GroupProjectPlantEquipmentCost.SourceBudgetKey.Code" />
  </wx:UserControlContainer>
  <wx:Label id="lblDestBudgetNum" runat="server" Text="Destination Budget Number" />
  <wx:UserControlContainer id="uccDestBudgetNum" runat="server">
    <wx:EditBox id="SearchEdit_ebBudgetNumber" runat="server" LabelText="Budget number" Bind="GroupProjectPlantEquipmentCost.DestinationBudgetKey.Code" />
  </wx:UserControlContainer>
  <wx:NavigationBar id="NavigationBar1" runat="server">
    <wx:NavigationCommand id="cmdSave" runat="server" Text="Save" RuleId="RuleAddEquipUsage" />
    <wx:NavigationCommand id="cmdFindGroupProject" runat="server" Text="Find group project" RuleId="GroupProjectPopup" />
    <wx:NavigationCommand id="cmdFindEquipment" runat="server" Text="Find equipment" RuleId="PEQPopup" />
  </wx:NavigationBar>
</wx:GroupBox>
