<%@ Page Language="C#" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- Employee picker (Scheduling.EmployeePopupApplet): the employees of CompList "Employees"; the chosen rows go back to the opener. --%>
<wx:GroupBox id="GroupBox1" runat="server" GroupBoxTitle="Employees">
  <wx:EditBox id="ebSearch" runat="server" LabelText="Employee ID or name" />
  <wx:Grid id="gdEmployees" runat="server" Title="Employees" Bind="Employees" KeyColumn="gcEmployeeID" CanAdd="false" CanEdit="false" CanDelete="false">
    <wx:GridColumn id="gcEmployeeID" runat="server" DisplayName="Employee ID" Bind="EmployeeID" />
    <wx:GridColumn id="gcName" runat="server" DisplayName="Name" Bind="Name" />
  </wx:Grid>
  <wx:NavigationBar id="NavigationBar1" runat="server">
    <wx:NavigationCommand id="cmdSearch" runat="server" Text="Search" RuleId="OnSearch" />
    <wx:NavigationCommand id="cmdAdd" runat="server" Text="Add to list" RuleId="OnSelectEmployees" />
    <wx:NavigationCommand id="cmdCancel" runat="server" Text="Cancel" RuleId="OnCancel" />
  </wx:NavigationBar>
</wx:GroupBox>
