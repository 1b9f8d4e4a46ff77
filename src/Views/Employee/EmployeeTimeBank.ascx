<%@ Control Language="C#" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- The time bank of the supervisor's employees on the view date (rows the browser hands to AddData): available
     hours, leave, work, other time and what is left (slack). --%>
<wx:Grid id="gdEmployeeTimeBank" runat="server" Title="Time Bank" KeyColumn="gcEmployeeID" CanAdd="false" CanEdit="false" CanDelete="false">
  <wx:GridColumn id="gcEmployeeID" runat="server" DisplayName="Employee ID" />
  <wx:GridColumn id="gcEmployeeName" runat="server" DisplayName="Name" />
  <wx:GridColumn id="gcHours" runat="server" DisplayName="Hours" />
  <wx:GridColumn id="gcLeave" runat="server" DisplayName="Leave" />
  <wx:GridColumn id="gcWork" runat="server" DisplayName="Work" />
  <wx:GridColumn id="gcOther" runat="server" DisplayName="Other" />
  <wx:GridColumn id="gcSlack" runat="server" DisplayName="Slack" />
</wx:Grid>
