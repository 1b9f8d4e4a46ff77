<%@ Page Language="C#" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- Supervisor picker (TrustedSupervisorPopApplet): the supervisors of CompList "Supervisors"; each chosen one is trusted. --%>
<wx:GroupBox id="GroupBox1" runat="server" GroupBoxTitle="Supervisors">
  <wx:Grid id="gdSupervisors" runat="server" Title="Supervisors" Bind="Supervisors" KeyColumn="gcEmployeeID" CanAdd="false" CanEdit="false" CanDelete="false">
    <wx:GridColumn id="gcEmployeeID" runat="server" DisplayName="Employee ID" Bind="EmployeeID" />
    <wx:GridColumn id="gcName" runat="server" DisplayName="Name" Bind="Name" />
  </wx:Grid>
  <wx:CheckBox id="cbInquireOnly" runat="server" Text="Inquire only" Checked="true" />
  <wx:NavigationBar id="NavigationBar1" runat="server">
    <wx:NavigationCommand id="cmdTrust" runat="server" Text="Trust" RuleId="OnTrustSupervisors" />
    <wx:NavigationCommand id="cmdCancel" runat="server" Text="Cancel" RuleId="OnCancel" />
  </wx:NavigationBar>
</wx:GroupBox>
