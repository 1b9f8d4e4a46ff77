<%@ Control Language="C#" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- The supervisor's employees (CompList "EmployeesManagers", one employee-manager link a row). --%>
<wx:Grid id="EmployeeGrid1" runat="server" Title="Employees" Bind="EmployeesManagers" KeyColumn="gcEmployeeID"
    OnRowAddRuleId="RuleAddEmp" OnRowDeleteRuleId="RuleDeleteEmp">
  <wx:GridColumn id="gcEmployeeID" runat="server" DisplayName="Employee ID" Bind="Employee.EmployeeID" Zoom="RuleUpdateEmp" ZoomColumn="gcEmployeeID" />
  <wx:GridColumn id="gcName" runat="server" DisplayName="Name" Bind="Employee.Name" />
  <wx:GridColumn id="gcManager" runat="server" DisplayName="Manager" Bind="Manager.EmployeeID" />
  <wx:GridColumn id="gcCurrentManager" runat="server" DisplayName="Current Manager" Bind="CurrentManager.EmployeeID" />
</wx:Grid>
