/*
 * Expands nodes of the resources tree. LoadChildNodes splits a dotted node id, sends it to a
 * per-category loader by its first segment, and each loader picks its work by the number of
 * segments. At the top level a loader rebuilds the category's component list, loads child nodes
 * and swaps the "uccInformation" view; at deeper levels it loads assigned, cost or detail
 * sub-nodes. LoadAssigedSchedulesGrids fills four schedule collections that persist in CompList
 * under bind ids, and LoadTimeBKGrids builds a one-table DataSet for time-breakdown grids. The
 * loaders share CompList, page state such as "ViewDate", and m_bInquireOnly, which makes the shown
 * grids read-only.
 */
using System;
using System.Web;
using System.Web.UI;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;


using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

using Welririx.WorkManagement;					//(IWorkOrder,IGroupProject,IWorkOrderCollection, IGroupProjectCollection)
using Welririx.ResourcesManager.Scheduling;		//(IWorkOrderSchedule, IGroupProjectSchedule, )
                                                //IEmployeeCollection, IEmployee

using Welririx.AssetManagement;
using Welririx.CRM;

namespace Welririx.ResourcesManager
{
	public partial class ResourcesManagerBrowserApplet : ResourcesManagerBase
	{	
		/// <summary>
		/// Fills the employee, fleet, plant and vehicle schedule collections for the entity named
		/// by sNodeStart (category) and sNodeId (key). An unmatched category leaves all four
		/// collections empty and returns Success.
		/// </summary>
		Result LoadAssigedSchedulesGrids(string sNodeStart, string sNodeId)
		{
			Result result = Result.Success;
			//Re-use objects per node, if available.
			IEmployeeScheduleCollection empSchedules = (IEmployeeScheduleCollection) CompList.GetByID(rm_EmpScheduleBind);
			// On the first call each collection is created and registered under its bind id so
			// later calls find it. After that it is cleared, so rows from the previously selected
			// node do not stay behind when the new query returns fewer or none.
			if (empSchedules == null)
			{
				empSchedules = (IEmployeeScheduleCollection) NewComponent("Welririx.ResourcesManager.Scheduling.EmployeeScheduleCollection"); 
				CompList.Add((IComponent) empSchedules, rm_EmpScheduleBind);
			}
			else
			{
				empSchedules.Clear();
			}
			IFleetEquipmentScheduleCollection feqSchedules = (IFleetEquipmentScheduleCollection) CompList.GetByID(rm_FeqScheduleBind);
			if (feqSchedules == null)
			{
				feqSchedules = (IFleetEquipmentScheduleCollection) NewComponent("Welririx.ResourcesManager.Scheduling.FleetEquipmentScheduleCollection"); 
				CompList.Add((IComponent) feqSchedules, rm_FeqScheduleBind);
			}
			else
			{
				feqSchedules.Clear();
			}
			IPlantEquipmentScheduleCollection peqSchedules = (IPlantEquipmentScheduleCollection)CompList.GetByID(rm_PeqScheduleBind);
			if (peqSchedules == null)
			{
				peqSchedules=(IPlantEquipmentScheduleCollection) NewComponent("Welririx.ResourcesManager.Scheduling.PlantEquipmentScheduleCollection"); 
				CompList.Add((IComponent) peqSchedules, rm_PeqScheduleBind);
			}
			else
			{
				peqSchedules.Clear();
			}
			IVehicleScheduleCollection vehSchedules = (IVehicleScheduleCollection) CompList.GetByID(rm_VehScheduleBind);
			if (vehSchedules == null)
			{
				vehSchedules = (IVehicleScheduleCollection) NewComponent("Welririx.ResourcesManager.Scheduling.VehicleScheduleCollection"); 
				CompList.Add((IComponent) vehSchedules, rm_VehScheduleBind);
			}
			else
			{
				vehSchedules.Clear();
			}
			// Each branch first loads the parent entity and queries schedules only when it exists.
			// A missing entity returns the load result with the collections still empty.
			switch(sNodeStart)
			{
				case IDS_NODE_GP:
					IGroupProject curGroupProject = (IGroupProject) NewComponent("Welririx.WorkManagement.GroupProject");
					// Convert.ToInt32 throws FormatException for a non-numeric id, and this method
					// does not catch it.
					curGroupProject.GroupProjectKey = System.Convert.ToInt32(sNodeId);
					result = ((IComponent)curGroupProject).LoadByKey();
					if(result.IsSuccess && !result.IsNoDataFound)
					{
						//only pass NumberDate to schedulings.
						IGroupProjectCollection gpCollects = (IGroupProjectCollection) NewComponent("Welririx.WorkManagement.GroupProjectCollection");
						// The cast of the "ViewDate" state value to DateTime throws
						// NullReferenceException if that value was never stored, because a null is
						// unboxed.
						result = empSchedules.GetScheduleWithNumDate("GroupProject", curGroupProject.GroupProjectKey, (DateTime)GetStateValue("ViewDate"));
						// Results are added with +=, and each further query runs only while the
						// running total is still a success. After the first failure the remaining
						// calls are skipped, and the break below leaves the switch before the
						// vehicle query.
						if (result.IsSuccess )
							result += feqSchedules.GetScheduleWithNumDate("GroupProject", curGroupProject.GroupProjectKey, (DateTime) GetStateValue("ViewDate"));
						if (result.IsSuccess )
							result += peqSchedules.GetScheduleWithNumDate("GroupProject", curGroupProject.GroupProjectKey, (DateTime) GetStateValue("ViewDate"));
						if (!result.IsSuccess )
							break;
						result += vehSchedules.GetScheduleWithNumDate("GroupProject", curGroupProject.GroupProjectKey, (DateTime) GetStateValue("ViewDate")); // this is is a comnined (vehicle + fleet) collection, used for response.
					}
					break;
				case "Work Orders":
					IWorkOrder curWorkOrder = (IWorkOrder) NewComponent("Welririx.WorkManagement.WorkOrder");
					curWorkOrder.WorkOrderNumber = System.Convert.ToInt32(sNodeId);
					result = ((IComponent)curWorkOrder).LoadByKey();
					if(result.IsSuccess && !result.IsNoDataFound)
					{
						//only pass NumberDate to schedulings.
						result = empSchedules.GetScheduleWithNumDate("WorkOrder", curWorkOrder.WorkOrderNumber, (DateTime) GetStateValue("ViewDate"));
						if (result.IsSuccess)
							result += feqSchedules.GetScheduleWithNumDate("WorkOrder", curWorkOrder.WorkOrderNumber, (DateTime) GetStateValue("ViewDate"));
						if (result.IsSuccess)
							result += peqSchedules.GetScheduleWithNumDate("WorkOrder", curWorkOrder.WorkOrderNumber, (DateTime) GetStateValue("ViewDate"));
						if (!result.IsSuccess)
							break;
						result += vehSchedules.GetScheduleWithNumDate("WorkOrder", curWorkOrder.WorkOrderNumber, (DateTime) GetStateValue("ViewDate"));
					}
					break;
				case IDS_NODE_SERVICE:
					IServiceRequest curService = (IServiceRequest) NewComponent("Welririx.CRM.ServiceRequest");
					curService.ServiceRequestNumber = System.Convert.ToInt32(sNodeId);
					// Service requests are loaded by ID rather than by key, unlike the group
					// project and work order branches.
					result = ((IComponent)curService).LoadByID();
					if(result.IsSuccess && !result.IsNoDataFound)
					{
						//only pass NumberDate to schedulings.
						result = empSchedules.GetScheduleWithNumDate("ServiceRequest", curService.ServiceRequestNumber, (DateTime) GetStateValue("ViewDate"));
						if (result.IsSuccess)
							result = feqSchedules.GetScheduleWithNumDate("ServiceRequest", curService.ServiceRequestNumber, (DateTime) GetStateValue("ViewDate"));
						if (result.IsSuccess)
							result = peqSchedules.GetScheduleWithNumDate("ServiceRequest", curService.ServiceRequestNumber, (DateTime) GetStateValue("ViewDate"));
						if (!result.IsSuccess)
							break;
						result = vehSchedules.GetScheduleWithNumDate("ServiceRequest", curService.ServiceRequestNumber, (DateTime) GetStateValue("ViewDate"));
					}
					break;
				case IDS_NODE_INSPECTION:
					IAssetInspection curAssetInspection = (IAssetInspection) NewComponent("Welririx.AssetManagement.AssetInspection");
					curAssetInspection.CommonInspectionKey = Converter.CastToInt(sNodeId);
					// Load runs and the inspection's fields are read before its result is checked.
					// The success test comes only after the source code is mapped.
					result = curAssetInspection.Load();
					int iInspectionNum = curAssetInspection.InspectionNumber;
					int iActivity = curAssetInspection.AssetType.AssetType;
					string sSource = curAssetInspection.Source.ToString();
					// Maps the Source enum name to the one-letter code the schedule filters take,
					// e.g. "Component" becomes "P". A name matching no case keeps its full text.
					switch(sSource)
					{
						case "Service"://from ctchSource.cs,	public enum Source	Service,Component,Condition,Feature
							sSource = "S";
							break;
						case "Component":
							sSource = "P";
							break;
						case "Condition":
							sSource = "C";
							break;
						case "Feature":
							sSource = "F";
							break;
					}
					if(result.IsSuccess && !result.IsNoDataFound)
					{
						// All four collections get the same asset type, source code and inspection
						// number before Load. Results accumulate with +=, and every load runs even
						// if an earlier one failed, since nothing here short-circuits.
						empSchedules.AssetType=iActivity;
						empSchedules.Source=sSource;
						empSchedules.Inspection=iInspectionNum;
						result += empSchedules.Load();

						feqSchedules.AssetType=iActivity;
						feqSchedules.Source=sSource;
						feqSchedules.Inspection=iInspectionNum;
						result += feqSchedules.Load();

						peqSchedules.AssetType=iActivity;
						peqSchedules.Source=sSource;
						peqSchedules.Inspection=iInspectionNum;
						result += peqSchedules.Load();

						vehSchedules.AssetType=iActivity;
						vehSchedules.Source=sSource;
						vehSchedules.Inspection=iInspectionNum;
						result += vehSchedules.Load();
					}
					break;
			}
			return result;
		}

		/// <summary>
		/// ds is an out parameter and is always assigned: even for an unmatched sType the caller
		/// gets a DataSet holding one empty table and a Success result.
		/// </summary>
		Result LoadTimeBKGrids(string sID, string sType, out System.Data.DataSet ds)
		{
			Result result = Result.Success;
			ds = new System.Data.DataSet();
			// Adds the single table the setters and column definitions address as Tables[0].
			ds.Tables.Add();
			switch(sType)
			{
				case IDS_NODE_FLEETEQUIP:
					result = SetFleetEquipTimeBKGrids(ds, sID);
					break;
				case IDS_NODE_PLANTEQUIP:	//gcEquipUsage
					// Plant and vehicle tables get their five columns here, before filling. The
					// fleet and employee branches pass the table to their setters without adding
					// columns in this method. gcEquipUsage is typed Double and gcEquipTimeBank
					// DateTime, so bound values keep numeric and date types rather than text.
					ds.Tables[0].Columns.Add("gcOrdinal", Type.GetType("System.String"));
					ds.Tables[0].Columns.Add("gcEquipType", Type.GetType("System.String"));
					ds.Tables[0].Columns.Add("gcEquipUsage", Type.GetType("System.Double"));
					ds.Tables[0].Columns.Add("gcEquipID", Type.GetType("System.String"));
					ds.Tables[0].Columns.Add("gcEquipTimeBank", Type.GetType("System.DateTime"));
					result = SetPlantEquipTimeBKGrids(ds, sID);
					break;
				case IDS_NODE_VEHICLE: //gcEquipUsage
					ds.Tables[0].Columns.Add("gcOrdinal", Type.GetType("System.String"));
					ds.Tables[0].Columns.Add("gcEquipType", Type.GetType("System.String"));
					ds.Tables[0].Columns.Add("gcEquipUsage", Type.GetType("System.Double"));
					ds.Tables[0].Columns.Add("gcEquipID", Type.GetType("System.String"));
					ds.Tables[0].Columns.Add("gcEquipTimeBank", Type.GetType("System.DateTime"));
					result = SetVehicleTimeBKGrids(ds, sID);
					break;
				case "Employees":
					result = SetEmployeeTimeBKGrids(ds, sID);
					break;
			}
			return result;
		}

		/// <summary>
		/// Entry point for expanding a tree node. For example, "Work Orders.1001.Assigned" splits
		/// into three segments: "Work Orders" routes to LoadWorkOrder, which then takes its
		/// three-segment branch.
		/// </summary>
		public Result LoadChildNodes(string sNodeId, string sCurrentUser)
		{
			Result result = Result.Success;

			try
			{
				// A null sNodeId throws here. That exception, like any thrown by a loader, is
				// caught below.
				string[] sNodes = sNodeId.Split('.');
				string sParent = sNodes[0];
				// Stored CurrentPage state is cleared before any loader runs, on every node
				// expansion.
				ClearStateValue("CurrentPage");

				UserControlContainer uccInfo = (UserControlContainer)GetStateValue("uccValue");
				//the value set to uccInformation user control container relatively before clicking.
				if (uccInfo == null) 
					uccInfo = (UserControlContainer)GetControlValue("uccInformation");
				object oTree = FindControl(IDS_ResoucesManager_Tree);

				// A first segment matching no case loads nothing and returns Success.
				switch(sParent)
				{
					case IDS_NODE_ROOT:
						result = LoadRootNodes(oTree);
						break;
					case "Employees":
						result = LoadEmployee(sNodeId, sCurrentUser);
						break;
					case IDS_NODE_GP:
						result = LoadGroupProject(sNodeId, sCurrentUser);
						break;
					case "Work Orders":
						result = LoadWorkOrder(sNodeId, sCurrentUser);
						break;
					case IDS_NODE_STOCKAREA:
						result = LoadStockArea(sNodeId, sCurrentUser);
						break;
					case IDS_NODE_FLEETEQUIP:
						result = LoadFleetEquipment(sNodeId, sCurrentUser);
						break;
					case IDS_NODE_PLANTEQUIP: 
						result = LoadPlantEquipment(sNodeId, sCurrentUser);
						break;
					case IDS_NODE_VEHICLE:
						result = LoadVehicle(sNodeId, sCurrentUser);
						break; 
					case IDS_NODE_SERVICE:
						result = LoadService(sNodeId, sCurrentUser);
						break;
					case IDS_NODE_INSPECTION:
						result += LoadInspection(sNodeId, sCurrentUser);

						break;
					case IDS_NODE_TRUSTEDSUP:
						result += NoMoreTreeNodes(sNodeId);
						break;
				}
			}
			catch(Exception e)
			{
				// Exceptions are shown in an error box and not rethrown. The loader's assignment
				// never happens, so the caller receives Success even though loading failed.
				VisualApplet.OpenErrorBox(e, this.VContext.Page);
			}
			return result;
		}

		/// <summary>
		/// Dispatches on depth. One segment loads the service request list and view, two loads the
		/// assigned and cost nodes for one request, and three loads their detail nodes. Any other
		/// depth returns Success and loads nothing.
		/// </summary>
		private Result LoadService(string sNodeId, string sCurrentUser)
		{
			Result result = Result.Success;
			string[] sNodes = sNodeId.Split('.');
			switch(sNodes.Length)
			{
				case 1: //load Service Node
					result = SetServiceRequestCompList(sCurrentUser);
					if (result.IsSuccess)
					{
						result = LoadServiceRequestNodes(sNodeId, m_bInquireOnly);
						if (result.IsSuccess)
						{
							string path;
							// Trims PagePath to the part before "Service", dropping the separator
							// that precedes it. For example, "/App/Service" gives IndexOf 5, then
							// Substring(0,4) is "/App", and the view becomes
							// "/App/Service/ServicesInfo.ascx". When the word is absent or at
							// index 0, the whole PagePath is used.
							if (PagePath.IndexOf("Service") > 0)
								path = PagePath.Substring(0, PagePath.IndexOf("Service")-1);
							else
								path = PagePath;
							result = SwapView("uccInformation", path+@"/Service/ServicesInfo.ascx");
							// In inquire-only mode the search grid loses add, delete and edit, and
							// its first column's zoom is emptied. Columns[0] throws if the grid
							// has no columns.
							if (m_bInquireOnly)
							{
								Grid g = (Grid) FindControl("gdSearch");
								if (g != null)
								{
                                    g.CanAdd = false;
                                    g.CanDelete = false;
                                    g.CanEdit = false;
                                    g.Columns[0].Zoom = "";
								}
							}
						}
					}
					break;
				case 2: //single servicerequest's cost and assigned
					result = LoadAssignCostsNodes(sNodeId, false, m_bInquireOnly);
					if (result.IsSuccess)
					{
						result = SwapView("uccInformation", base.PagePath+@"/ResourcesManagerNoInfo.ascx");
					}
					break;
				case 3: //single servicerequest's cost and assigned, detailed
					// Upper-casing makes the match case-insensitive. IndexOf > 0 requires the word
					// after the first character. "ASSIGN" is tested first, so an id containing
					// both words goes to the assigned detail.
					string temp = sNodeId.ToUpper();
					if (temp.IndexOf("ASSIGN") > 0)
					{
						IServiceRequestManager servReqMgr = (IServiceRequestManager) NewComponent("Welririx.ResourcesManager.ServiceRequestManager"); 
						result = LoadAssignedDetailNodes(sNodeId);
					}
					else if (temp.IndexOf("COST") > 0)
					{
						IServiceRequestManager servReqMgr = (IServiceRequestManager) NewComponent("Welririx.ResourcesManager.ServiceRequestManager"); 
						result = LoadCostDetailNodes(sNodeId);
					}
					break;
			}
			return result;
		}

		private Result LoadVehicle(string sNodeId, string sCurrentUser)
		{
			Result result = Result.Success;
			string[] sNodes = sNodeId.Split('.');
			string sParent = sNodes[0];
			// Built before the switch, so every depth needs IDS_APPLET_FOLDER in PagePath. If it
			// is missing, IndexOf returns -1 and Substring(0,-2) throws
			// ArgumentOutOfRangeException, which LoadChildNodes catches.
			string equipPath = PagePath.Substring(0, PagePath.IndexOf(IDS_APPLET_FOLDER)-1);
			equipPath += IDS_CONST_USERCONTROLS_VEHICLE_PATH;

			switch(sNodes.Length)
			{
				case 1:
					IVehicleManagerCollection vehicles = (IVehicleManagerCollection) NewComponent("Welririx.ResourcesManager.VehicleManagerCollection"); 
					// A fresh manager collection is handed to SetEquipCompList. The grid setup and
					// loan-status column results are then added to the view-swap result with +=.
					result = SetEquipCompList(vehicles, sCurrentUser);
					if (result.IsSuccess)
					{
						result = LoadVehicleNodes(sNodeId, m_bInquireOnly, sCurrentUser);
						if (result.IsSuccess)
						{
							result = this.SwapView("uccInformation", equipPath);
							result += SetEquipGrid(IDS_Vehicle, m_bInquireOnly);
							result += AddGridColumnLoanStatus("gResourceEquipment");
						}
					}
					break;
				case 2:
					// The child ids are built from the first segment only, so for "<category>.7"
					// they are "<category>.Assigned" and "<category>.Time Breakdown", without the
					// key.
					result = LoadEquipSubNodes(sNodeId, sParent+".Assigned", sParent+".Time Breakdown");
					if (result.IsSuccess)
					{
						result = SwapView("uccInformation", base.PagePath+@"/ResourcesManagerNoInfo.ascx");
					}
					break;
			}
			return result;
		}

		/// <summary>
		/// Follows the same depth scheme as LoadVehicle, with the plant collection, plant
		/// user-control path and IDS_Plant grid setup.
		/// </summary>
		private Result LoadPlantEquipment(string sNodeId, string sCurrentUser)
		{
			Result result = Result.Success;
			string[] sNodes = sNodeId.Split('.');
			string sParent = sNodes[0];
			// As in LoadVehicle, a PagePath without IDS_APPLET_FOLDER makes this Substring throw
			// before any depth is handled.
			string equipPath = PagePath.Substring(0, PagePath.IndexOf(IDS_APPLET_FOLDER)-1);
			equipPath += IDS_CONST_USERCONTROLS_PLANT_PATH;

			switch(sNodes.Length)
			{
				case 1:
					IPlantEquipmentManagerCollection pieq = (IPlantEquipmentManagerCollection) NewComponent("Welririx.ResourcesManager.PlantEquipmentManagerCollection"); 
					result = SetEquipCompList(pieq, sCurrentUser);
					if (result.IsSuccess)
					{
						result = LoadPlantEquipNodes(sNodeId, m_bInquireOnly, sCurrentUser);
						if (result.IsSuccess)
						{
							result = this.SwapView("uccInformation", equipPath);
							result += SetEquipGrid(IDS_Plant, m_bInquireOnly);
							result += AddGridColumnLoanStatus("gResourceEquipment");
						}
					}
					break;
				case 2:
					result = LoadEquipSubNodes(sNodeId, sParent+".Assigned", sParent+".Time Breakdown");
					if (result.IsSuccess)
					{
						result = SwapView("uccInformation", base.PagePath+@"/ResourcesManagerNoInfo.ascx");
					}
					break;
			}
			return result;
		}

		/// <summary>
		/// Follows the same depth scheme as LoadVehicle, with the fleet collection, fleet
		/// user-control path and IDS_Fleet grid setup.
		/// </summary>
		private Result LoadFleetEquipment(string sNodeId, string sCurrentUser)
		{
			Result result = Result.Success;
			string[] sNodes = sNodeId.Split('.');
			string sParent = sNodes[0];
			string equipPath = PagePath.Substring(0, PagePath.IndexOf(IDS_APPLET_FOLDER)-1);
			equipPath += IDS_CONST_USERCONTROLS_FLEET_PATH;

			switch(sNodes.Length)
			{
				case 1:
					IFleetEquipmentManagerCollection feq = (IFleetEquipmentManagerCollection) NewComponent("Welririx.ResourcesManager.FleetEquipmentManagerCollection"); 
					result = SetEquipCompList(feq, sCurrentUser);
					if (result.IsSuccess)
					{
						result = LoadFleetEquipmentNodes(sNodeId, m_bInquireOnly, sCurrentUser);
						if (result.IsSuccess)
						{
							result = this.SwapView("uccInformation", equipPath);
							result += SetEquipGrid(IDS_Fleet, m_bInquireOnly);
							result += AddGridColumnLoanStatus("gResourceEquipment");
						}
					}
					break;
				case 2:
					result = LoadEquipSubNodes(sNodeId, sParent+".Assigned", sParent+".Time Breakdown");
					if (result.IsSuccess)
					{
						result = SwapView("uccInformation", base.PagePath+@"/ResourcesManagerNoInfo.ascx");
					}
					break;
			}
			return result;
		}

		/// <summary>
		/// Stock areas nest deepest: one to five segments are handled, and any other depth returns
		/// Success and loads nothing.
		/// </summary>
		private Result LoadStockArea(string sNodeId, string sCurrentUser)
		{
			Result result = Result.Success;
			string[] sNodes = sNodeId.Split('.');
			switch(sNodes.Length)
			{
				case 1:
					result = SetStockAreaCompList(sCurrentUser);
					if (result.IsSuccess)
					{
						result = LoadStockAreaNodes(sNodeId, m_bInquireOnly);
						if (result.IsSuccess)
						{							
							string path;
							// Same trimming as the service branch, using "StockArea" as the
							// marker.
							if (PagePath.IndexOf("StockArea") > 0)
								path = PagePath.Substring(0, PagePath.IndexOf("StockArea")-1);
							else
								path = PagePath;
							result = SwapView("uccInformation", path+@"/StockArea/StockAreaInfo.ascx");
							if (m_bInquireOnly)
							{
								// In inquire-only mode the stock area grid loses add, delete and
								// edit, and its first column's zoom is emptied.
								Grid g = (Grid) FindControl("gdStockAreaInfo");
								if (g != null)
								{
                                    g.CanAdd = false;
                                    g.CanDelete = false;
                                    g.CanEdit = false;
                                    g.Columns[0].Zoom = "";
				}
			}
						}
					}
					break;
				case 2:
					// Two segments load one stock area's sub-nodes and show the no-info view.
					result = LoadStockAreaSubNodes(sNodeId);
					if (result.IsSuccess)
					{
						result = SwapView("uccInformation", base.PagePath+@"/ResourcesManagerNoInfo.ascx");
			}
					break;
				case 3: //if Parent is Classification, then select Part(whether it is either Part itself or PartGroup); 
						//if Parent is Part(PartGroup), then select Part(load grid by Part) or Condition(load	grid by classification)
					result = LoadStockAreaClassPartNodes(sNodeId, m_bInquireOnly);
					if (result.IsSuccess)
					{
						result = SwapView("uccInformation", base.PagePath+@"/ResourcesManagerNoInfo.ascx");
					}
					break;
				case 4: //load Stock Part Node & PartGroup Node
					// The classification branch reloads class and part nodes without swapping the
					// view, while the part branch also shows the no-info view. An id matching
					// neither loads nothing.
					if (sNodeId.IndexOf(IDS_NODE_CLASSIFICATION) > 0)
					{
						result = LoadStockAreaClassPartNodes(sNodeId, m_bInquireOnly);
					}
					else if (sNodeId.IndexOf(IDS_NODE_PART) > 0)
					{
						result = LoadStockAreaPartNodes(sNodeId);
						if (result.IsSuccess)
						{
							result = SwapView("uccInformation", base.PagePath+@"/ResourcesManagerNoInfo.ascx");
						}
					}
					break;
				case 5: // load stock part nodes
					result = LoadStockAreaPartNodes(sNodeId);
					if (result.IsSuccess)
					{
						result = SwapView("uccInformation", base.PagePath+@"/ResourcesManagerNoInfo.ascx");
					}
					break;
			}
			return result;
		}

		/// <summary>
		/// Follows the same depth scheme as LoadService. The top-level list is also limited by
		/// m_iViewRange_WO and m_bHide_GP_WOs.
		/// </summary>
		private Result LoadWorkOrder(string sNodeId, string sCurrentUser)
		{
			Result result = Result.Success;
			string[] sNodes = sNodeId.Split('.');
			switch(sNodes.Length)
			{
				case 1:
					result = SetWOCompList(sCurrentUser, m_iViewRange_WO, m_bHide_GP_WOs);
					if (result.IsSuccess)
					{
						result = LoadWorkOrderdNodes(sNodeId, m_bInquireOnly);
						if (result.IsSuccess)
						{
							string path;
							// Same trimming as the service branch, using "WorkOrder" as the
							// marker.
							if (PagePath.IndexOf("WorkOrder") > 0)
								path = PagePath.Substring(0, PagePath.IndexOf("WorkOrder")-1);
							else
								path = PagePath;
							result = SwapView("uccInformation", path+@"/WorkOrder/WorkOrderInfo.ascx");
							if (m_bInquireOnly)
							{
								Grid g = (Grid) FindControl("gdWorkOrder");
								if (g != null)
								{
                                    g.CanAdd = false;
									g.CanEdit = false; g.CanDelete = false;
                                    g.Columns[0].Zoom = "";
								}
							}
						}
					}
					break;
				case 2:
					// Work orders are the only caller in this class that passes true as the second
					// argument of LoadAssignCostsNodes.
					result = LoadAssignCostsNodes(sNodeId, true, m_bInquireOnly);
					if (result.IsSuccess)
					{
						result = SwapView("uccInformation", base.PagePath+@"/ResourcesManagerNoInfo.ascx");
			}
					break;
				case 3:
					string temp = sNodeId.ToUpper();
					// Same case-insensitive routing as the service branch, with "ASSIGN" checked
					// before "COST".
					if (temp.IndexOf("ASSIGN") > 0)
					{
						IWorkOrderManager woMgr = (IWorkOrderManager) NewComponent("Welririx.ResourcesManager.WorkOrderManager"); 
						result = LoadAssignedDetailNodes(sNodeId);
					}
					else if (temp.IndexOf("COST") > 0)
					{
						IWorkOrderManager woMgr = (IWorkOrderManager) NewComponent("Welririx.ResourcesManager.WorkOrderManager"); 
						result = LoadCostDetailNodes(sNodeId);
					}
					break;
			}
			return result;
		}

		/// <summary>
		/// Follows the same depth scheme as LoadService, for group projects and their info view.
		/// </summary>
		private Result LoadGroupProject(string sNodeId, string sCurrentUser)
		{
			Result result = Result.Success;
			string[] sNodes = sNodeId.Split('.');
			switch(sNodes.Length)
			{
				case 1:
					result = SetGPCompList(sCurrentUser);
					if (result.IsSuccess)
					{
						result = LoadGroupProjectNodes(sNodeId, m_bInquireOnly);
						if (result.IsSuccess)
						{
							string path;
							// Same trimming as the service branch, using "GroupProject" as the
							// marker.
							if (PagePath.IndexOf("GroupProject") > 0)
								path = PagePath.Substring(0, PagePath.IndexOf("GroupProject")-1);
							else
								path = PagePath;
							result = this.SwapView("uccInformation", path+@"/GroupProject/WorkOrderGroupProjectInfo.ascx");
							if (m_bInquireOnly)
							{
								Grid g = (Grid) FindControl("gdGroupProject");
								if (g != null)
								{
                                    g.CanAdd = false;
                                    g.CanDelete = false;
									g.CanEdit = false;
                                    g.Columns[0].Zoom = "";
								}
							}
						}
					}
					break;
				case 2:
					// Two segments load the assigned and cost nodes for one group project, then
					// show the no-info view.
					result = LoadAssignCostsNodes(sNodeId, false, m_bInquireOnly);
					if (result.IsSuccess)
					{
						result = SwapView("uccInformation", base.PagePath+@"/ResourcesManagerNoInfo.ascx");
					}
					break;
				case 3:
					string temp = sNodeId.ToUpper();
					if (temp.IndexOf("ASSIGN") > 0)
					{
						IGroupProjectManager gpMgr = (IGroupProjectManager) NewComponent("Welririx.ResourcesManager.GroupProjectManager"); 
						result = LoadAssignedDetailNodes(sNodeId);
					}
					else if (temp.IndexOf("COST") > 0)
					{
						IGroupProjectManager gpMgr = (IGroupProjectManager) NewComponent("Welririx.ResourcesManager.GroupProjectManager"); 
						result = LoadCostDetailNodes(sNodeId);
					}
					break;
			}
			return result;
		}

		/// <summary>
		/// Same top-level scheme as the other loaders. Depth two adds the assigned and cost nodes
		/// without swapping the view, and depth three routes to detail nodes.
		/// </summary>
		private Result LoadInspection(string sNodeId, string sCurrentUser)
		{
			Result result = Result.Success;
			string[] sNodes = sNodeId.Split('.');
			switch(sNodes.Length)
			{
				case 1: //load Inspection Node
					// The view range is passed as 0.
					result = SetInspCompList(sCurrentUser, 0);
					if (result.IsSuccess)
					{
						result = LoadInspectionNodes(sNodeId, m_bInquireOnly);
						if (result.IsSuccess)
						{
							string path;
							// Same trimming as the service branch, using "Inspections" as the
							// marker.
							if (PagePath.IndexOf("Inspections") > 0)
								path = PagePath.Substring(0, PagePath.IndexOf("Inspections")-1);
							else
								path = PagePath;

							result = SwapView("uccInformation", path+@"/Inspections/InspectionInfo.ascx");
							if (m_bInquireOnly)
							{
								// The inspection grid loses add, edit and delete, but unlike the
								// other grids its first column's zoom is left as is.
								Grid g = (Grid) FindControl("gdInspections");
								if (g != null)
								{
									g.CanAdd = false;
									g.CanEdit = false; g.CanDelete = false;
								}
							}
						}
					}
					break;
				case 2:
					result += LoadAssignCostsNodes(sNodeId, false, m_bInquireOnly);
					break;
				case 3:
					string temp = sNodeId.ToUpper();
					if (temp.IndexOf("ASSIGN") > 0)
					{
						result = LoadAssignedDetailNodes(sNodeId);
					}
					else if (temp.IndexOf("COST") > 0)
					{
						result = LoadCostDetailNodes(sNodeId);
					}
					break;
			}
			return result;
		}
		/// <summary>
		/// Replaces any inspection collection in CompList with a newly loaded one, so each
		/// top-level expansion reflects the current data.
		/// </summary>
		private Result SetInspCompList(string sAppletUser, int iViewRange)
		{
			Result result = Result.Success;
			IAssetInspectionCollection inspCol = (IAssetInspectionCollection) CompList.GetByID(rm_InspectionsBind);
			if(inspCol != null)
			{
				CompList.RemoveByID(rm_InspectionsBind);
			}
			inspCol = (IAssetInspectionCollection) NewComponent("Welririx.AssetManagement.AssetInspectionCollection"); 
			DBOperativeCollection dbOps = new DBOperativeCollection();
			// The two filters select inspections whose AssignedTo matches the applet user and
			// whose CompletedDateTime is null.
			dbOps.Add(new IDOperativeByCommonID("AssetManagement", "AssetInspection.AssignedTo", ComparisonOperator.Like, sAppletUser));
			dbOps.Add(new IDOperativeByCommonID("AssetManagement", "AssetInspection.CompletedDateTime", ComparisonOperator.IsNull, (string) null));

			result = inspCol.Load(null,dbOps);

			// The collection is registered even when Load fails, so the bind id always refers to
			// the latest attempt.
			CompList.Add((IComponent) inspCol, rm_InspectionsBind);
			return result;
		}
	}
}
