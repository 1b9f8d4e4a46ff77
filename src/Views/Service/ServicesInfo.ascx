<%@ Control Language="C#" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- The supervisor's open service requests (CompList "ServicesRequest"). --%>
<wx:Grid id="gdSearch" runat="server" Title="Service Requests" Bind="ServicesRequest" KeyColumn="gcServiceRequestNumber"
    OnRowAddRuleId="RuleAddServiceRequest" OnRowDeleteRuleId="RuleDeleteServiceRequestList">
  <wx:GridColumn id="gcServiceRequestNumber" runat="server" DisplayName="Service Request" Bind="ServiceRequestNumber" Zoom="GridOpenViewerRule" ZoomColumn="gcServiceRequestNumber" />
  <wx:GridColumn id="gcDescription" runat="server" DisplayName="Description" Bind="Description" />
  <wx:GridColumn id="gcRequestType" runat="server" DisplayName="Request Type" Bind="RequestType.Description" />
  <wx:GridColumn id="gcPriority" runat="server" DisplayName="Priority" Bind="Priority.Code" />
  <wx:GridColumn id="gcInspector" runat="server" DisplayName="Inspector" Bind="Inspector.EmployeeID" />
  <wx:GridColumn id="gcInitiated" runat="server" DisplayName="Initiated" Bind="InitiatedDateTime" />
</wx:Grid>
