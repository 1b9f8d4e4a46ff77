/*
 * Lets the current user pick a plant equipment record from a system search popup and register
 * themselves as its manager. InitView stores the user, makes sure an equipment component and a
 * manager component exist in CompList under fixed keys, then opens the search with ReturnFromPopup
 * as the callback. The callback passes the chosen ID to UpdatePlantEquipManagerRule, which loads
 * the equipment, checks for an existing manager, adds the assignment and reloads the plant
 * equipment tree branch. The user ID is carried between requests through the state persistence
 * overrides.
 */
using System.Resources;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.AssetManagement;
using Welririx.Resources;
using Welririx.AssetManagement.Plant;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using System.Web.UI.WebControls;

namespace Welririx.ResourcesManager
{
	/// <summary>
	/// Summary description for PlantEquipPopApplet.
	/// </summary>
	public class PlantEquipPopApplet : ResourcesManagerBrowserApplet
	{
		/// <summary>
		/// Monikers name the component types to create, and the Bind values are the CompList keys
		/// that SetDefaultValue registers and UpdatePlantEquipManagerRule reads back, so both must
		/// stay in step.
		/// </summary>
		private const string rm_PlantEquipBind = "PlantEquipment";
		private const string rm_PlantEquipMoniker   = "Welririx.AssetManagement.Plant.PlantEquipment";
		private const string rm_PlantEquipmentManagerMoniker = "Welririx.ResourcesManager.PlantEquipmentManager";
		private const string rm_PlantEquipManagerBind = "PlantEquipManager";

		protected override string PageUrl
		{
			get{ return PagePath + "/PlantEquipPopup.aspx"; }
		}

		public Result InitView(string sCurrentUser)
		{
			Result result = Result.Success;

			m_sCurrentUser = sCurrentUser;
			result = SetDefaultValue();
			
			// The search result is added to the SetDefaultValue result, so a failure in either
			// shows in the returned Result.
			result += SystemPopupSearch(rm_PlantEquipMoniker, "PlantEquipment.ID", new EventDelegate(ReturnFromPopup));

			return result;
		}

		public Result ReturnFromPopup(params object[] parameters)
		{
			Result result = Result.Success;

			// A call with no GridState as its first argument, or with no selected row, returns
			// Success and changes nothing.
			if ((parameters != null)&&(parameters.Length>0)&&(parameters[0] is GridState))
			{
				GridState gridstate = (GridState)parameters[0];
				if (gridstate.SelectedRows.Count > 0)
				{
					// Only the first selected row counts, and its second cell (index 1) is taken
					// as the equipment ID.
					string sPlantEquipId = gridstate.SelectedRows[0].Cells[1].Value.ToString();
					result += UpdatePlantEquipManagerRule(sPlantEquipId);
				}
			}
			return result;
		}

		public Result SetDefaultValue()
		{
			Result result = Result.Success;

			// Components already in CompList are reused, so repeated calls keep the same instances
			// and only missing ones are created and registered.
			IPlantEquipment plantEquip = (IPlantEquipment)CompList.GetByID(rm_PlantEquipBind);
			if (plantEquip == null)
			{
				plantEquip = (IPlantEquipment)NewComponent(rm_PlantEquipMoniker);
				CompList.Add(plantEquip, rm_PlantEquipBind);
			}

			IPlantEquipmentManager plantEquipManager = (IPlantEquipmentManager)CompList.GetByID(rm_PlantEquipManagerBind);
			if (plantEquipManager == null)
			{
				plantEquipManager= (IPlantEquipmentManager)NewComponent(rm_PlantEquipmentManagerMoniker);
				CompList.Add(plantEquipManager, rm_PlantEquipManagerBind);
			}
			return result;
		}

		#region State Persistence

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();

			// The session entry for the tree node ID table is removed only when a session exists
			// and holds it.
			if ((VContext.Session != null) && (VContext.Session["htTreeNodeIds"] != null))
				VContext.Session.Remove("htTreeNodeIds");

			ClearStateValue("CurrentPage");
			ClearStateValue("m_sCurrentUser");
		}

		protected override void SaveStateSettings(bool final)
		{
			base.SaveStateSettings(final);

			// The user is saved so RetrieveStateSettings can restore it on a later request, before
			// callbacks such as ReturnFromPopup read it.
			SaveStateValue("m_sCurrentUser",m_sCurrentUser);
		}

		protected override Result RetrieveStateSettings()
		{
			m_sCurrentUser = (string)GetStateValue("m_sCurrentUser");

			return base.RetrieveStateSettings();
		}
		#endregion


		public Result UpdatePlantEquipManagerRule(string sPlantEquipID)
		{
			Result result = Result.Success;

			IPlantEquipment plantEquip = (IPlantEquipment)CompList.GetByID(rm_PlantEquipBind);
			IPlantEquipmentManager plantEquipManager = (IPlantEquipmentManager)CompList.GetByID(rm_PlantEquipManagerBind);
			// The manager is cleared before any lookup, so an earlier selection is not carried
			// over; SetDefaultValue must have registered it first.
			plantEquipManager.Clear();

			if (plantEquip != null)
			{
				plantEquip.ID = sPlantEquipID;
				// LoadByID fills the component for the ID just set; a result flagged no-data-found
				// ends the method and is returned as it is.
				result = plantEquip.LoadByID();

				if (result.IsSuccess && !result.IsNoDataFound)
				{
					plantEquipManager.Asset.AssetKey = plantEquip.AssetKey;
					if (ValidatePageControls())
					{
						result = plantEquipManager.Load();
						// After Load, a manager key above 1 counts as an existing assignment. For
						// example, a key of 5 whose manager equals m_sCurrentUser shows the
						// sAddedPlantEquipment text, while any other manager is named in the
						// AlreadyAssigned text.
						if (plantEquipManager.EquipmentManagerKey > 1)
						{
							string sErrText = "Not able to add duplicate Plant Equipment.";

							if (plantEquipManager.Manager.EmployeeID == m_sCurrentUser)
								LoadLocalString(ref sErrText, "sAddedPlantEquipment");
							else
								LoadLocalString(ref sErrText, "AlreadyAssigned", plantEquipManager.Manager.EmployeeID);

							OpenMessageBox(sErrText);
						}
						else if (result.IsSuccess)
						{
							// The user is set as both the manager and the current manager before
							// the add is saved.
							plantEquipManager.Manager.EmployeeID = m_sCurrentUser;
							plantEquipManager.CurrentManager.EmployeeID = m_sCurrentUser;
							result = plantEquipManager.AddPlantEquipmentManager();
							if (result.IsSuccess)
							{
								string sTreeNodeId = "Plant Equipment." + plantEquipManager.Asset.AssetKey;
								if (!htHasNodeId(sTreeNodeId))
								{
									if (htHasNodeId(IDS_NODE_PLANTEQUIP))
										sTreeNodeId = IDS_NODE_PLANTEQUIP;
									else
										sTreeNodeId = IDS_NODE_ROOT;
								}
								// After a successful add, the plant equipment branch is reloaded
								// for the current user.
								result += LoadChildNodes(IDS_NODE_PLANTEQUIP, m_sCurrentUser);
							}
						}
					}
				}
			}

			return result;
		}
	}
}
