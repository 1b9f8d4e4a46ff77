<%@ Page Language="C#" Inherits="Welririx.ResourcesManager.ScheduleWorkPopup" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- The open work of the supervisor (ScheduleWorkPopupApplet): the grid's columns come from the code; Select hands
     the chosen row's number back to the schedule window. --%>
<wx:GroupArea id="GroupArea1" runat="server" Title="Find Work">
  <wx:EditBox id="ebWorkType" runat="server" LabelText="Work Type" Enabled="false" />
  <wx:Grid id="gdResults" runat="server" Title="Open Work" CanAdd="false" CanEdit="false" CanDelete="false" />
</wx:GroupArea>
<wx:NavigationBar id="NavigationBar1" runat="server">
  <wx:NavigationCommand id="cmdSelect" runat="server" Text="Select" RuleId="OnSelect" />
</wx:NavigationBar>
