<%@ Control Language="C#" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- An employee's qualifications; the code binds the grid to "Employee.Qualifications". --%>
<wx:Grid id="EmployeeQualification_Grid1" runat="server" Title="Qualifications">
  <wx:GridColumn id="gcQualification" runat="server" DisplayName="Qualification" Bind="Qualification.Code" />
  <wx:GridColumn id="gcDescription" runat="server" DisplayName="Description" Bind="Qualification.Description" />
  <wx:GridColumn id="gcExpireDate" runat="server" DisplayName="Expires" Bind="ExpireDate" />
</wx:Grid>
