<%@ Control Language="C#" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- The supervisor's group projects (CompList "GroupProjectWO"). --%>
<wx:Grid id="gdGroupProject" runat="server" Title="Group Projects" Bind="GroupProjectWO" KeyColumn="gcGroupProjectKey"
    OnRowAddRuleId="RuleAddGroupProject" OnRowDeleteRuleId="RuleDeleteGroupProjectList">
  <wx:GridColumn id="gcGroupProjectKey" runat="server" DisplayName="Group Project" Bind="GroupProjectKey" Zoom="GridOpenViewerRule" ZoomColumn="gcGroupProjectKey" />
  <wx:GridColumn id="gcProjectDescription" runat="server" DisplayName="Description" Bind="ProjectDescription" />
</wx:Grid>
