<%@ Page Language="C#" Inherits="Welririx.ResourcesManager.GroupProjectCostNewVehicle" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- Vehicle Cost of Welririx.ResourcesManager.GroupProjectAddCostsApplet (CompList "GroupProjectVehicleCost"); Save runs the rule below. --%>
<wx:GroupBox id="GroupBox1" runat="server" GroupBoxTitle="Vehicle Cost">
  <wx:EditBox id="ebGroupProject" runat="server" LabelText="Group Project" Bind="GroupProjectVehicleCost.GroupProject.GroupProjectKey" DataType="Integer" Enabled="false" />
  <wx:EditBox id="ebVehicleID" runat="server" LabelText="Vehicle" Bind="GroupProjectVehicleCost.Vehicle.ID" />
  <wx:EditBox id="editBoxOperator" runat="server" LabelText="Operator" Bind="GroupProjectVehicleCost.Operator.EmployeeID" />
  <wx:EditBox id="editBoxQuantityUsed" runat="server" LabelText="Quantity Used" Bind="GroupProjectVehicleCost.QuantityUsed" DataType="Number" />
  <wx:EditBox id="ebRate" runat="server" LabelText="Rate" Bind="GroupProjectVehicleCost.Rate" DataType="Number" />
  <wx:EditBox id="editboxChargeFrom" runat="server" LabelText="Charge From" Bind="GroupProjectVehicleCost.ChargeDateTime" DataType="Date" Required="true" />
  <wx:EditBox id="ebChargeFromTime" runat="server" LabelText="From Time (H:M)" Text="8:00" Required="true" />
  <wx:EditBox id="editboxChargeTo" runat="server" LabelText="Charge To" Bind="GroupProjectVehicleCost.ChargeDateTimeEnd" DataType="Date" />
  <wx:EditBox id="ebChargeToTime" runat="server" LabelText="To Time (H:M)" Text="17:00" Required="true" />
  <wx:EditBox id="ebTotalUsage" runat="server" LabelText="Meter Reading (total usage)" />
  <wx:Label id="lblSourceBudgetNum" runat="server" Text="Source Budget Number" />
  <wx:UserControlContainer id="uccSourceBudgetNum" runat="server">
    <wx:EditBox id="SearchEdit_ebBudgetNumber" runat="server" LabelText="Budget number" Bind="GroupProjectVehicleCost.SourceBudgetKey.Code" />
  </wx:UserControlContainer>
  <wx:Label id="lblDestBudgetNum" runat="server" Text="Destination Budget Number" />
  <wx:UserControlContainer id="uccDestBudgetNum" runat="server">
    <wx:EditBox id="SearchEdit_ebBudgetNumber" runat="server" LabelText="Budget number" Bind="GroupProjectVehicleCost.DestinationBudgetKey.Code" />
  </wx:UserControlContainer>
  <wx:NavigationBar id="NavigationBar1" runat="server">
    <wx:NavigationCommand id="cmdSave" runat="server" Text="Save" RuleId="RuleAddEquipUsage" />
    <wx:NavigationCommand id="cmdFindGroupProject" runat="server" Text="Find group project" RuleId="GroupProjectPopup" />
    <wx:NavigationCommand id="cmdFindVehicle" runat="server" Text="Find vehicle" RuleId="VEHPopup" />
  </wx:NavigationBar>
</wx:GroupBox>
