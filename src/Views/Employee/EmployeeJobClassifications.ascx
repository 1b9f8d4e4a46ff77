<%@ Control Language="C#" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- An employee's job classes; the code binds the grid to "Employee.JobClassifications". --%>
<wx:Grid id="EmployeeJobClassifications_Grid1" runat="server" Title="Job Classes">
  <wx:GridColumn id="gcJobClass" runat="server" DisplayName="Job Class" Bind="JobClassification.Code" />
  <wx:GridColumn id="gcDescription" runat="server" DisplayName="Description" Bind="JobClassification.Description" />
  <wx:GridColumn id="gcIsPrimary" runat="server" DisplayName="Primary" Bind="IsPrimary" />
</wx:Grid>
