<%@ Page Language="C#" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- Assign open inspections (InspectionPopApplet): search by asset type and number; the chosen rows (key gcKey) are assigned to the supervisor. --%>
<wx:GroupBox id="GroupBox1" runat="server" GroupBoxTitle="Inspections">
  <wx:DropDownBox id="ddbAssetType" runat="server" LabelText="Asset Type" />
  <wx:EditBox id="ebInspectionNumber" runat="server" LabelText="Inspection Number" />
  <wx:Grid id="gdInspections" runat="server" Title="Open inspections" KeyColumn="gcKey" CanAdd="false" CanEdit="false" CanDelete="false">
    <wx:GridColumn id="gcInspectionNumber" runat="server" DisplayName="Inspection" />
    <wx:GridColumn id="gcInspectionType" runat="server" DisplayName="Type" />
    <wx:GridColumn id="gcInspectionSchedule" runat="server" DisplayName="Scheduled" />
    <wx:GridColumn id="gcKey" runat="server" DisplayName="Key" HideAlways="true" />
  </wx:Grid>
  <wx:NavigationBar id="NavigationBar1" runat="server">
    <wx:NavigationCommand id="cmdSearch" runat="server" Text="Search" RuleId="OnSearch" />
    <wx:NavigationCommand id="cmdAdd" runat="server" Text="Assign to me" RuleId="RuleAddInspection" />
    <wx:NavigationCommand id="cmdCancel" runat="server" Text="Cancel" RuleId="UpdateCloseRule" />
  </wx:NavigationBar>
</wx:GroupBox>
