<%@ Page Language="C#" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- An employee's other time (EmployeeAddLeaveOtherApplet, CompList "EmployeeOther"): dates with times
     (M/d/yyyy HH:mm), the hours are shared out over the days. Save runs the rule below. --%>
<wx:GroupBox id="GroupBox1" runat="server" GroupBoxTitle="Employee Other Time">
  <wx:EditBox id="ebEmployee" runat="server" LabelText="Employee" Bind="EmployeeOther.Employee.EmployeeID" Enabled="false" />
  <wx:EditBox id="ebLaborType" runat="server" LabelText="Labor Type" Bind="EmployeeOther.LaborType.Code" Required="true" />
  <wx:EditBox id="ebPayType" runat="server" LabelText="Pay Type" Bind="EmployeeOther.PayType.Code" />
  <wx:EditBox id="ebChargeFrom" runat="server" LabelText="From" Bind="EmployeeOther.ChargeDateTime" DataType="DateTime" Required="true" />
  <wx:EditBox id="ebChargeTo" runat="server" LabelText="To" Bind="EmployeeOther.ChargeDateTimeEnd" DataType="DateTime" />
  <wx:EditBox id="ebWorkHours" runat="server" LabelText="Hours" Bind="EmployeeOther.WorkHours" DataType="Number" Required="true" />
  <wx:EditBox id="ebJobClass" runat="server" LabelText="Job Class" Bind="EmployeeOther.JobClassification.Code" />
  <wx:EditBox id="ebRate" runat="server" LabelText="Rate" Bind="EmployeeOther.Rate" DataType="Number" />
  <wx:EditBox id="ebSourceBudget" runat="server" LabelText="Source Budget Number" Bind="EmployeeOther.SourceBudgetNumber.Code" />
  <wx:EditBox id="ebDestBudget" runat="server" LabelText="Destination Budget Number" Bind="EmployeeOther.DestBudgetNumber.Code" />
  <wx:EditBox id="ebComments" runat="server" LabelText="Comments" Bind="EmployeeOther.Comments" />
  <wx:NavigationBar id="NavigationBar1" runat="server">
    <wx:NavigationCommand id="cmdSave" runat="server" Text="Save" RuleId="AddEmployeeOtherLaborUsage" />
  </wx:NavigationBar>
</wx:GroupBox>
