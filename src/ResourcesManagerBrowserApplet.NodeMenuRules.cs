/*
 * Handles the tree menu actions of the resources manager browser: adding, linking and removing the
 * work orders, group projects, service requests, employees, equipment and stock areas tied to the
 * current user. Add and link actions open a child applet or call another applet's InitView. Some
 * of them pass a return handler (OnReturnFromAddWO, OnReturnFromAddGP or OnReturnFromAddSR), which
 * records a manager link for the new record through ResourcesManagerBaseMethods.AddTransaction.
 * The add, link and delete rules read the tree's TreeSelectionState and split ActionNodeId on '.'
 * into a node type and a key. A delete removes the link, queues a tree delete command, drops the
 * node from the node-id table, rebuilds that type's component list and swaps the details view.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Inventory;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.WorkManagement;
using System.Web;

namespace Welririx.ResourcesManager
{
    public partial class ResourcesManagerBrowserApplet : ResourcesManagerBase
    {
        #region RULES
    /// <summary>
    /// On return of adding an Service Request 
    /// </summary>
    /// <param name="args"></param>
    /// <returns></returns>
    public Result OnReturnFromAddSR(params Object[] args)
    {
      // Success is returned unchanged when no argument came back, when the number is 1 or less, or
      // when the manager component could not be created.
      Result res = Result.Success;
      if (args.Length > 0)
      {
        // The child applet returns the new service request number as its first argument.
        // Converter.CastToInt turns it into an int, so a returned "2051" becomes 2051.
        int nSR = Converter.CastToInt(args[0]);
        if (nSR > 1)
        {
          IServiceRequestManager serManager = (IServiceRequestManager)NewComponent("Welririx.ResourcesManager.ServiceRequestManager");
          if (serManager != null)
          {
            // The new link ties this service request number to AppletUser as its manager.
            // AddTransaction persists it, and its result becomes the method's result.
            serManager.ServiceRequest.ServiceRequestNumber = nSR;
            serManager.Manager.EmployeeID = AppletUser;
            res = ResourcesManagerBaseMethods.AddTransaction(serManager);
            if (res.IsSuccess)
            {
              string nId = "";
              nId = "Services." + serManager.ServiceRequest.ServiceRequestNumber;
              if (!htHasNodeId(nId))
              {
                if (htHasNodeId("Work Orders"))
                {
                  nId = "Work Orders";
                }
                else
                {
                  nId = IDS_NODE_ROOT;
                }
              }
            }
          }
        }
      }
      return res;
    }

    /// <summary>
    /// Opens the group project creator with OnReturnFromAddGP as the return handler, so a project
    /// created there is then linked to the user.
    /// </summary>
    public Result OnAddGPRule()
    {
      Result res = Result.Success;
      res = CallChildApplet("Welririx.WorkManagement.GroupProjectCreatorApplet", OnReturnFromAddGP);
      return res;
    }

    /// <summary>
    /// On return from Add GP Value
    /// </summary>
    /// <param name="args"></param>
    /// <returns></returns>
    public Result OnReturnFromAddGP(params Object[] args)
    {
      Result res = Result.Success;
      if (args.Length > 0)
      {
        // The first returned argument is the new group project key. Only keys above 1 are linked,
        // so 0 or 1 leaves the result as Success.
        int gp = Converter.CastToInt(args[0]);
        if (gp > 1) //if group project has been created
        {
          IGroupProjectManager groupManager = (IGroupProjectManager)NewComponent("Welririx.ResourcesManager.GroupProjectManager");
          
          if (groupManager != null)
          {
            // The link pairs the group project key with AppletUser, and AddTransaction's result is
            // returned to the caller.
            groupManager.GroupProject.GroupProjectKey = gp;
            groupManager.Manager.EmployeeID = AppletUser;
            res = ResourcesManagerBaseMethods.AddTransaction(groupManager);
            if (res.IsSuccess)
            {
              string nId = "";
              nId = "Group Projects." + groupManager.GroupProject.GroupProjectKey;
              if (!htHasNodeId(nId))
              {
                if (htHasNodeId("Work Orders"))
                {
                  nId = "Work Orders";
                }
                else
                {
                  nId = IDS_NODE_ROOT;
                }
              }
            }
          }
        }
      }
      return res;
    }

    /// <summary>
    /// On Add Work Order Rule
    /// </summary>
    /// <returns></returns>
    public Result OnAddWORule()
    {
      Result res = Result.Success;
      // The trailing 0 is passed through to the work order creation applet as its startup
      // argument. OnReturnFromAddWO receives the created number.
      res = CallChildApplet("Welririx.WorkManagement.CreateWorkOrderApplet", OnReturnFromAddWO, 0);
      return res;
    }

    /// <summary>
    /// On Return From Add Work Order
    /// </summary>
    /// <param name="args"></param>
    /// <returns></returns>
    public Result OnReturnFromAddWO(params Object[] args)
    {
      Result res = Result.Success;
      if (args.Length > 0)
      {
        // The returned work order number is converted to an int. Only numbers above 1 go on to
        // create a manager link.
        int nWO = Converter.CastToInt(args[0]);
        if (nWO > 1) //if work order has been created
        {
          IWorkOrderManager workOrderManager = (IWorkOrderManager)NewComponent("Welririx.ResourcesManager.WorkOrderManager");
          
          if (workOrderManager != null)
          {
            // Sets the work order number and AppletUser as manager on the new link, then saves it
            // through AddTransaction.
            workOrderManager.WorkOrder.WorkOrderNumber = nWO;
            workOrderManager.Manager.EmployeeID = AppletUser;
            res = ResourcesManagerBaseMethods.AddTransaction(workOrderManager);
            if (res.IsSuccess)
            {
              string nId = "";
              nId = "Work Orders." + workOrderManager.WorkOrder.WorkOrderNumber;
              if (!htHasNodeId(nId))
              {
                if (htHasNodeId("Work Orders"))
                {
                  nId = "Work Orders";
                }
                else
                {
                  nId = IDS_NODE_ROOT;
                }
              }
            }
          }
        }
      }
      return res;
    }

    /// <summary>
    /// On Add List Rule
    /// </summary>
    /// <returns></returns>
    public Result OnAddListRule()
    {
      Result res = Result.Success;
      try
      {
        // The tree control's value carries the node the menu was opened on. When it is not a
        // TreeSelectionState, nothing is opened and Success is returned.
        TreeSelectionState oTState = GetControlValue(IDS_ResoucesManager_Tree) as TreeSelectionState;

        if (oTState != null)
        {
          string sNodeId = oTState.ActionNodeId;
          // For "Work Orders.1042", the type is "Work Orders" and the key is "1042". An id with no
          // dot gives a single segment, so the type is the whole id.
          string[] saSplit = sNodeId.Split('.');
          string sNodeType = saSplit[0];
          string sKey = saSplit[saSplit.Length - 1];

          // Chooses the lookup or popup applet that links an existing record of the node's type. A
          // type with no case opens nothing.
          switch (sNodeType)
          {
            case "Employees":
              res = CallChildApplet("Welririx.ResourcesManager.Scheduling.EmployeePopupApplet", OnAddEmployee);
              break;
            case IDS_NODE_GP:
              // The group project and service request lookups each get a return handler. Their
              // flag and 0 arguments are passed to the lookup unchanged.
              res = CallChildApplet("Welririx.WorkManagement.GroupProjectLookupApplet", ReturnFromAddGroupProject, true, false, 0, true);
              break;
            case "Work Orders":
              res += CallChildApplet("Welririx.WorkManagement.WorkOrderPopupApplet", ReturnFromAddWorkOrder);
              break;
            case IDS_NODE_SERVICE:
              res = CallChildApplet("Welririx.CRM.SRLookupApplet", ReturnFromAddServiceRequest, true, false, 0, true);
              break;
            case IDS_NODE_VEHICLE:
              // The vehicle, plant, fleet, trusted supervisor and inspection popups pass a null
              // return handler, so nothing in this class runs when they close.
              res = CallChildApplet("Welririx.ResourcesManager.VehiclePopApplet", null, m_sCurrentUser);
              break;
            case IDS_NODE_PLANTEQUIP:
              res = CallChildApplet("Welririx.ResourcesManager.PlantEquipPopApplet", null, m_sCurrentUser);
              break;
            case IDS_NODE_FLEETEQUIP:
              res = CallChildApplet("Welririx.ResourcesManager.FleetEquipPopApplet", null, m_sCurrentUser);
              break;
            case IDS_NODE_TRUSTEDSUP:
              res = CallChildApplet("Welririx.ResourcesManager.TrustedSupervisorPopApplet", null, null);
              break;
            case IDS_NODE_STOCKAREA:
              // The stock area popup returns through OnAddStockArea.
              res = CallChildApplet("Welririx.Inventory.Setup.StockAreaPopupApplet", OnAddStockArea, true);
              break;
            case IDS_NODE_INSPECTION:
              res = CallChildApplet("Welririx.ResourcesManager.InspectionPopApplet", null, m_sCurrentUser);
              break;
          }
        }
      }
      catch (Exception exc)
      {
        // Any exception raised while reading the state or opening an applet is shown in an error
        // box. The result keeps whatever value it had before the throw.
        OpenErrorBox(exc);
      }
      return res;
    }

    public Result OnAddRule()
    {
      Result res = Result.Success;
      try
      {
        TreeSelectionState oTState = GetControlValue(IDS_ResoucesManager_Tree) as TreeSelectionState;

        if (oTState != null)
        {
          string sNodeId = oTState.ActionNodeId;
          string[] saSplit = sNodeId.Split('.');
          string sNodeType = saSplit[0];
          // The key is the last dot-separated segment of the action node id. The equipment cases
          // below pass it on as the record to open.
          string nKey = saSplit[saSplit.Length - 1];

          switch (sNodeType)
          {
            case "Employees":
              res = CallChildApplet("Welririx.ResourcesManager.EmployeeAddPopApplet", null, null);
              break;
            case IDS_NODE_GP:
              bool untilCreated = true;
              // untilCreated is passed to the group project creator, and OnReturnFromAddGP links
              // the project it returns.
              res = CallChildApplet("Welririx.WorkManagement.GroupProjectCreatorApplet", OnReturnFromAddGP, untilCreated);
              break;
            case "Work Orders":
              res = CallChildApplet("Welririx.WorkManagement.CreateWorkOrderApplet", OnReturnFromAddWO, 0);
              break;
            case IDS_NODE_SERVICE:
              // Taking a new call creates a service request, and OnReturnFromAddSR links the
              // returned number to the user.
              res = CallChildApplet("Welririx.CRM.TakeACallApplet", OnReturnFromAddSR, true);
              break;
            case IDS_NODE_VEHICLE:
              // Opens the fleet vehicle applet's InitView on the key as an int, so a key of "57"
              // opens asset 57. A non-numeric key makes Convert.ToInt32 throw, which the catch
              // below shows in an error box.
              res = VisualApplet.CallEventProc(null, "Welririx.AssetManagement.Fleet.FleetVehicleApplet", "InitView", null, null, Page, null, new object[] { Convert.ToInt32(nKey) });
              break;
            case IDS_NODE_PLANTEQUIP:
              res = VisualApplet.CallEventProc(null, "Welririx.AssetManagement.Plant.PlantEquipmentApplet", "InitView", null, null, Page, null, new object[] { Convert.ToInt32(nKey) });
              break;
            case IDS_NODE_FLEETEQUIP:
              res = VisualApplet.CallEventProc(null, "Welririx.AssetManagement.Fleet.FleetEquipmentApplet", "InitView", null, null, Page, null, new object[] { Convert.ToInt32(nKey) });
              break;
            case IDS_NODE_STOCKAREA:
              IStockAreaManager saManager = (IStockAreaManager)NewComponent(rm_StockAreaManagerMoniker);
              // The transactions applet gets a fresh stock area manager component, this view's
              // instance id and the key string as it stands, with no number conversion.
              res = VisualApplet.CallEventProc(null, "Welririx.Inventory.Transactions.TransactionsApplet", "InitView", null, null, Page, null, new object[] { saManager, VContext.InstanceId, nKey });
              break;
          }
        }
      }
      catch (Exception exc)
      {
        OpenErrorBox(exc);
      }
      return res;
    }

    /// <summary>
    /// Unlike the add rules, this method has no try/catch, so exceptions from parsing or loading
    /// reach the caller.
    /// </summary>
    public Result OnDeleteRule()
    {
      Result res = Result.Success;

      TreeSelectionState oTState = GetControlValue(IDS_ResoucesManager_Tree) as TreeSelectionState;
      if (oTState != null)
      {
        string sNodeId = oTState.ActionNodeId;
        string[] saSplit = sNodeId.Split('.');
        string sNodeType = saSplit[0];
        // The key is taken from the second segment, so an action node id with no dot throws
        // IndexOutOfRangeException here.
        string nKey = saSplit[1];

        // dbops collects the filter conditions handed to the collection loads below.
        DBOperativeCollection dbops = new DBOperativeCollection();
        bool bLinkDeleted = false;
        switch (sNodeType)
        {
          // Trusted supervisor nodes are ignored here, and the result stays Success.
          case IDS_NODE_TRUSTEDSUP:
            break;

          case "Employees":
            IEmployeeManager empMgr = (IEmployeeManager)NewComponent(rm_EmployeeManagerMoniker);
            empMgr.Employee.EmployeeID = nKey;
            empMgr.Manager.EmployeeID = m_sCurrentUser;
            // The employee link is loaded by employee id and manager. It is deleted only when the
            // load succeeded and found data.
            res = empMgr.Load();
            if (res.IsSuccess && res != Result.NoDataFound)
            {
              res = ResourcesManagerBaseMethods.DeleteTransaction(empMgr);
              if (res.IsSuccess)
              {
                // The tree delete command is queued only after the database delete succeeds. The
                // node table and views are updated only when queuing succeeds too.
                res += Page.AddCommand(new CmdTreeDeleteNode(IDS_ResoucesManager_Tree, sNodeId));
              }
              if (res.IsSuccess)
              {
                if (htHasNodeId(sNodeId))
                {
                  htDeleteNodeId(sNodeId);
                }

                res = SetEmpCompList(m_sCurrentUser);
                // This break leaves the whole switch, so the details view is not swapped when
                // rebuilding the employee list fails.
                if (!res.IsSuccess) break;
                res = this.SwapView(IDS_DETAILS_UIA_INFORMATION, PagePath + IDS_EMPLOYEE_PATH + "EmployeeInfo.ascx");
              }
            }
            break;

          case IDS_NODE_GP:
            IGroupProjectManagerCollection GPManager = (IGroupProjectManagerCollection)NewComponent("Welririx.ResourcesManager.GroupProjectManagerCollection");
            GPManager.Manager = m_sCurrentUser;
            // The filter limits the loaded group project links to those whose manager is the
            // current user.
            dbops.Add(new IDOperativeByCommonID(IDS_RM, IDS_GROUP_PROJECT_MGR_MANAGER, ComparisonOperator.Equal, m_sCurrentUser));
            res = GPManager.Load(null, dbops);

            if (res.IsSuccess && res != Result.NoDataFound)
            {
              foreach (IGroupProjectManager componentManager in GPManager)
              {
                // The links are scanned for the one whose group project key equals the node key.
                // Only that link is deleted.
                if (componentManager.GroupProject.GroupProjectKey == Convert.ToInt32(nKey))
                {
                  res = ResourcesManagerBaseMethods.DeleteTransaction(componentManager);
                  if (res.IsSuccess)
                  {
                    res += Page.AddCommand(new CmdTreeDeleteNode(IDS_ResoucesManager_Tree, sNodeId));
                  }
                  if (res.IsSuccess)
                  {
                    if (htHasNodeId(sNodeId))
                    {
                      htDeleteNodeId(sNodeId);
                    }
                    res = SetGPCompList(m_sCurrentUser);
                    // Inside the foreach this break leaves only the loop. The break after the
                    // matched block also ends the loop, so at most one link is deleted.
                    if (!res.IsSuccess) break;
                    res = this.SwapView(IDS_DETAILS_UIA_INFORMATION, PagePath + IDS_GROUPPROJECT_PATH + "WorkOrderGroupProjectInfo.ascx");
                  }
                  break;
                }
              }
            }

            break;

          case "Work Orders":
            // notExist stays true when the work order is neither assigned to this user nor linked
            // to them as manager. In that case the assigned-work-order message is shown.
            bool notExist = true;
            WorkOrderManagerCollection cWOManager;

            IWorkOrder cWOrder = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
            cWOrder.WorkOrderNumber = Convert.ToInt32(nKey);
            res = cWOrder.LoadByKey();
            // When the work order is assigned to the applet user, the assignment is cleared and
            // saved. The node then drops from the node table and the work order list is rebuilt.
            if (cWOrder.AssignedTo.EmployeeID == this.AppletUser)
            {
              cWOrder.AssignedTo.EmployeeID = "";
              res += ResourcesManagerBaseMethods.UpdateTransaction(cWOrder);
              notExist = false;
              if (res.IsSuccess)
              {
                if (htHasNodeId(sNodeId))
                {
                  htDeleteNodeId(sNodeId);
                }
                res = SetWOCompList(m_sCurrentUser, m_iViewRange_WO, m_bHide_GP_WOs);
                if (res.IsSuccess)
                {
                  res = this.SwapView(IDS_DETAILS_UIA_INFORMATION, PagePath + IDS_WO_PATH + "WorkOrderInfo.ascx");
                }
              }
            }

            cWOManager = (WorkOrderManagerCollection)NewComponent("Welririx.ResourcesManager.WorkOrderManagerCollection");
            cWOManager.Manager = m_sCurrentUser;
            dbops.Add(new IDOperativeByCommonID(IDS_RM, IDS_WORKORDER_MGR_MANAGER, ComparisonOperator.Equal, m_sCurrentUser));
            // The user's work order manager links are then loaded and searched for one with this
            // work order number.
            res += cWOManager.Load();

            if (res.IsSuccess && res != Result.NoDataFound)
            {
              foreach (IWorkOrderManager workOrderManager in cWOManager)
              {
                if (workOrderManager.WorkOrder.WorkOrderNumber == Convert.ToInt32(nKey))
                {
                  res = ResourcesManagerBaseMethods.DeleteTransaction(workOrderManager);
                  // bLinkDeleted records whether a manager link was actually deleted, which decides
                  // below between removing the tree node and showing the invalid-removal message.
                  bLinkDeleted = res.IsSuccess;
                  notExist = false;
                  if (res.IsSuccess)
                  {
                    if (htHasNodeId(sNodeId))
                    {
                      htDeleteNodeId(sNodeId);
                    }
                    res = SetWOCompList(m_sCurrentUser, m_iViewRange_WO, m_bHide_GP_WOs);
                    if (res.IsSuccess)
                    {
                      res = this.SwapView(IDS_DETAILS_UIA_INFORMATION, PagePath + IDS_WO_PATH + "WorkOrderInfo.ascx");
                    }
                  }
                  break;
                }
              }
            }

            // The outcome decides the feedback. With no assignment and no link, the assigned
            // message is shown. With a failed link delete, the invalid-removal message is shown.
            // When the link was deleted, the tree node delete command is queued.
            if (notExist)
            {
              string sMsg = LoadLocalString(IDS_Workorder_Assigned);
              res += OpenMessageBox(sMsg);
            }
            else if (res.IsSuccess)
            {
              if (!bLinkDeleted)
              {
                string sMsg = LoadLocalString(IDS_INVALID_RECORD_REMOVAL);
                OpenMessageBox(sMsg, CmdShowMessageBox.MessageBoxType.Informational);
              }
              else
              {
                res += Page.AddCommand(new CmdTreeDeleteNode(IDS_ResoucesManager_Tree, sNodeId));
              }
            }
            break;
          case IDS_NODE_SERVICE:

            // Loads the service request links whose manager is the current user, then scans them
            // for the node key.
            ServiceRequestManagerCollection cmanagerCollection = (ServiceRequestManagerCollection)NewComponent("Welririx.ResourcesManager.ServiceRequestManagerCollection");
            dbops.Add(new IDOperativeByCommonID(IDS_RM, IDS_SERVICEREQUEST_MGR_MANAGER, ComparisonOperator.Equal, m_sCurrentUser));
            res = cmanagerCollection.Load(null, dbops);
            if (res.IsSuccess && !res.IsNoDataFound)
            {
              foreach (IServiceRequestManager serviceManager in cmanagerCollection)
              {
                if (serviceManager.ServiceRequest.ServiceRequestNumber == Convert.ToInt32(nKey))
                {
                  res = ResourcesManagerBaseMethods.DeleteTransaction(serviceManager);
                  // bLinkDeleted stays false when no manager link matches the key, and the
                  // informational message below is then shown.
                  bLinkDeleted = res.IsSuccess;
                  if (res.IsSuccess)
                  {
                    // The tree delete command is queued before the node table and service request
                    // list are updated. A failure there ends the update for this link.
                    res += Page.AddCommand(new CmdTreeDeleteNode(IDS_ResoucesManager_Tree, sNodeId));
                  }
                  if (res.IsSuccess)
                  {
                    if (htHasNodeId(sNodeId))
                    {
                      htDeleteNodeId(sNodeId);
                    }
                    res = SetServiceRequestCompList(m_sCurrentUser);
                    if (!res.IsSuccess) break;
                    res = this.SwapView(IDS_DETAILS_UIA_INFORMATION, PagePath + IDS_SERVICES_PATH + "ServicesInfo.ascx");
                  }
                  break;
                }
              }
            }

            // The invalid-removal message is shown only when all earlier steps succeeded and no
            // link was deleted. An empty link list is one such case.
            if (res.IsSuccess)
            {
              if (!bLinkDeleted)
              {
                string sMsg = LoadLocalString(IDS_INVALID_RECORD_REMOVAL);
                OpenMessageBox(sMsg, CmdShowMessageBox.MessageBoxType.Informational);
              }
            }

            break;
          case IDS_NODE_VEHICLE:
            IVehicleManager vehicleManager = (IVehicleManager)NewComponent("Welririx.ResourcesManager.VehicleManager");
            // The vehicle link is looked up by asset key and current manager. It is deleted only
            // when the load found a row.
            vehicleManager.Asset.AssetKey = Convert.ToInt32(nKey);
            vehicleManager.Manager.EmployeeID = m_sCurrentUser;
            res = vehicleManager.Load();
            if (res.IsSuccess && res != Result.NoDataFound)
            {
              res = ResourcesManagerBaseMethods.DeleteTransaction(vehicleManager);
              if (res.IsSuccess)
              {
                // This node id is rebuilt from IDS_NODE_VEHICLE and the key. It matches sNodeId
                // when the action id has exactly those two segments.
                res += Page.AddCommand(new CmdTreeDeleteNode(IDS_ResoucesManager_Tree, IDS_NODE_VEHICLE + "." + nKey));
              }
              if (res.IsSuccess)
              {
                // After the delete the manager object is cleared, and the node is removed from the
                // node table before the list and view are rebuilt.
                vehicleManager.Clear();
                if (htHasNodeId(sNodeId))
                {
                  htDeleteNodeId(sNodeId);
                }

                // The details path is cut just before the position of IDS_APPLET_FOLDER in
                // PagePath, one character earlier, and the vehicle user control path is appended.
                // If IDS_APPLET_FOLDER is not found, IndexOf returns -1 and Substring throws.
                string path = PagePath.Substring(0, PagePath.IndexOf(IDS_APPLET_FOLDER) - 1);
                path += IDS_CONST_USERCONTROLS_VEHICLE_PATH;

                VehicleManagerCollection vehicleManagers = NewComponent<VehicleManagerCollection>();
                // Rebuilds the vehicle list from a new collection, swaps in the vehicle details
                // control, then refreshes the equipment grid. Each step runs only when the one
                // before succeeded.
                res = SetEquipCompList(vehicleManagers, m_sCurrentUser);
                if (!res.IsSuccess) break;
                res = this.SwapView(IDS_DETAILS_UIA_INFORMATION, path);
                if (!res.IsSuccess) break;
                res = SetEquipGrid(IDS_Vehicle, m_bInquireOnly);
              }
            }

            break;
          case IDS_NODE_PLANTEQUIP:
            IPlantEquipmentManager plantManager = (IPlantEquipmentManager)NewComponent("Welririx.ResourcesManager.PlantEquipmentManager");
            plantManager.Asset.AssetKey = Convert.ToInt32(nKey);
            plantManager.Manager.EmployeeID = m_sCurrentUser;
            res = plantManager.Load();
            if (res.IsSuccess && res != Result.NoDataFound)
            {
              res = ResourcesManagerBaseMethods.DeleteTransaction(plantManager);
              // Each break here leaves the switch at the first failed step, so later tree, list
              // and view updates are skipped.
              if (!res.IsSuccess) break;

              res += Page.AddCommand(new CmdTreeDeleteNode(IDS_ResoucesManager_Tree, sNodeId));
              if (!res.IsSuccess) break;

              plantManager.Clear();

              if (htHasNodeId(sNodeId))
              {
                htDeleteNodeId(sNodeId);
              }

              // As in the vehicle case, the path is cut one character before IDS_APPLET_FOLDER,
              // and the plant equipment control path is appended.
              string path = PagePath.Substring(0, PagePath.IndexOf(IDS_APPLET_FOLDER) - 1);
              path += IDS_CONST_USERCONTROLS_PLANT_PATH;

              PlantEquipmentManagerCollection plantManagers = NewComponent<PlantEquipmentManagerCollection>();
              res = SetEquipCompList(plantManagers, m_sCurrentUser);
              if (!res.IsSuccess) break;
              res = this.SwapView(IDS_DETAILS_UIA_INFORMATION, path);
              if (!res.IsSuccess) break;
              res = SetEquipGrid(IDS_Plant, m_bInquireOnly);
            }
            break;
          case IDS_NODE_FLEETEQUIP:
            IFleetEquipmentManager fleetManager = (IFleetEquipmentManager)NewComponent("Welririx.ResourcesManager.FleetEquipmentManager");
            fleetManager.Manager.EmployeeID = m_sCurrentUser;
            fleetManager.Asset.AssetKey = Convert.ToInt32(nKey);
            // The fleet equipment link is loaded by manager and asset key and deleted only when
            // found. The steps after it stop at the first failure.
            res = fleetManager.Load();
            if (res.IsSuccess && res != Result.NoDataFound)
            {
              res = ResourcesManagerBaseMethods.DeleteTransaction(fleetManager);
              if (!res.IsSuccess) break;

              res += Page.AddCommand(new CmdTreeDeleteNode(IDS_ResoucesManager_Tree, sNodeId));
              if (!res.IsSuccess) break;

              fleetManager.Clear();

              if (htHasNodeId(sNodeId))
              {
                htDeleteNodeId(sNodeId);
              }

              // The base path is built the same way as in the vehicle case, with the fleet control
              // path appended.
              string path = PagePath.Substring(0, PagePath.IndexOf(IDS_APPLET_FOLDER) - 1);
              path += IDS_CONST_USERCONTROLS_FLEET_PATH;

              FleetEquipmentManagerCollection fleetManagers = NewComponent<FleetEquipmentManagerCollection>();
              res = SetEquipCompList(fleetManagers, m_sCurrentUser);
              if (!res.IsSuccess) break;
              res = this.SwapView(IDS_DETAILS_UIA_INFORMATION, path);
              if (!res.IsSuccess) break;
              res = SetEquipGrid(IDS_Fleet, m_bInquireOnly);
            }
            break;
          case IDS_NODE_STOCKAREA:
            IStockArea cStockArea = (IStockArea)NewComponent("Welririx.Inventory.StockArea");
            // Stock area node keys are the stock area ID string. The record is loaded by that ID
            // to get its numeric StockAreaKey, which the manager link uses.
            cStockArea.StockArea = nKey;
            res = cStockArea.LoadByID();
            if (res.IsSuccess && res != Result.NoDataFound)
            {
              IStockAreaManager cStockAreaManager = (IStockAreaManager)NewComponent(rm_StockAreaManagerMoniker);
              cStockAreaManager.StockArea.StockAreaKey = cStockArea.StockAreaKey;
              cStockAreaManager.Manager.EmployeeID = m_sCurrentUser;
              res = cStockAreaManager.Load();
              // The delete is tried whenever the manager load did not report NoDataFound.
              if (res != Result.NoDataFound)
              {
                res = ResourcesManagerBaseMethods.DeleteTransaction(cStockAreaManager);
                if (res.IsSuccess)
                {
                  res += Page.AddCommand(new CmdTreeDeleteNode(IDS_ResoucesManager_Tree, sNodeId));
                  if (res.IsSuccess)
                  {
                    if (htHasNodeId(sNodeId))
                    {
                      htDeleteNodeId(sNodeId);
                    }
                    // Rebuilds the stock area list and, only if that succeeds, swaps the details
                    // view to the stock area information control.
                    res = SetStockAreaCompList(m_sCurrentUser);
                    if (!res.IsSuccess) break;
                    res = this.SwapView(IDS_DETAILS_UIA_INFORMATION, PagePath + IDS_STOCKAREA_PATH + "StockAreaInfo.ascx");
                  }
                }
              }
            }
            break;
        }
      }

      return res;
    }

    public Result UpdateCloseRule()
    {
      // Closes the modal view, passing false to CloseModalView.
      return CloseModalView(false);
    }

    /// <summary>
    /// For remote refresh node
    /// </summary>
    /// <param name="sNodeId"></param>
    /// <returns></returns>
    public virtual Result RefreshNodeRule(string sNodeId)
    {
      // Reloads the children of the given tree node for the current user. Derived classes can
      // override how the refresh is done.
      return LoadChildNodes(sNodeId, m_sCurrentUser);
    }

    /// <summary>
    /// On Save Event of Create Issue Transaction
    /// </summary>
    /// <param name="objs"></param>
    /// <returns></returns>
    public Result OnSaveCreateIssueTransactionForm(params Object[] objs)
    {
      Result res = Result.Success;

      return res;
    }
    #endregion

    /// <summary>
    /// OpenEmployeeAvailabilityCreateRule
    /// </summary>
    /// <returns></returns>
    public Result OpenAvailabilityRule()
    {
      // When no attached employee is found, no form opens and Success is returned.
      Result res = Result.Success;

      // The grid that raised the event is stored in CurrentGrid before the availability form
      // opens.
      CurrentGrid = VContext.SourceID;

      // The employee comes from the component list under IDS_EMPLOYEEATTACH. Its id fills the add
      // action's query string.
      IEmployee employee = (IEmployee)CompList.GetByID(IDS_EMPLOYEEATTACH);

      if (employee != null)
      {
        //call create form
        res = CallChildApplet(IDS_RES_EMPLOYEE_AVAIL_PO_NAME, UpdateAvailabilityDelegate, IDS_QRYSTR_ACTION_ADD + employee.EmployeeID + IDS_SINGLE_QUOTE);
      }
      return res;
    }

    /// <summary>
    /// OpenEmployeeAvailabilityEditRule
    /// </summary>
    /// <returns></returns>
    public Result EditAvailabilityRule(params object[] args)
    {
      Result res = Result.Success;

      // As in the add rule, the source grid id is stored in CurrentGrid first.
      CurrentGrid = VContext.SourceID;
      //call edit form
      res = CallChildApplet(IDS_RES_EMPLOYEE_AVAIL_PO_NAME, UpdateAvailabilityDelegate, IDS_QRYSTR_ACTION_EDIT + args[0] + IDS_SINGLE_QUOTE);

      return res;
    }
  }
}
