<%@ Control Language="C#" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- One piece of equipment (CompList "Asset"); the code titles the box by the equipment kind. --%>
<wx:GroupBox id="gbAssetInfo" runat="server" GroupBoxTitle="Equipment">
  <wx:EditBox id="ebAssetID" runat="server" LabelText="ID" Bind="Asset.ID" Enabled="false" />
  <wx:EditBox id="ebUnitDesc" runat="server" LabelText="Description" Bind="Asset.UnitDesc" Enabled="false" />
  <wx:EditBox id="ebAssetType" runat="server" LabelText="Asset Type" Bind="Asset.AssetType.Description" Enabled="false" />
  <wx:EditBox id="ebTotalUsage" runat="server" LabelText="Total Usage" Bind="Asset.TotalUsage" Enabled="false" />
</wx:GroupBox>
