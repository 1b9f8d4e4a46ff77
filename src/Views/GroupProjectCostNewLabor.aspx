<%@ Page Language="C#" Inherits="Welririx.ResourcesManager.GroupProjectCostNewLabor" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- Labor Cost of Welririx.ResourcesManager.GroupProjectAddCostsApplet (CompList "GroupProjectLaborCost"); Save runs the rule below. --%>
<wx:GroupBox id="GroupBox1" runat="server" GroupBoxTitle="Labor Cost">
  <wx:EditBox id="ebGroupProject" runat="server" LabelText="Group Project" Bind="GroupProjectLaborCost.GroupProject.GroupProjectKey" DataType="Integer" Enabled="false" />
  <wx:EditBox id="editboxEmployee" runat="server" LabelText="Employee" Bind="GroupProjectLaborCost.Employee.EmployeeID" />
  <wx:EditBox id="editboxJobClassification" runat="server" LabelText="Job Classification" Bind="GroupProjectLaborCost.JobClassification.Code" />
  <wx:EditBox id="editboxPayType" runat="server" LabelText="Pay Type" Bind="GroupProjectLaborCost.PayType.Code" />
  <wx:EditBox id="editboxHoursWorked" runat="server" LabelText="Hours Worked" Bind="GroupProjectLaborCost.HoursWorked" DataType="Number" />
  <wx:EditBox id="ebRate" runat="server" LabelText="Rate" Bind="GroupProjectLaborCost.Rate" DataType="Number" />
  <wx:EditBox id="editboxChargeFrom" runat="server" LabelText="Charge From" Bind="GroupProjectLaborCost.ChargeDateTime" DataType="Date" Required="true" />
  <wx:EditBox id="ebChargeFromTime" runat="server" LabelText="From Time (H:M)" Text="8:00" Required="true" />
  <wx:EditBox id="editboxChargeTo" runat="server" LabelText="Charge To" Bind="GroupProjectLaborCost.ChargeDateTimeEnd" DataType="Date" />
  <wx:EditBox id="ebChargeToTime" runat="server" LabelText="To Time (H:M)" Text="17:00" Required="true" />
  <wx:EditBox id="editboxComments" runat="server" LabelText="Comments" Bind="GroupProjectLaborCost.Comments" />
  <wx:Label id="lblSourceBudgetNum" runat="server" Text="Source Budget Number" />
  <wx:UserControlContainer id="uccSourceBudgetNum" runat="server">
    <wx:EditBox id="SearchEdit_ebBudgetNumber" runat="server" LabelText="Budget number" Bind="GroupProjectLaborCost.SourceBudgetKey.Code" />
  </wx:UserControlContainer>
  <wx:Label id="lblDestBudgetNum" runat="server" Text="Destination Budget Number" />
  <wx:UserControlContainer id="uccDestBudgetNum" runat="server">
    <wx:EditBox id="SearchEdit_ebBudgetNumber" runat="server" LabelText="Budget number" Bind="GroupProjectLaborCost.DestinationBudgetKey.Code" />
  </wx:UserControlContainer>
  <wx:NavigationBar id="NavigationBar1" runat="server">
    <wx:NavigationCommand id="cmdSave" runat="server" Text="Save" RuleId="RuleAddLaborUsage" />
    <wx:NavigationCommand id="cmdFindGroupProject" runat="server" Text="Find group project" RuleId="GroupProjectPopup" />
  </wx:NavigationBar>
</wx:GroupBox>
