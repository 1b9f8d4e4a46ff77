<%@ Page Language="C#" Inherits="Welririx.ResourcesManager.ResourceSchedulePopup" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- Schedule a resource (SchedulePopApplet), first page: the work and the resource, how long, the hours of the day
     and the dates to look for free time in (duration h:mm, times hh:mm, dates FROM;TO). Next lists the free time. --%>
<wx:GroupArea id="GroupArea1" runat="server" Title="Schedule">
  <wx:DropDownBox id="ddbWorkType" runat="server" LabelText="Work Type" SelectedValue="WorkOrder">
    <wx:DropDownItem Text="Work Order" Value="WorkOrder" />
    <wx:DropDownItem Text="Group Project" Value="GroupProject" />
    <wx:DropDownItem Text="Service Request" Value="ServiceRequest" />
  </wx:DropDownBox>
  <wx:EditBox id="ebNumber" runat="server" LabelText="Number" DataType="Integer" HasPopupButton="true" />
  <wx:EditBox id="ebResourceID" runat="server" LabelText="Resource" Enabled="false" />
  <wx:EditBox id="ebDuration" runat="server" LabelText="Duration (h:mm)" />
  <wx:EditBox id="ebStartTime" runat="server" LabelText="From (hh:mm)" />
  <wx:EditBox id="ebEndTime" runat="server" LabelText="To (hh:mm)" />
  <wx:SearchRange id="srDateRange" runat="server" />
</wx:GroupArea>
<wx:NavigationBar id="NavigationBar1" runat="server">
  <wx:NavigationCommand id="cmdFindWork" runat="server" Text="Find work" RuleId="ResourcePopup" />
  <wx:NavigationCommand id="cmdNext" runat="server" Text="Next" RuleId="OnInfoPageNext" />
</wx:NavigationBar>
