/*
 * Lets the current user pick a vehicle from a system search popup and register themselves as its
 * manager. InitView stores the user, makes sure vehicle and manager components exist in CompList,
 * then opens the search with ReturnFromPopup as the callback. The callback passes the selected
 * vehicle ID to UpdateVehicleManagerRule, which loads the vehicle, rejects an existing assignment,
 * adds the new one and reloads the vehicle tree branch. InitialLoad records the current page, the
 * state overrides carry the user between requests, and RefreshNodeRule reloads any node's children
 * for that user.
 */
using System.Resources;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.AssetManagement;
using Welririx.Resources;
using Welririx.AssetManagement.Fleet;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using System.Web.UI.WebControls;
namespace Welririx.ResourcesManager
{
	/// <summary>
	/// Summary description for VehiclePopApplet.
	/// </summary>
	public class VehiclePopApplet : ResourcesManagerBrowserApplet
	{
		/// <summary>
		/// Monikers name the component types to create, and the Bind values are the CompList keys
		/// shared by SetDefaultValue and UpdateVehicleManagerRule.
		/// </summary>
		private const string rm_VehicleBind = "Vehicle";
		private const string rm_VehicleMoniker   = "Welririx.AssetManagement.Fleet.Vehicle";
		private const string rm_VehicleManagerMoniker = "Welririx.ResourcesManager.VehicleManager";
		private const string rm_VehicleManagerBind = "VehicleManager";

		protected override string PageUrl
		{
			get{ return PagePath + "/VehiclePopup.aspx"; }
		}

		public Result InitView(string sCurrentUser)
		{
			Result result = Result.Success;

			m_sCurrentUser = sCurrentUser;
			result = SetDefaultValue();
			
			// The search result is added to the SetDefaultValue result, so a failure in either is
			// kept.
			result += SystemPopupSearch(rm_VehicleMoniker, "Vehicle.ID", new EventDelegate(ReturnFromPopup));

			return result;
		}

		public Result ReturnFromPopup(params object[] parameters)
		{
			Result result = Result.Success;

			// Without a GridState first argument or a selected row, nothing is updated and Success
			// is returned.
			if ((parameters != null)&&(parameters.Length>0)&&(parameters[0] is GridState))
			{
				GridState gridstate = (GridState)parameters[0];
				if (gridstate.SelectedRows.Count > 0)
				{
					// Only the first selected row is used, and its second cell (index 1) holds the
					// vehicle ID.
					string sVehicleId = gridstate.SelectedRows[0].Cells[1].Value.ToString();
					result += UpdateVehicleManagerRule(sVehicleId);
				}
			}

			return result;
		}

		public Result SetDefaultValue()
		{
			Result result = Result.Success;

			// Existing components are reused, and only missing ones are created and registered
			// under their keys.
			IVehicle vehicle = (IVehicle)CompList.GetByID(rm_VehicleBind);
			if (vehicle == null)
			{
				vehicle = (IVehicle)NewComponent(rm_VehicleMoniker);
				CompList.Add(vehicle, rm_VehicleBind);
			}

			IVehicleManager vehicleManager = (IVehicleManager)CompList.GetByID(rm_VehicleManagerBind);
			if (vehicleManager == null)
			{
				vehicleManager= (IVehicleManager)NewComponent(rm_VehicleManagerMoniker);
				CompList.Add(vehicleManager, rm_VehicleManagerBind);
			}

			return result;
		}

		#region State Persistence
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();

			if ((VContext.Session != null) && (VContext.Session["htTreeNodeIds"] != null))
				VContext.Session.Remove("htTreeNodeIds");

			ClearStateValue("CurrentPage");
			ClearStateValue("m_sCurrentUser");
		}

		protected override void SaveStateSettings(bool final)
		{
			// The user is stored before the base class saves its own settings.
			SaveStateValue("m_sCurrentUser",m_sCurrentUser);
			base.SaveStateSettings(final);
		}

		protected override Result RetrieveStateSettings()
		{
			m_sCurrentUser = (string)GetStateValue("m_sCurrentUser");

			return base.RetrieveStateSettings();
		}
		#endregion
	
		protected override Result InitialLoad()
		{
			Result result = Result.Success;

			// The page name is saved only when the base load succeeds, and CleanUpStateSettings
			// clears it again.
			result = base.InitialLoad();

			if (result.IsSuccess)
			{
				string Page = "VehiclePop.aspx";
				SaveStateValue("CurrentPage",Page);
			}

			return result;
		}

		public Result UpdateVehicleManagerRule(string sVehicleID)
		{
			Result result = Result.Success;

			IVehicle vehicle = (IVehicle)CompList.GetByID(rm_VehicleBind);
			IVehicleManager vehicleManager = (IVehicleManager)CompList.GetByID(rm_VehicleManagerBind);
			// Clearing first means a failed lookup leaves an empty manager rather than an earlier
			// selection.
			vehicleManager.Clear();

			if (vehicle != null)
			{
				vehicle.ID = sVehicleID;
				result = vehicle.LoadByID();

				// A success flagged no-data-found stops here and that result is returned.
				if (result.IsSuccess && !result.IsNoDataFound)
				{
					vehicleManager.Asset.AssetKey = vehicle.AssetKey;
					if (ValidatePageControls())
					{
						result = vehicleManager.Load();
						// A loaded key above 1 marks the vehicle as already managed. For example,
						// key 3 with the current user as manager gives the sAddedVehicle text,
						// while another employee's ID is inserted into the AlreadyAssigned text.
						if (vehicleManager.VehicleManagerKey > 1)
						{
							string sErrText = "Not able to add duplicate Vehicle.";

							if (vehicleManager.Manager.EmployeeID == m_sCurrentUser)
								LoadLocalString(ref sErrText, "sAddedVehicle");
							else
								LoadLocalString(ref sErrText, "AlreadyAssigned", vehicleManager.Manager.EmployeeID);
							
							OpenMessageBox(sErrText);
						}
						else if (result.IsSuccess)
						{
							// Both manager fields get the current user before AddVehicleManager
							// saves the assignment.
							vehicleManager.Manager.EmployeeID = m_sCurrentUser;
							vehicleManager.CurrentManager.EmployeeID = m_sCurrentUser;
							result = vehicleManager.AddVehicleManager();
							if (result.IsSuccess)
							{
								string sTreeNodeId = IDS_NODE_VEHICLE + "." + vehicleManager.Asset.AssetKey;
								if (!htHasNodeId(sTreeNodeId))
								{
									if (htHasNodeId(IDS_NODE_VEHICLE))
										sTreeNodeId = IDS_NODE_VEHICLE;
									else
										sTreeNodeId = IDS_NODE_ROOT;
								}
								// The vehicle branch is reloaded only after a successful add.
								result += LoadChildNodes(IDS_NODE_VEHICLE, m_sCurrentUser);
							}
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// The node's children are reloaded for the user set by InitView or restored by
		/// RetrieveStateSettings.
		/// </summary>
		public override Result RefreshNodeRule(string sNodeId)
		{
			return LoadChildNodes(sNodeId, m_sCurrentUser);
		}
	}
}
