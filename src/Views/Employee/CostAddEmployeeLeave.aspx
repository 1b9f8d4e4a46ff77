<%@ Page Language="C#" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- An employee's leave (EmployeeAddLeaveOtherApplet, CompList "EmployeeLeave"): dates with times (M/d/yyyy HH:mm),
     the hours are shared out over the days. Save runs the rule below. --%>
<wx:GroupBox id="GroupBox1" runat="server" GroupBoxTitle="Employee Leave">
  <wx:EditBox id="ebEmployee" runat="server" LabelText="Employee" Bind="EmployeeLeave.Employee.EmployeeID" Enabled="false" />
  <wx:EditBox id="ebLeaveType" runat="server" LabelText="Leave Type" Bind="EmployeeLeave.LeaveType.Code" Required="true" />
  <wx:EditBox id="ebLeaveFrom" runat="server" LabelText="From" Bind="EmployeeLeave.LeaveDateTime" DataType="DateTime" Required="true" />
  <wx:EditBox id="ebLeaveTo" runat="server" LabelText="To" Bind="EmployeeLeave.LeaveDateTimeEnd" DataType="DateTime" />
  <wx:EditBox id="ebLeaveHours" runat="server" LabelText="Hours" Bind="EmployeeLeave.LeaveHours" DataType="Number" Required="true" />
  <wx:EditBox id="ebJobClass" runat="server" LabelText="Job Class" Bind="EmployeeLeave.JobClassification.Code" />
  <wx:EditBox id="ebRate" runat="server" LabelText="Rate" Bind="EmployeeLeave.Rate" DataType="Number" />
  <wx:EditBox id="ebSourceBudget" runat="server" LabelText="Source Budget Number" Bind="EmployeeLeave.SourceBudgetNumber.Code" />
  <wx:EditBox id="ebDestBudget" runat="server" LabelText="Destination Budget Number" Bind="EmployeeLeave.DestBudgetNumber.Code" />
  <wx:EditBox id="ebComments" runat="server" LabelText="Comments" Bind="EmployeeLeave.Comments" />
  <wx:NavigationBar id="NavigationBar1" runat="server">
    <wx:NavigationCommand id="cmdSave" runat="server" Text="Save" RuleId="AddEmployeeLeaveLaborUsage" />
  </wx:NavigationBar>
</wx:GroupBox>
