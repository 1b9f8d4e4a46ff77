/*
 * Lets the current user pick fleet equipment from a popup search and assign themselves as its
 * manager, then reloads the fleet equipment node of the tree. InitView stores the user, creates
 * the equipment and manager components in CompList, and starts a search whose callback is
 * ReturnFromPopup. That callback passes the selected ID to UpdateFleetEquipManagerRule, which
 * loads the equipment and its manager record. It then either shows a message because a manager
 * exists or adds the user as manager. The current user is kept in applet state between requests by
 * SaveStateSettings and RetrieveStateSettings.
 */
using System.Web.UI;
using Welririx.AssetManagement.Fleet;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.ResourcesManager
{
	/// <summary>
	/// Summary description for FleetEquipPopApplet.
	/// </summary>
	public class FleetEquipPopApplet : ResourcesManagerBrowserApplet
	{
		private const string rm_FleetEquipBind = "FleetEquipment";
		private const string rm_FleetEquipMoniker = "Welririx.AssetManagement.Fleet.FleetEquipment";
		private const string rm_FleetEquipmentManagerMoniker = "Welririx.ResourcesManager.FleetEquipmentManager";
		private const string rm_FleetEquipManagerBind = "FleetEquipManager";

		protected override string PageUrl 
		{
			get 
			{
				return PagePath + "/FleetEquipPopup.aspx";
			}
		}

		public Result InitView(string sCurrentUser)
		{
			Result result = Result.Success;
			this.m_sCurrentUser = sCurrentUser;
			result = SetDefaultValue();
			result += SystemPopupSearch(rm_FleetEquipMoniker, "FleetEquipment.ID", new EventDelegate(this.ReturnFromPopup));
			return result;
		}

		public Result ReturnFromPopup(params object[] parameters)
		{
			Result result = Result.Success;

			// Only a GridState in the first parameter is handled; anything else leaves the result
			// as Success with no change.
			if (parameters != null && parameters.Length > 0)
			{	
				if (parameters[0] is GridState)
				{
					GridState state = (GridState)parameters[0];
					if (state.SelectedRows.Count > 0)
					{
						// Uses the first selected row only, reading the equipment ID from cell
						// index 1.
						string sFleetEquipID = state.SelectedRows[0].Cells[1].Value.ToString();
						result += UpdateFleetEquipManagerRule(sFleetEquipID);
					}
				}
			}

			return result;
		}


		/// <summary>
		/// Components are created only when missing, so repeated calls reuse those already in
		/// CompList.
		/// </summary>
		public Result SetDefaultValue()
		{
			Result result = Result.Success;

			IFleetEquipment fleetEquip = (IFleetEquipment)this.CompList.GetByID(rm_FleetEquipBind);

			if (fleetEquip == null)
			{
				fleetEquip = (IFleetEquipment)this.NewComponent(rm_FleetEquipMoniker);
				this.CompList.Add(fleetEquip, rm_FleetEquipBind);
			}

			IFleetEquipmentManager fleetManager = (IFleetEquipmentManager)this.CompList.GetByID(rm_FleetEquipManagerBind);
			if (fleetManager == null)
			{
				fleetManager = (IFleetEquipmentManager)this.NewComponent(rm_FleetEquipmentManagerMoniker);
				this.CompList.Add(fleetManager, rm_FleetEquipManagerBind);
			}

			return result;
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings ();

			// Drops the session's tree node table and this applet's saved state when the applet is
			// cleaned up.
			if (this.VContext.Session != null)
			{
				if (this.VContext.Session["htTreeNodeIds"] != null)
				{
					this.VContext.Session.Remove("htTreeNodeIds");
				}
			}
			this.ClearStateValue("CurrentPage");
			this.ClearStateValue("m_sCurrentUser");
		}

		protected override Result RetrieveStateSettings()
		{
			this.m_sCurrentUser = (string)this.GetStateValue("m_sCurrentUser");

			return base.RetrieveStateSettings ();
		}

		protected override void SaveStateSettings(bool final)
		{
			base.SaveStateSettings (final);

			this.SaveStateValue("m_sCurrentUser", this.m_sCurrentUser);
		}

		public Result UpdateFleetEquipManagerRule(string sFleetEquipID)
		{
			Result result = Result.Success;
			IFleetEquipmentManager fleetManager = (IFleetEquipmentManager)this.CompList.GetByID(rm_FleetEquipManagerBind);
			IFleetEquipment fleetEquip = (IFleetEquipment)this.CompList.GetByID(rm_FleetEquipBind);
			// The manager is cleared before loading so values from an earlier selection do not
			// carry over.
			fleetManager.Clear();

			if (fleetEquip != null)
			{

				fleetEquip.ID = sFleetEquipID;
				result = fleetEquip.LoadByID();

				// A successful load that found no row also stops here, with no message.
				if (result.IsSuccess && !result.IsNoDataFound)
				{
					fleetManager.Asset.AssetKey = fleetEquip.AssetKey;
					if (this.ValidatePageControls())
					{
						result = fleetManager.Load();
						// A key above 2 after loading is taken as an existing assignment; the
						// message says whether the manager is the current user or names the other
						// employee.
						if (fleetManager.EquipmentManagerKey > 2)
						{
							string sCaption = "";
							if (fleetManager.Manager.EmployeeID == m_sCurrentUser)
							{
								sCaption = "Not able to add duplicate Fleet Equipment.";
								// The English text is the default, used when the local string
								// "sAddedFleetEquipment" does not replace it.
								this.LoadLocalString(ref sCaption, "sAddedFleetEquipment");
							}
							else
							{
								result += this.LoadLocalString(ref sCaption, "AlreadyAssigned", fleetManager.Manager.EmployeeID);
							}
							
							this.OpenMessageBox(sCaption);
						}
						else if (result.IsSuccess)
						{
							// The current user becomes both the manager and the current manager
							// before the record is added.
							fleetManager.Manager.EmployeeID = m_sCurrentUser;
							fleetManager.CurrentManager.EmployeeID = m_sCurrentUser;
							result = fleetManager.AddFleetEquipmentManager();
							if (result.IsSuccess)
							{
								// nodeId is worked out but not passed on, so the fleet equipment
								// node is always the one reloaded.
								//check hashtable containskey Fleet Equip
								string nodeId = "Fleet Equipment." + fleetManager.Asset.AssetKey;

								if(!htHasNodeId(nodeId))
								{
									//check hashtable contains FLEET EQUIP
									if(htHasNodeId(IDS_NODE_FLEETEQUIP))
									{
										nodeId=IDS_NODE_FLEETEQUIP ;
									}
									//else is root
									else
									{
										nodeId = IDS_NODE_ROOT;
									}
								}
								result += LoadChildNodes(IDS_NODE_FLEETEQUIP, m_sCurrentUser);
							}
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Reloads the child nodes of the given node, passing the user restored from state.
		/// </summary>
		public override Result RefreshNodeRule(string sNodeId)
		{
			return LoadChildNodes(sNodeId, m_sCurrentUser);
		}
	}
}
