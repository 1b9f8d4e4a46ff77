<%@ Control Language="C#" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- The supervisor's plant equipment (CompList "PlantEquipmentManagers", one equipment-manager link a row). SetEquipGrid sets
     Bind to the node name; Sources maps it (and the other kinds) to the list. A row's key is the asset ID (RuleDeleteEquip). --%>
<wx:Grid id="gResourceEquipment" runat="server" Title="Plant Equipment" Bind="Plant Equipment" KeyColumn="gcEquipID"
    Sources="Fleet Equipment=FleetEquipmentManagers;Plant Equipment=PlantEquipmentManagers;Vehicle=VehicleManagers">
  <wx:GridColumn id="gcAssetKey" runat="server" DisplayName="Asset Key" Bind="Asset.AssetKey" Zoom="GridOpenViewerRule" ZoomColumn="gcAssetKey" />
  <wx:GridColumn id="gcEquipID" runat="server" DisplayName="ID" Bind="Asset.ID" />
  <wx:GridColumn id="gcUnitDesc" runat="server" DisplayName="Description" Bind="Asset.UnitDesc" />
  <wx:GridColumn id="gcManager" runat="server" DisplayName="Manager" Bind="Manager.EmployeeID" />
</wx:Grid>
