<%@ Control Language="C#" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- The supervisors the user trusts; RefreshTrustedSupervisorGrid fills the rows. A row's key is the employee ID. --%>
<wx:Grid id="gdTrustedSupervisors" runat="server" Title="Trusted Supervisors" KeyColumn="gcEmployeeID"
    OnRowAddRuleId="OnAddTrustSupervisor" OnRowDeleteRuleId="RuleDeleteTrustedSupervisor">
  <wx:GridColumn id="gcEmployeeID" runat="server" DisplayName="Employee ID" />
  <wx:GridColumn id="gcLastName" runat="server" DisplayName="Last Name" />
  <wx:GridColumn id="gcFirstName" runat="server" DisplayName="First Name" />
  <wx:GridColumn id="gcInquireOnly" runat="server" DisplayName="Inquire Only" />
</wx:Grid>
