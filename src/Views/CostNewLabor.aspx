<%@ Page Language="C#" Inherits="Welririx.ResourcesManager.CostNewLabor" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- Labor Cost of Welririx.ResourcesManager.WorkOrderAddCostsApplet (CompList "LaborCost"); Save runs the rule below. --%>
<wx:GroupBox id="GroupBox1" runat="server" GroupBoxTitle="Labor Cost">
  <wx:EditBox id="ebWorkOrder" runat="server" LabelText="Work Order" Bind="LaborCost.WorkOrder.WorkOrderNumber" DataType="Integer" Enabled="false" />
  <wx:EditBox id="editboxEmployee" runat="server" LabelText="Employee" Bind="LaborCost.Employee.EmployeeID" />
  <wx:EditBox id="editboxJobClassification" runat="server" LabelText="Job Classification" Bind="LaborCost.JobClassification.Code" />
  <wx:EditBox id="editboxPayType" runat="server" LabelText="Pay Type" Bind="LaborCost.PayType.Code" />
  <wx:EditBox id="editboxHoursWorked" runat="server" LabelText="Hours Worked" Bind="LaborCost.HoursWorked" DataType="Number" />
  <wx:EditBox id="ebRate" runat="server" LabelText="Rate" Bind="LaborCost.Rate" DataType="Number" />
  <wx:EditBox id="editboxChargeFrom" runat="server" LabelText="Charge From" Bind="LaborCost.ChargeDateTime" DataType="Date" Required="true" />
  <wx:EditBox id="ebChargeFromTime" runat="server" LabelText="From Time (H:M)" Text="8:00" Required="true" />
  <wx:EditBox id="editboxChargeTo" runat="server" LabelText="Charge To" Bind="LaborCost.ChargeDateTimeEnd" DataType="Date" />
  <wx:EditBox id="ebChargeToTime" runat="server" LabelText="To Time (H:M)" Text="17:00" Required="true" />
  <wx:EditBox id="editboxComments" runat="server" LabelText="Comments" Bind="LaborCost.Comments" />
  <wx:Label id="lblSourceBudgetNum" runat="server" Text="Source Budget Number" />
  <wx:UserControlContainer id="uccSourceBudgetNum" runat="server">
    <wx:EditBox id="SearchEdit_ebBudgetNumber" runat="server" LabelText="Budget number" Bind="LaborCost.SourceBudgetKey.Code" />
  </wx:UserControlContainer>
  <wx:Label id="lblDestBudgetNum" runat="server" Text="Destination Budget Number" />
  <wx:UserControlContainer id="uccDestBudgetNum" runat="server">
    <wx:EditBox id="SearchEdit_ebBudgetNumber" runat="server" LabelText="Budget number" Bind="LaborCost.DestinationBudgetKey.Code" />
  </wx:UserControlContainer>
  <wx:NavigationBar id="NavigationBar1" runat="server">
    <wx:NavigationCommand id="cmdSave" runat="server" Text="Save" RuleId="RuleAddLaborUsage" />
    <wx:NavigationCommand id="cmdFindWorkOrder" runat="server" Text="Find work order" RuleId="WorkOrderPopup" />
  </wx:NavigationBar>
</wx:GroupBox>
