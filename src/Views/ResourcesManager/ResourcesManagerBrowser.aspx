<%@ Page Language="C#" Inherits="Welririx.ResourcesManager.ResourcesManagerBrowser" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- The Resources Manager's main page: supervisor, view date, the resource tree and the information panel. --%>
<wx:GroupBox id="GroupBox1" runat="server" GroupBoxTitle="Resources Manager">
  <wx:EditBox id="ebRMName" runat="server" LabelText="Resources Manager" Enabled="false" />
  <wx:DropDownBox id="ddbSupervisors" runat="server" LabelText="Supervisor" OnChangeRuleId="OnSelectSupervisor" />
  <wx:EditBox id="ebDate" runat="server" LabelText="Date" DataType="Date" OnChangeRuleId="LoadDate" />
  <wx:EditBox id="ebTime" runat="server" LabelText="Time" Enabled="false" />
  <wx:NavigationBar id="NavigationBar1" runat="server">
    <wx:NavigationCommand id="cmdPrevious" runat="server" Text="Previous day" RuleId="OnPreviousRule" />
    <wx:NavigationCommand id="cmdNext" runat="server" Text="Next day" RuleId="OnNextRule" />
  </wx:NavigationBar>
</wx:GroupBox>
<wx:Splitter id="Splitter1" runat="server">
  <wx:Tree id="TreeInfo" runat="server" OnNodeExpandRuleId="LoadChildrenRule" OnNodeClickRuleId="OnClickNodeRule" />
  <wx:GroupBox id="GroupBox2" runat="server" GroupBoxTitle="Information">
    <wx:UserControlContainer id="uccInformation" runat="server" />
  </wx:GroupBox>
</wx:Splitter>
