<%@ Page Language="C#" Inherits="Welririx.ResourcesManager.ServiceCostNewVehicle" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- Vehicle Cost of Welririx.ResourcesManager.ServiceAddCostsApplet (CompList "VehicleInspectionCost"); Save runs the rule below. --%>
<wx:GroupBox id="GroupBox1" runat="server" GroupBoxTitle="Vehicle Cost">
  <wx:EditBox id="ebServiceRequest" runat="server" LabelText="Service Request" Bind="VehicleInspectionCost.ServiceRequest.ServiceRequestNumber" DataType="Integer" Enabled="false" />
  <wx:EditBox id="ebVehicleID" runat="server" LabelText="Vehicle" Bind="VehicleInspectionCost.Vehicle.ID" />
  <wx:EditBox id="editBoxOperator" runat="server" LabelText="Operator" Bind="VehicleInspectionCost.Operator.EmployeeID" />
  <wx:EditBox id="editBoxQuantityUsed" runat="server" LabelText="Quantity Used" Bind="VehicleInspectionCost.QuantityUsed" DataType="Number" />
  <wx:EditBox id="ebRate" runat="server" LabelText="Rate" Bind="VehicleInspectionCost.Rate" DataType="Number" />
  <wx:EditBox id="editboxChargeFrom" runat="server" LabelText="Charge From" Bind="VehicleInspectionCost.ChargeDateTimeStart" DataType="Date" Required="true" />
  <wx:EditBox id="ebChargeFromTime" runat="server" LabelText="From Time (H:M)" Text="8:00" Required="true" />
  <wx:EditBox id="editboxChargeTo" runat="server" LabelText="Charge To" Bind="VehicleInspectionCost.ChargeDateTimeEnd" DataType="Date" />
  <wx:EditBox id="ebChargeToTime" runat="server" LabelText="To Time (H:M)" Text="17:00" Required="true" />
  <wx:EditBox id="ebTotalUsage" runat="server" LabelText="Meter Reading (total usage)" />
  <wx:EditBox id="editBoxComments" runat="server" LabelText="Comments" Bind="VehicleInspectionCost.Comments" />
  <wx:Label id="lblSourceBudgetNum" runat="server" Text="Source Budget Number" />
  <wx:UserControlContainer id="uccSourceBudgetNum" runat="server">
    <wx:EditBox id="SearchEdit_ebBudgetNumber" runat="server" LabelText="Budget number" Bind="VehicleInspectionCost.SourceBudgetKey.Code" />
  </wx:UserControlContainer>
  <wx:Label id="lblDestBudgetNum" runat="server" Text="Destination Budget Number" />
  <wx:UserControlContainer id="uccDestBudgetNum" runat="server">
    <wx:EditBox id="SearchEdit_ebBudgetNumber" runat="server" LabelText="Budget number" Bind="VehicleInspectionCost.DestinationBudgetKey.Code" />
  </wx:UserControlContainer>
  <wx:NavigationBar id="NavigationBar1" runat="server">
    <wx:NavigationCommand id="cmdSave" runat="server" Text="Save" RuleId="RuleAddEquipUsage" />
    <wx:NavigationCommand id="cmdFindServiceRequest" runat="server" Text="Find service request" RuleId="ServiceRequestPopup" />
    <wx:NavigationCommand id="cmdFindVehicle" runat="server" Text="Find vehicle" RuleId="VEHPopup" />
  </wx:NavigationBar>
</wx:GroupBox>
