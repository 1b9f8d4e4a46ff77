<%@ Control Language="C#" Inherits="Welririx.ResourcesManager.ResourcesManagerNoInfo" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- Shown in the information panel when the chosen node has nothing to show. --%>
<wx:GroupBox id="noInfoGroup" runat="server" GroupBoxTitle="No information for this node" />
