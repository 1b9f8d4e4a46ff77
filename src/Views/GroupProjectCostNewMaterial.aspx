<%@ Page Language="C#" Inherits="Welririx.ResourcesManager.GroupProjectCostNewMaterial" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- Material Cost of Welririx.ResourcesManager.GroupProjectAddCostsApplet (CompList "GroupProjectPartCost"); Save runs the rule below. --%>
<wx:GroupBox id="GroupBox1" runat="server" GroupBoxTitle="Material Cost">
  <wx:EditBox id="ebGroupProject" runat="server" LabelText="Group Project" Bind="GroupProjectPartCost.GroupProject.GroupProjectKey" DataType="Integer" Enabled="false" />
  <wx:EditBox id="ebPartNumber" runat="server" LabelText="Part Number" Bind="GroupProjectPartCost.Part.PartNumber" Required="true" />
  <wx:EditBox id="EBQuantityUsed" runat="server" LabelText="Quantity Used" Bind="GroupProjectPartCost.QuantityUsed" DataType="Number" />
  <wx:EditBox id="ebRate" runat="server" LabelText="Rate" Bind="GroupProjectPartCost.Rate" DataType="Number" />
  <wx:EditBox id="editboxChargeFrom" runat="server" LabelText="Charge Date" Bind="GroupProjectPartCost.ChargeDateTime" DataType="Date" Required="true" />
  <wx:EditBox id="editboxComments" runat="server" LabelText="Comments" Bind="GroupProjectPartCost.Comments" />
  <wx:NavigationBar id="NavigationBar1" runat="server">
    <wx:NavigationCommand id="cmdSave" runat="server" Text="Save" RuleId="RuleAddMaterialUsage" />
    <wx:NavigationCommand id="cmdFindGroupProject" runat="server" Text="Find group project" RuleId="GroupProjectPopup" />
    <wx:NavigationCommand id="cmdFindPart" runat="server" Text="Find part" RuleId="OpenPartPopup" />
  </wx:NavigationBar>
</wx:GroupBox>
