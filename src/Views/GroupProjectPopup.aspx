<%@ Page Language="C#" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- Group project search (GroupProjectPopApplet): the group projects whose description holds the text; the chosen row goes back to the opener. --%>
<wx:GroupBox id="GroupBox1" runat="server" GroupBoxTitle="Group Projects">
  <wx:EditBox id="ebDescription" runat="server" LabelText="Description" Bind="GroupProject.ProjectDescription" />
  <wx:Grid id="sGrid" runat="server" Title="Group Projects" SearchClass="Welririx.WorkManagement.GroupProject" KeyColumn="gcGPKey" CanAdd="false" CanEdit="false" CanDelete="false">
    <wx:GridColumn id="gcGPKey" runat="server" DisplayName="Group Project" Bind="GroupProjectKey" />
    <wx:GridColumn id="gcGPDescription" runat="server" DisplayName="Description" Bind="ProjectDescription" />
  </wx:Grid>
  <wx:NavigationBar id="NavigationBar1" runat="server">
    <wx:NavigationCommand id="cmdSearch" runat="server" Text="Search" RuleId="OnSearch" />
    <wx:NavigationCommand id="cmdSelect" runat="server" Text="Select" RuleId="OnSelectGroupProject" />
  </wx:NavigationBar>
</wx:GroupBox>
