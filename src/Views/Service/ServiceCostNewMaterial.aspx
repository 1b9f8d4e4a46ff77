<%@ Page Language="C#" Inherits="Welririx.ResourcesManager.ServiceCostNewMaterial" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- Material Cost of Welririx.ResourcesManager.ServiceAddCostsApplet (CompList "MaterialInspectionCost"); Save runs the rule below. --%>
<wx:GroupBox id="GroupBox1" runat="server" GroupBoxTitle="Material Cost">
  <wx:EditBox id="ebServiceRequest" runat="server" LabelText="Service Request" Bind="MaterialInspectionCost.ServiceRequest.ServiceRequestNumber" DataType="Integer" Enabled="false" />
  <wx:EditBox id="ebPartNumber" runat="server" LabelText="Part Number" Bind="MaterialInspectionCost.Part.PartNumber" Required="true" />
  <wx:EditBox id="ebBQuantityUsed" runat="server" LabelText="Quantity Used" Bind="MaterialInspectionCost.QuantityUsed" DataType="Number" />
  <wx:EditBox id="ebRate" runat="server" LabelText="Rate" Bind="MaterialInspectionCost.Rate" DataType="Number" />
  <wx:EditBox id="editboxChargeFrom" runat="server" LabelText="Charge Date" Bind="MaterialInspectionCost.ChargeDateTime" DataType="Date" Required="true" />
  <wx:EditBox id="editBoxComments" runat="server" LabelText="Comments" Bind="MaterialInspectionCost.Comments" />
  <wx:NavigationBar id="NavigationBar1" runat="server">
    <wx:NavigationCommand id="cmdSave" runat="server" Text="Save" RuleId="RuleAddMaterialUsage" />
    <wx:NavigationCommand id="cmdFindServiceRequest" runat="server" Text="Find service request" RuleId="ServiceRequestPopup" />
    <wx:NavigationCommand id="cmdFindPart" runat="server" Text="Find part" RuleId="OpenPartPopup" />
  </wx:NavigationBar>
</wx:GroupBox>
