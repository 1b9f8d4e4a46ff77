<%@ Control Language="C#" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- An employee's time on the view date: labour on work orders, group projects and service requests (CompList
     "WOLaborCosts", "GPLaborCosts", "SRLaborCosts"), leave ("EmployeeLeave") and other time ("EmployeeOther").
     Every row key is the cost key. --%>
<wx:Grid id="gd_WOEmployeeTimeBreakdown" runat="server" Title="Work Orders" Bind="WOLaborCosts" KeyColumn="gcCostKey" CanEdit="false"
    OnRowAddRuleId="RuleAddEmpTimeBK" OnRowDeleteRuleId="RuleDeleteEmpTB">
  <wx:GridColumn id="gcCostKey" runat="server" DisplayName="Cost" Bind="CostKey" HideAlways="true" />
  <wx:GridColumn id="gcWorkOrder" runat="server" DisplayName="Work Order" Bind="WorkOrder.WorkOrderNumber" />
  <wx:GridColumn id="gcChargeFrom" runat="server" DisplayName="From" Bind="ChargeDateTime" />
  <wx:GridColumn id="gcChargeTo" runat="server" DisplayName="To" Bind="ChargeDateTimeEnd" />
  <wx:GridColumn id="gcHours" runat="server" DisplayName="Hours" Bind="HoursWorked" />
  <wx:GridColumn id="gcJobClass" runat="server" DisplayName="Job Class" Bind="JobClassification.Code" />
  <wx:GridColumn id="gcComments" runat="server" DisplayName="Comments" Bind="Comments" />
</wx:Grid>
<wx:Grid id="gd_GPEmployeeTimeBreakdown" runat="server" Title="Group Projects" Bind="GPLaborCosts" KeyColumn="gcCostKey" CanEdit="false"
    OnRowAddRuleId="RuleAddGPEmpTimeBK" OnRowDeleteRuleId="RuleDeleteGPEmpTB">
  <wx:GridColumn id="gcCostKey" runat="server" DisplayName="Cost" Bind="CostKey" HideAlways="true" />
  <wx:GridColumn id="gcGroupProject" runat="server" DisplayName="Group Project" Bind="GroupProject.GroupProjectKey" />
  <wx:GridColumn id="gcChargeFrom" runat="server" DisplayName="From" Bind="ChargeDateTime" />
  <wx:GridColumn id="gcChargeTo" runat="server" DisplayName="To" Bind="ChargeDateTimeEnd" />
  <wx:GridColumn id="gcHours" runat="server" DisplayName="Hours" Bind="HoursWorked" />
  <wx:GridColumn id="gcJobClass" runat="server" DisplayName="Job Class" Bind="JobClassification.Code" />
  <wx:GridColumn id="gcComments" runat="server" DisplayName="Comments" Bind="Comments" />
</wx:Grid>
<wx:Grid id="gd_SREmployeeTimeBreakdown" runat="server" Title="Service Requests" Bind="SRLaborCosts" KeyColumn="gcCostKey" CanEdit="false"
    OnRowAddRuleId="RuleAddSREmpTimeBK" OnRowDeleteRuleId="RuleDeleteSREmpTB">
  <wx:GridColumn id="gcCostKey" runat="server" DisplayName="Cost" Bind="CostKey" HideAlways="true" />
  <wx:GridColumn id="gcServiceRequest" runat="server" DisplayName="Service Request" Bind="ServiceRequest.ServiceRequestNumber" />
  <wx:GridColumn id="gcChargeFrom" runat="server" DisplayName="From" Bind="ChargeDateTimeStart" />
  <wx:GridColumn id="gcChargeTo" runat="server" DisplayName="To" Bind="ChargeDateTimeEnd" />
  <wx:GridColumn id="gcHours" runat="server" DisplayName="Hours" Bind="HoursWorked" />
  <wx:GridColumn id="gcJobClass" runat="server" DisplayName="Job Class" Bind="JobClassification.Code" />
  <wx:GridColumn id="gcComments" runat="server" DisplayName="Comments" Bind="Comments" />
</wx:Grid>
<wx:Grid id="gd_EmployeeLeave" runat="server" Title="Leave" Bind="EmployeeLeave" KeyColumn="gcCostKey" CanEdit="false" CanDelete="false"
    OnRowAddRuleId="RuleAddEmployeeLeaveTimeBK">
  <wx:GridColumn id="gcCostKey" runat="server" DisplayName="Leave" Bind="CostKey" Zoom="RuleUpdateEmployeeLeaveTimeBK" ZoomColumn="gcCostKey" />
  <wx:GridColumn id="gcLeaveType" runat="server" DisplayName="Leave Type" Bind="LeaveType.Code" />
  <wx:GridColumn id="gcLeaveFrom" runat="server" DisplayName="From" Bind="LeaveDateTime" />
  <wx:GridColumn id="gcLeaveTo" runat="server" DisplayName="To" Bind="LeaveDateTimeEnd" />
  <wx:GridColumn id="gcHours" runat="server" DisplayName="Hours" Bind="LeaveHours" />
  <wx:GridColumn id="gcComments" runat="server" DisplayName="Comments" Bind="Comments" />
</wx:Grid>
<wx:Grid id="gd_EmployeeOther" runat="server" Title="Other Time" Bind="EmployeeOther" KeyColumn="gcCostKey" CanEdit="false" CanDelete="false"
    OnRowAddRuleId="RuleAddEmployeeOtherTimeBK">
  <wx:GridColumn id="gcCostKey" runat="server" DisplayName="Other" Bind="CostKey" Zoom="RuleUpdateEmployeeOtherTimeBK" ZoomColumn="gcCostKey" />
  <wx:GridColumn id="gcLaborType" runat="server" DisplayName="Labor Type" Bind="LaborType.Code" />
  <wx:GridColumn id="gcChargeFrom" runat="server" DisplayName="From" Bind="ChargeDateTime" />
  <wx:GridColumn id="gcChargeTo" runat="server" DisplayName="To" Bind="ChargeDateTimeEnd" />
  <wx:GridColumn id="gcHours" runat="server" DisplayName="Hours" Bind="WorkHours" />
  <wx:GridColumn id="gcComments" runat="server" DisplayName="Comments" Bind="Comments" />
</wx:Grid>
