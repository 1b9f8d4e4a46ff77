<%@ Page Language="C#" Inherits="Welririx.ResourcesManager.ScheduleAvailPage" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- Schedule a resource (SchedulePopApplet), the free time of each of the supervisor's resources of the kind asked
     for: pick a row, type the hours to book inside it (hh:mm) and what is to be done; Schedule books it. --%>
<wx:GroupArea id="GroupArea1" runat="server" Title="Free Time">
  <wx:EditBox id="ebType" runat="server" LabelText="Assign To" Enabled="false" />
  <wx:Grid id="gdSchedules" runat="server" Title="Free Time" KeyColumn="gcKey" CanAdd="false" CanEdit="false" CanDelete="false">
    <wx:GridColumn id="gcName" runat="server" DisplayName="Name" />
    <wx:GridColumn id="gcNameKey" runat="server" DisplayName="ID" />
    <wx:GridColumn id="gcDate" runat="server" DisplayName="Date" />
    <wx:GridColumn id="gcStartTime" runat="server" DisplayName="Free From" />
    <wx:GridColumn id="gcEndTime" runat="server" DisplayName="Free To" />
    <wx:GridColumn id="gcKey" runat="server" DisplayName="Slot" HideAlways="true" />
  </wx:Grid>
  <wx:EditBox id="ebFromTime" runat="server" LabelText="From (hh:mm)" Required="true" />
  <wx:EditBox id="ebToTime" runat="server" LabelText="To (hh:mm)" Required="true" />
  <wx:HTMLComments id="htmlWorkDesc" runat="server" />
</wx:GroupArea>
<wx:NavigationBar id="NavigationBar1" runat="server">
  <wx:NavigationCommand id="cmdPrevious" runat="server" Text="Previous" RuleId="OnTablePrev" />
  <wx:NavigationCommand id="cmdSchedule" runat="server" Text="Schedule" RuleId="OnScheduleResource" />
</wx:NavigationBar>
