/*
 * Builds the context-menu tree of a resource manager screen: employees, fleet and plant equipment,
 * vehicles, stock areas with their classifications and parts, service requests, work orders, group
 * projects and trusted supervisors. Set*CompList methods query the rows for the applet user and
 * cache them in the base CompList under fixed IDs. The matching Load*Nodes methods read those
 * cached collections back, so the Set call must come first; if the entry is missing, no nodes are
 * added. Node IDs are dot-separated paths, and later handlers split them to recover the user,
 * stock area, part or key. A session Hashtable records every node ID issued, so ResetNode only
 * resets nodes the client already has.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using Welririx.Resources;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.CRM;
using Welririx.WorkManagement;
using Welririx.Inventory;
using Welririx.AssetManagement;
using Welririx.Core.Data;
using Welririx.Core.Business;

namespace Welririx.ResourcesManager
{
    /// <summary>
    /// Keeps no fields of its own. All shared state sits in the base CompList, which holds the
    /// cached collections, and in the session Hashtable under "htTreeNodeIds", which holds the
    /// known node IDs. Node changes are queued as commands on VContext.Page or added straight to a
    /// Tree control.
    /// </summary>
    public class ResourcesManagerBase : Welririx.UI.Web.ContainedVisualApplet
    {

        /// <summary>
        /// CompList ID under which SetEmpCompList caches the employee-manager collection and
        /// LoadEmployeeNodes reads it back. Both sides must use this same constant.
        /// </summary>
        protected const string rm_EMCollectionBind = "EmployeesManagers";
        /// <summary>
        /// ID of the tree control. FindControl and GetControlValue look it up by this ID, and every
        /// queued tree command (add, reset, no-more-nodes, context menu) targets it.
        /// </summary>
        protected const string IDS_ResoucesManager_Tree = "TreeInfo";
        /// <summary>
        /// Seeded into the session node-ID table when the table is created, so htHasNodeId reports
        /// the root as known from the first call.
        /// </summary>
        protected const string IDS_NODE_ROOT = "Root";

        #region Node Names
        /// <summary>
        /// These names are used as segments inside dot-separated node IDs, and some double as
        /// default label text. LoadStockAreaClassPartNodes checks whether the Classification and
        /// Part segments are present inside an ID, so renaming one changes how the tree dispatches.
        /// </summary>
        protected const string IDS_NODE_EMP = "Employees";
        protected const string IDS_NODE_CLASSIFICATION = "Classification";
        protected const string IDS_NODE_PART = "Part";
        protected const string IDS_NODE_FLEETEQUIP = "Fleet Equipment";
        protected const string IDS_NODE_PLANTEQUIP = "Plant Equipment";
        protected const string IDS_NODE_STOCKAREA = "Stock Area";
        protected const string IDS_NODE_VEHICLE = "Vehicle";
        /// <summary>
        /// Holds the same text as IDS_NODE_WOS, and IDS_NODE_POS likewise equals
        /// IDS_NODE_PURCHASEORDERS, so IDs built from either constant of a pair match each other.
        /// </summary>
        protected const string IDS_NODE_WO = "Work Orders";
        protected const string IDS_NODE_GP = "Group Projects";
        protected const string IDS_NODE_SERVICE = "Services";
        protected const string IDS_NODE_STATUS = "Status";
        protected const string IDS_NODE_TIMEBANK = "Time Bank";
        protected const string IDS_NODE_TIMEBREAKDOWN = "Time Breakdown";
        protected const string IDS_NODE_ASSIGNED = "Assigned";

        /// <summary>
        /// Middle segments of the employee child node IDs built by AddEmployeeSubNode, in the form
        /// prefix.segment.employeeId, for example Employees.EmpQuals.E100.
        /// </summary>
        protected const string IDS_NODE_EMPQUAL = "EmpQuals";
        protected const string IDS_NODE_EMPJOBCLASS = "EmpJobClass";
        protected const string IDS_NODE_EMPSCHEDULE = "EmpSchedule";
        protected const string IDS_NODE_EMPAVAIL = "EmpAvail";
        protected const string IDS_NODE_EMPTIMEBK = "EmpTimeBk";
        
        protected const string IDS_NODE_RESERVES = "Reserves";
        protected const string IDS_NODE_POS = "Purchase Orders";
        protected const string IDS_NODE_WOS = "Work Orders";
        protected const string IDS_NODE_REQUISITIONS = "Requisitions";
        protected const string IDS_NODE_PURCHASEORDERS = "Purchase Orders";

        /// <summary>
        /// Icon names chosen in the loan logic. "resourceout" marks a resource the user owns but
        /// has lent out, and "resourcein" marks one borrowed from another manager. Each resource
        /// type repeats the same pair.
        /// </summary>
        protected const string IDS_TREE_ICON_EMPLOYEE_LOANED_OUT = "resourceout";
        protected const string IDS_TREE_ICON_EMPLOYEE_ONLOAN = "resourcein";

        /// <summary>
        /// CompList ID that SetGPCompList writes and LoadGroupProjectNodes reads.
        /// </summary>
        protected const string rm_GroupProjectBind = "GroupProjectWO";
        protected const string IDS_NODE_FLEETEQUIPASSIGNED = "FleetEquipAssign";
        protected const string IDS_NODE_FLEETEQUIPTIMEBK = "FleetEquipTimeBreak";
        protected const string IDS_TREE_ICON_FLEETEQUIP_LOANED_OUT = "resourceout";
        protected const string IDS_TREE_ICON_FLEETEQUIP_ONLOAN = "resourcein";
        protected const string fq_DefaultPage = "Employee/ResourceFleetEquipment.ascx";
        protected const string IDS_NODE_TRUSTEDSUP = "Trusted Supervisors";
        protected const string IDS_NODE_PLANTEQUIPASSIGNED = "PlantEquipAssign";
        protected const string IDS_NODE_PLANTEQUIPTIMEBK = "PlantEquipTimeBreak";
        protected const string IDS_TREE_ICON_PLANTEQUIP_LOANED_OUT = "resourceout";
        protected const string IDS_TREE_ICON_PLANTEQUIP_ONLOAN = "resourcein";
        protected const string pq_DefaultPage = "Employee/ResourcePlantEquipment.ascx";
        protected const string IDS_TREE_ICON_VEHICLE_LOANED_OUT = "resourceout";
        protected const string IDS_TREE_ICON_VEHICLE_ONLOAN = "resourcein";
        /// <summary>
        /// LoadCostDetailNodes compares the first node-ID segment against this value to leave out
        /// the Material child.
        /// </summary>
        protected const string IDS_NODE_INSPECTION = "Inspection";
        /// <summary>
        /// Resource-type key matched by the Loan, Revoke and Return option switches. The employee
        /// node code passes it, while the equipment and vehicle code pass short codes instead.
        /// </summary>
        protected const string rm_EMPLOYEE = "Employee";
        protected const string rm_ASSET = "Asset";
        #endregion

        #region local Strings
        //LocalStrings
        public string NoClassification()
        {
            // Every label helper below follows one pattern: a local starts as the fallback text,
            // is passed by ref to LoadLocalString with a resource key, and whatever the call
            // leaves in it is returned. This label also acts as a sentinel inside node IDs.
            // AddClassPartNode writes it in place of a blank classification code, and
            // AddClassDetailNode maps it back to "". Both calls must therefore produce the same
            // text within one request.
            string sNoClass = "None";                                
           
            base.LoadLocalString(ref sNoClass, "sNoClassificaiton");
           
            return sNoClass;
            
        }

        /// <summary>
        /// Fallback text and resource key differ here. The key decides which localized entry may
        /// replace the fallback.
        /// </summary>
        public string AddEmployeeList()
        {
            string sAddEmployeeList = "Add Employee";

            base.LoadLocalString(ref sAddEmployeeList, "AddEmployeeList");

            return sAddEmployeeList;
        }

        public string AddFleetEquipmentList()
        {
            string sAddFleetEquipmentList = "Add Fleet Equipment to List";

            base.LoadLocalString(ref sAddFleetEquipmentList, "AddFleetEquipmentList");

            return sAddFleetEquipmentList;
        }

        public string AddPlantEquipmentList()
        {
            string sAddPlantEquipmentList = "Add Plant Equipment to List";

            base.LoadLocalString(ref sAddPlantEquipmentList, "AddPlantEquipmentList");

            return sAddPlantEquipmentList;
        }

        public string AddVehicleList()
        {
            string sAddVehicleList = "Add Vehicle to List";

            base.LoadLocalString(ref sAddVehicleList, "AddPVehicleList");

            return sAddVehicleList;
        }

        public string AddStockAreaList()
        {
            string sAddStockAreaList = "Add Stock Area to List";

            base.LoadLocalString(ref sAddStockAreaList, "AddStockAreaList");

            return sAddStockAreaList;
        }

        public string AddWorkOrder()
        {
            string sAddWorkOrder = "Add Work Order";

            base.LoadLocalString(ref sAddWorkOrder, "AddWorkOrder");

            return sAddWorkOrder;
        }

        public string AddWorkOrderList()
        {
            string sAddWorkOrderList = "Add Work Order to List";

            base.LoadLocalString(ref sAddWorkOrderList, "AddWorkOrderList");

            return sAddWorkOrderList;
        }

        public string AddGroupProjectList()
        {
            string sAddGroupProjectList = "Add Group Project to List";

            base.LoadLocalString(ref sAddGroupProjectList, "AddGroupProjectList");

            return sAddGroupProjectList;
        }

        public string AddServiceRequestList()
        {
            string sAddServiceRequestList = "Add Service Request to List";

            base.LoadLocalString(ref sAddServiceRequestList, "AddServiceRequestList");

            return sAddServiceRequestList;
        }

        public string AddTrustedSupervisorList()
        {
            string sAddTrustedSupervisorList = "Trust another Supervisor";

            base.LoadLocalString(ref sAddTrustedSupervisorList, "AddTrustedSupervisorList");

            return sAddTrustedSupervisorList;
        }

        /// <summary>
        /// The same string serves as both the fallback text and the resource key.
        /// </summary>
        public string EmployeeCalendarViewer()
        {
            string sEmpCalViewer = "OpenEmployeeCalendar";
            base.LoadLocalString(ref sEmpCalViewer, sEmpCalViewer);

            return sEmpCalViewer;
        }



        /// <summary>
        /// NodeLabor uses the constant as both fallback and key. LoadCostDetailNodes shows the
        /// localized label, while LoadAssignedDetailNodes shows the raw constant.
        /// </summary>
        protected const String IDS_NODE_LABOR = "Labor";
        public string NodeLabor()
        {
            string sNodeLabor = IDS_NODE_LABOR;

            base.LoadLocalString(ref sNodeLabor, IDS_NODE_LABOR);

            return sNodeLabor;
        }

        protected const String IDS_NODE_MATERIAL = "Material";
        public string NodeMaterial()
        {
            string sNodeMat = IDS_NODE_MATERIAL;

            base.LoadLocalString(ref sNodeMat, IDS_NODE_MATERIAL);

            return sNodeMat;
        }

        protected const String IDS_NODE_COSTS = "Costs";
        public string NodeCosts()
        {
            string sNodeCosts = IDS_NODE_COSTS;

            base.LoadLocalString(ref sNodeCosts, IDS_NODE_COSTS);

            return sNodeCosts;
        }


        public string NodeEmployees()
        {
            string sNodeEmp = IDS_NODE_EMP;

            base.LoadLocalString(ref sNodeEmp, IDS_NODE_EMP);

            return sNodeEmp;
        }

        public string NodeClassification()
        {
            string sNodeClassificatoin = IDS_NODE_CLASSIFICATION;

            base.LoadLocalString(ref sNodeClassificatoin, IDS_NODE_CLASSIFICATION);

            return sNodeClassificatoin;
        }

        public string NodePart()
        {
            string sNodePart = IDS_NODE_PART;

            base.LoadLocalString(ref sNodePart, IDS_NODE_PART);

            return sNodePart;
        }

        /// <summary>
        /// The fallback keeps the spaced constant "Fleet Equipment", but the key has no space. The
        /// constant is still what SetEquipGrid binds and what node IDs embed.
        /// </summary>
        public string NodeFleetEquipment()
        {
            string sNodeFleetEmp = IDS_NODE_FLEETEQUIP;

            base.LoadLocalString(ref sNodeFleetEmp, "FleetEquipment");

            return sNodeFleetEmp;
        }

        public string NodePlantEquipment()
        {
            string sNodePlantEmp = IDS_NODE_PLANTEQUIP;

            base.LoadLocalString(ref sNodePlantEmp, "PlantEquipment");

            return sNodePlantEmp;
        }

        public string NodeVehicle()
        {
            string sNodeVehicle = IDS_NODE_VEHICLE;

            base.LoadLocalString(ref sNodeVehicle, IDS_NODE_VEHICLE);

            return sNodeVehicle;
        }

        public string NodeStockArea()
        {
            string sNodeStockArea = IDS_NODE_STOCKAREA;

            base.LoadLocalString(ref sNodeStockArea, "StockArea");

            return sNodeStockArea;
        }

        public string NodeWorkOrders()
        {
            string sNodeWorkOrders = IDS_NODE_WO;

            base.LoadLocalString(ref sNodeWorkOrders, "WorkOrders");

            return sNodeWorkOrders;
        }

        /// <summary>
        /// The fallback "Group Project" is a literal, not IDS_NODE_GP ("Group Projects").
        /// </summary>
        public string NodeGroupProject()
        {
            string sNodeGroupProject = "Group Project";

            base.LoadLocalString(ref sNodeGroupProject, "GroupProject");

            return sNodeGroupProject;
        }

        public string NodeAddInspection()
        {
            string sNodeInsp = "AddInspection";

            base.LoadLocalString(ref sNodeInsp, sNodeInsp);

            return sNodeInsp;
        }

        public string NodeServices()
        {
            string sNodeServices = IDS_NODE_SERVICE;

            base.LoadLocalString(ref sNodeServices, IDS_NODE_SERVICE);

            return sNodeServices;
        }

        public string NodeStatus()
        {
            string sNodeStatus = IDS_NODE_STATUS;

            base.LoadLocalString(ref sNodeStatus, IDS_NODE_STATUS);

            return sNodeStatus;
        }

        public string NodeTimeBank()
        {
            string sNodeTimeBank = IDS_NODE_TIMEBANK;

            base.LoadLocalString(ref sNodeTimeBank, IDS_NODE_TIMEBANK);

            return sNodeTimeBank;
        }

        public string NodeTimeBreakdown()
        {
            string sNodeTimeBreakdown = IDS_NODE_TIMEBREAKDOWN;

            base.LoadLocalString(ref sNodeTimeBreakdown, "TimeBreakdown");

            return sNodeTimeBreakdown;
        }

        /// <summary>
        /// The fallback text "Scheduled Task" differs from the key "Assigned". This label appears
        /// on every Assigned child node built for employees, equipment and cost pages.
        /// </summary>
        public string NodeAssigned()
        {
            string sNodeAssigned = "Scheduled Task";

            base.LoadLocalString(ref sNodeAssigned, IDS_NODE_ASSIGNED);

            return sNodeAssigned;
        }

        public string NodeReserves()
        {
            string sNodeReserves = IDS_NODE_RESERVES;

            base.LoadLocalString(ref sNodeReserves, IDS_NODE_RESERVES);

            return sNodeReserves;
        }

        public string NodeRequisitions()
        {
            string sNodeRequisitions = IDS_NODE_REQUISITIONS;

            base.LoadLocalString(ref sNodeRequisitions, IDS_NODE_REQUISITIONS);

            return sNodeRequisitions;
        }

        public string NodePurchaseOrders()
        {
            string sNodePurchaseOrders = IDS_NODE_PURCHASEORDERS;

            base.LoadLocalString(ref sNodePurchaseOrders, "PurchaseOrders");

            return sNodePurchaseOrders;
        }

        public string NodeTrustedSupervisors()
        {
            string sNodeTrustedSupervisors = "Trusted Supervisors";

            base.LoadLocalString(ref sNodeTrustedSupervisors, "TrustedSupervisors");

            return sNodeTrustedSupervisors;
        }
        #endregion

        #region Local strings for vehicle
        /// <summary>
        /// These vehicle labels are private and are called only from LoadVehicleNode. The fleet and
        /// plant counterparts below are public.
        /// </summary>
        private string OpenVehicle()
        {
            string sOpenVehicle = "Open Vehicle";

            base.LoadLocalString(ref sOpenVehicle, "OpenVehicle");

            return sOpenVehicle;
        }

        private string AddVehicle()
        {
            string sAddVehicle = "Add Vehicle";

            base.LoadLocalString(ref sAddVehicle, "Add Vehicle");

            return sAddVehicle;
        }

        private string DeleteVehicleList()
        {
            string sDelvechicle = "Delete Vehicle from List";

            base.LoadLocalString(ref sDelvechicle, "DeleteVehicleList");

            return sDelvechicle;
        }

        public string OpenPlantEquipment()
        {
            string sOpenPlantEquipment = "Open Plant Equipment";

            base.LoadLocalString(ref sOpenPlantEquipment, "OpenPlantEquipment");

            return sOpenPlantEquipment;
        }
        public string AddPlantEquipment()
        {
            string sAddPlantEquipment = "Add Plant Equipment";

            base.LoadLocalString(ref sAddPlantEquipment, "AddPlantEquipment");

            return sAddPlantEquipment;
        }
        public string DeletePlantEquipmentList()
        {
            string sDelPlantEquipment = "Delete Plant Equipment from List";

            base.LoadLocalString(ref sDelPlantEquipment, "DeletePlantEquipmentList");

            return sDelPlantEquipment;
        }

        public string OpenFleetEquipment()
        {
            string sOpenFleetEquipment = "Open Fleet Equipment";

            base.LoadLocalString(ref sOpenFleetEquipment, "OpenFleetEquipment");

            return sOpenFleetEquipment;
        }
        public string AddFleetEquipment()
        {
            string sAddFleetEquipment = "Add Fleet Equipment";

            base.LoadLocalString(ref sAddFleetEquipment, "AddFleetEquipment");

            return sAddFleetEquipment;
        }
        public string DeleteFleetEquipmentList()
        {
            string sDelFleetEquipment = "Delete Fleet Equipment from List";

            base.LoadLocalString(ref sDelFleetEquipment, "DeleteFleetEquipmentList");

            return sDelFleetEquipment;
        }

        public string OpenServiceRequest()
        {
            string sOpenServiceRequest = "Open Service Request";

            base.LoadLocalString(ref sOpenServiceRequest, "OpenServiceRequest");

            return sOpenServiceRequest;
        }
        public string AddServiceRequest()
        {
            string sAddServiceRequest = "Add Service Request";

            base.LoadLocalString(ref sAddServiceRequest, "AddServiceRequest");

            return sAddServiceRequest;
        }
        public string DeleteServiceRequestList()
        {
            string sDelServiceRequest = "Delete Service Request from List";

            base.LoadLocalString(ref sDelServiceRequest, "DeleteServiceRequestList");

            return sDelServiceRequest;
        }

        public string OpenGroupProject()
        {
            string sOpenGroupProject = "Open Group Project";

            base.LoadLocalString(ref sOpenGroupProject, "OpenGroupProject");

            return sOpenGroupProject;
        }
        public string AddGroupProject()
        {
            string sAddGroupProject = "Add Group Project";

            base.LoadLocalString(ref sAddGroupProject, "AddGroupProject");

            return sAddGroupProject;
        }
        public string DeleteGroupProjectList()
        {
            string sDelGroupProject = "Delete Group Project from List";

            base.LoadLocalString(ref sDelGroupProject, "DeleteGroupProjectList");

            return sDelGroupProject;
        }

        public string OpenWorkOrder()
        {
            string sOpenWorkOrder = "Open Work Order";

            base.LoadLocalString(ref sOpenWorkOrder, "OpenWorkOrder");

            return sOpenWorkOrder;
        }
        public string DeleteWorkOrderList()
        {
            string sDelWorkOrder = "Delete Work Order from List";

            base.LoadLocalString(ref sDelWorkOrder, "DeleteWorkOrderList");

            return sDelWorkOrder;
        }

        /// <summary>
        /// Uses the overload that returns the string, so this class supplies no fallback text of
        /// its own.
        /// </summary>
        public string InsertCostFromSchedule()
        {
            return base.LoadLocalString("InsertScheduleCost");
        }
        public string InsertCostFromEstimate()
        {
            return base.LoadLocalString("InsertEstimateCost");
        }

        /// <summary>
        /// Builds the key from the range argument. For example, "7" gives "ViewRange_7" and "all"
        /// gives "ViewRange_all". LoadGroupProjectNodes uses these for its view-range menu labels.
        /// </summary>
        public string SetViewRangeLocalString(string sLen)
        {
            string sSetViewRange = "ViewRange_" + sLen;

            sSetViewRange = base.LoadLocalString(sSetViewRange);

            return sSetViewRange;
        }

        /// <summary>
        /// bHide true looks up "HideGroupProject" and false looks up "ShowGroupProject". The key
        /// comes back localized.
        /// </summary>
        public string GroupProjectLocalString(bool bHide)
        {
            string sHideGroupProject = "HideGroupProject";
            if (!bHide)
                sHideGroupProject = "ShowGroupProject";

            sHideGroupProject = base.LoadLocalString(sHideGroupProject);

            return sHideGroupProject;
        }
              
        /// <summary>
        /// Maps a resource type to a key that is also the fallback text. rm_EMPLOYEE gives
        /// "LoanEmployee", "PEQ" gives "LoanPlantEquipment" and "FEQ" gives "LoanFleetEquipment".
        /// Any other value, including "VEH" from LoadVehicleNode or a null string, falls to the
        /// default "LoanVehicle".
        /// </summary>
        public string LoanResourceOption(string sRsrcType)
        {
            string sLoanRsrc = "LoanVehicle";
            switch(sRsrcType)
            {
                case rm_EMPLOYEE:
                    sLoanRsrc = "LoanEmployee";
                    break;
                case "PEQ":
                    sLoanRsrc = "LoanPlantEquipment";
                    break;
                case "FEQ":
                    sLoanRsrc = "LoanFleetEquipment";
                    break;
                default:
                    sLoanRsrc = "LoanVehicle";
                    break;
            }

            base.LoadLocalString(ref sLoanRsrc, sLoanRsrc);

            return sLoanRsrc;
        }

        /// <summary>
        /// Uses the same type mapping as LoanResourceOption: "Employee", "PEQ" and "FEQ" have their
        /// own keys, and everything else gives "RevokeVehicle".
        /// </summary>
        public string RevokeResourceOption(string sRsrcType)
        {
            string sRevokeRsrc = "RevokeVehicle";
            switch (sRsrcType)
            {
                case rm_EMPLOYEE:
                    sRevokeRsrc = "RevokeEmployee";
                    break;
                case "PEQ":
                    sRevokeRsrc = "RevokePlantEquipment";
                    break;
                case "FEQ":
                    sRevokeRsrc = "RevokeFleetEquipment";
                    break;
                default:
                    sRevokeRsrc = "RevokeVehicle";
                    break;
            }

            base.LoadLocalString(ref sRevokeRsrc, sRevokeRsrc);

            return sRevokeRsrc;
        }

        /// <summary>
        /// Uses the same type mapping again. Any type other than "Employee", "PEQ" or "FEQ"
        /// resolves to "ReturnVehicle".
        /// </summary>
        public string ReturnResourceOption(string sRsrcType)
        {
            string sReturnRsrc = "ReturnVehicle";
            switch (sRsrcType)
            {
                case rm_EMPLOYEE:
                    sReturnRsrc = "ReturnEmployee";
                    break;
                case "PEQ":
                    sReturnRsrc = "ReturnPlantEquipment";
                    break;
                case "FEQ":
                    sReturnRsrc = "ReturnFleetEquipment";
                    break;
                default:
                    sReturnRsrc = "ReturnVehicle";
                    break;
            }

            base.LoadLocalString(ref sReturnRsrc, sReturnRsrc);

            return sReturnRsrc;
        }
        public string OpenEmployee()
        {
            string sOpenEmployee = "Open Employee";

            base.LoadLocalString(ref sOpenEmployee, "OpenEmployee");

            return sOpenEmployee;
        }
        public string AddEmployee()
        {
            string sAddEmployee = "Add Employee";

            base.LoadLocalString(ref sAddEmployee, "AddEmployee");

            return sAddEmployee;
        }
        public string DeleteEmployeeList()
        {
            string sDelEmployee = "Delete Employee from List";

            base.LoadLocalString(ref sDelEmployee, "DeleteEmployeetList");

            return sDelEmployee;
        }

        public string NodeJobClass()
        {
            string sNodeJobClass = "Job Class";

            base.LoadLocalString(ref sNodeJobClass, "JobClass");

            return sNodeJobClass;
        }
        public string NodeSchedule()
        {
            string sNodeSchedule = "Schedule";

            base.LoadLocalString(ref sNodeSchedule, "Schedule");

            return sNodeSchedule;
        }
        public string NodeQualification()
        {
            string sNodeQualification = "Qualification";

            base.LoadLocalString(ref sNodeQualification, "Qualification");

            return sNodeQualification;
        }

        /// <summary>
        /// Static, so it reads through ServerApplication.Strings instead of the instance's
        /// LoadLocalString. Both part menus call it.
        /// </summary>
        public static string OpenPart()
        {
            string sOpenParts = "Open Part";            

            Welririx.Core.ServerApplication.Strings.LoadLocalString (ref sOpenParts, "OpenPart");
            
            return sOpenParts;
        }
        public string OpenStockArea()
        {
            string sOpenStockArea = "Open Stock Area";

            base.LoadLocalString(ref sOpenStockArea, "OpenStockArea");

            return sOpenStockArea;
        }
        public string AddStockArea()
        {
            string sNewStockArea = "Add Stock Area";

            base.LoadLocalString(ref sNewStockArea, "AddStockArea");

            return sNewStockArea;
        }

        /// <summary>
        /// The transaction type itself is the key, for example "NewIssueTransaction". The menu
        /// builders pass five such keys.
        /// </summary>
        public string AddTransaction(string sType)
        {
            return base.LoadLocalString(sType);
        }

        public string DeleteStockAreaList()
        {
            string sDelStockArea = "Delete Stock Area from List";

            base.LoadLocalString(ref sDelStockArea, "DeleteStockAreaList");

            return sDelStockArea;
        }
        #endregion

        /// <summary>
        /// Rebuilds two cached collections for the user: the stock-area manager rows under
        /// "StockAreaManagerCollection", and one freshly loaded StockArea per manager row under
        /// "StockArea". Load results are not checked, so the method returns Result.Success whenever
        /// it completes.
        /// </summary>
        protected Result SetStockAreaCompList(string sAppletUser)                         
        {  
           
            Result returnValue = Result.Success;

            IStockAreaManagerCollection getStockAreaMgrsCompList = (IStockAreaManagerCollection)base.CompList.GetByID
                ("StockAreaManagerCollection");
            
            // Drops the previous manager collection so the Add below registers the fresh one under
            // the same ID.
            if (getStockAreaMgrsCompList != null)
            {
                base.CompList.RemoveByID("StockAreaManagerCollection");
            }

            getStockAreaMgrsCompList = (IStockAreaManagerCollection)base.NewComponent
                ("Welririx.ResourcesManager.StockAreaManagerCollection");

            // The manager ID must be set before LoadByID, because it is the lookup value for the
            // load.
            getStockAreaMgrsCompList.Manager = sAppletUser;

            getStockAreaMgrsCompList.LoadByID();

            base.CompList.Add(getStockAreaMgrsCompList, "StockAreaManagerCollection");         
            
            IStockAreaCollection getStockAreaCompList = (IStockAreaCollection)base.NewComponent
                ("Welririx.Inventory.StockAreaCollection");
            
            // Each manager row costs one extra LoadByKey, using the key the manager row carries.
            foreach (IStockAreaManager mgr in getStockAreaMgrsCompList)
            {
                IStockArea oSA = (IStockArea)base.NewComponent
                    ("Welririx.Inventory.StockArea");

                oSA.StockAreaKey = mgr.StockArea.StockAreaKey;

                oSA.LoadByKey();

                getStockAreaCompList.Add(oSA);
            }

            base.CompList.Add(getStockAreaCompList, "StockArea");

            return returnValue;
        
        }


        /// <summary>
        /// Takes the last ID segment as the stock area ID; for example, a node ID ending in ".MAIN"
        /// gives MAIN. It loads that area and adds its Classification and Part children only when
        /// the load succeeded, found data, the user has access and the key is positive. Otherwise
        /// it returns the load or reset result without adding children.
        /// </summary>
        public Result LoadStockAreaSubNodes(string sNodeId)
        {

            Result returnValue = ResetNode(sNodeId);
            string[] oSplitId = sNodeId.Split('.');
            string stockId = oSplitId[oSplitId.Length - 1];
            
            

            IStockArea oStockArea = NewComponent<IStockArea>();
            oStockArea.StockArea = stockId;
            // Combines the load outcome with the reset result, so the checks below see a failure
            // from either.
            returnValue += oStockArea.LoadByID();

            if (returnValue.IsSuccess && !returnValue.IsNoDataFound && oStockArea.HasStockAreaAccess() && oStockArea.StockAreaKey > 0)
            {

                returnValue = AddStockAreaSubNode(sNodeId, stockId);

            }

            return returnValue;
        }


        /// <summary>
        /// The first ID segment is reused as the prefix. For a node A.x.MAIN this adds
        /// A.Classification.MAIN and A.Part.MAIN, three-segment IDs that
        /// LoadStockAreaClassPartNodes later expands. Only the second AddTreeNode result is kept in
        /// returnValue.
        /// </summary>
        public Result AddStockAreaSubNode(string sNodeId, string stockId)
        {
            Result returnValue = Result.Success;

            try
            {


                string[] oSplitId = sNodeId.Split('.');
                string sAppUser = oSplitId[0];

                returnValue = AddTreeNode(sNodeId, sAppUser + "." + IDS_NODE_CLASSIFICATION + "." + stockId, IDS_NODE_CLASSIFICATION, "page");
                returnValue = AddTreeNode(sNodeId, sAppUser + "." + IDS_NODE_PART + "." + stockId, IDS_NODE_PART, "page");

            }
            catch (Exception e)
            {
                // Exceptions are shown in an error box instead of propagating, and returnValue
                // keeps whatever was last assigned.
                VisualApplet.OpenErrorBox(e, VContext.Page);

            }
            return returnValue;

        }       

        
        /// <summary>
        /// Reads the manager collection cached by SetStockAreaCompList. If that entry is missing,
        /// nothing is added and the reset result is returned. If it is empty, the node is marked as
        /// having no children. One menu collection is built once and shared by every stock-area
        /// node. In inquire-only mode that collection stays empty.
        /// </summary>
        public Result LoadStockAreaNodes (string sNodeId, bool bInquireOnly)                         
        {              
            

            Result returnValue = ResetNode(sNodeId);
            
            MenuCommandCollection stockMenuCommand = new MenuCommandCollection();

            if (!bInquireOnly)
            {
                stockMenuCommand.Add(new MenuCommand(OpenStockArea(), "OpenViewerRule"));
                stockMenuCommand.Add(new MenuCommand(DeleteStockAreaList(), "OnDeleteRule"));
                
            }

            object tree = FindControl(IDS_ResoucesManager_Tree);

            IStockAreaManagerCollection oSAmanager = (IStockAreaManagerCollection)CompList.GetByID("StockAreaManagerCollection");
            
                        
            if (oSAmanager != null)                                                            
            {
                if (oSAmanager.Count > 0)
                {
                    foreach (IStockAreaManager oAreaManager in oSAmanager)
                    {
                        // Access is checked per area, so areas without access are skipped
                        // silently.
                        if (oAreaManager.StockArea.HasStockAreaAccess())
                        {                            
                            string stockNumber = oAreaManager.StockArea.StockArea;
                            // The child ID is the parent ID plus the stock area code, for example
                            // parent.MAIN, and its label is the bare code.
                            returnValue = LoadTreeNodes(tree, sNodeId + "." + stockNumber,
                            stockNumber, "page", stockMenuCommand, sNodeId);                            
                        }
                    }
                }
                else
                {
                    returnValue = NoMoreTreeNodes(sNodeId);
                }
            }
            
            return returnValue;
            
        } 

        
        /// <summary>
        /// Dispatches on segment count. A.Classification.MAIN (three segments) lists the
        /// classifications, and A.Classification.MAIN.PUMPS (four segments) lists the parts in
        /// PUMPS. Any ID containing the Part segment lists parts. Because the IndexOf tests require
        /// a position above zero, the segment cannot start the ID. The helpers' results are
        /// discarded, so only the ResetNode result is returned.
        /// </summary>
        public Result LoadStockAreaClassPartNodes(string sNodeId, bool bInquireOnly)                         
        {
            Result returnValue = ResetNode(sNodeId);
            bool bHasMenuCommands = false;
            string[] arrNodeId = sNodeId.Split('.');

            if (sNodeId.IndexOf(IDS_NODE_CLASSIFICATION) > 0)
            {
                if (arrNodeId.Length == 3)
                {
                    // We are on Classification node, but need to add
                    // the child nodes: classification list.

                    AddClassPartNode(sNodeId, IDS_NODE_CLASSIFICATION, bInquireOnly, bHasMenuCommands);

                }

                else if (arrNodeId.Length == 4)
                {
                    // We are retrieving the parts based on the 
                    // classification we are currently viewing.
                    
                    AddClassDetailNode(sNodeId, bInquireOnly);
                }

            }
            else if (sNodeId.IndexOf(IDS_NODE_PART) > 0)
            {
                // We are on the parts node.
                AddClassPartNode(sNodeId, IDS_NODE_PART, bInquireOnly, true);
            }
            
            return returnValue;
        }

        
        
        /// <summary>
        /// Parses the ID as user.Classification.stockArea.classification. The NoClassification
        /// label is turned back into "" so it can match the trimmed blank codes of unclassified
        /// parts. For example, A.Classification.MAIN.None lists the parts in MAIN whose code is
        /// blank.
        /// </summary>
        public Result AddClassDetailNode(string sNodeId, bool bInquireOnly)                
        {
            Result returnValue = Result.Success;


            string[] arrNodeId = sNodeId.Split('.');

            string sAppUserID = arrNodeId[0];

            string sClassification = arrNodeId[arrNodeId.Length - 1];            
            
            if (sClassification == NoClassification())
            {
                sClassification = "";
            }

            MenuCommandCollection stockMenuCommand = new MenuCommandCollection();
            
            // Open Part is added even in inquire-only mode. Only the transaction commands depend
            // on the flag.
            stockMenuCommand.Add(new MenuCommand(OpenPart(), "OpenViewerRule"));
            
            if (!bInquireOnly)
            {
                stockMenuCommand.Add(new MenuCommand(AddTransaction("NewIssueTransaction"), "IssueTransaction"));
                stockMenuCommand.Add(new MenuCommand(AddTransaction("NewReserveTransaction"), "ReserveTransaction"));
                stockMenuCommand.Add(new MenuCommand(AddTransaction("NewReceiptTransaction"), "ReceiptTransaction"));
                stockMenuCommand.Add(new MenuCommand(AddTransaction("NewAdjustmentTransaction"), "AdjustTransaction"));
                stockMenuCommand.Add(new MenuCommand(AddTransaction("NewTransferTransaction"), "TransferTransaction"));
            }
            
            object tree = FindControl(IDS_ResoucesManager_Tree);

            // The second-to-last segment is the stock area; in the example above that is MAIN.
            string sStockArea = arrNodeId[arrNodeId.Length - 2];

            IStockInformationCollection getStockInfo = 
            (IStockInformationCollection)NewComponent("Welririx.Inventory.StockInformationCollection");
            
            IStockArea getStockArea = (IStockArea)NewComponent("Welririx.Inventory.StockArea");
            
            if (getStockInfo != null && getStockArea != null)
            {
                getStockArea.StockArea = sStockArea;
                
                returnValue = getStockArea.LoadByID();
                
                // Stock records are loaded only for an area that exists and that the user may
                // access. Otherwise no children are added and the load result is returned.
                if (returnValue.IsSuccess && !returnValue.IsNoDataFound && getStockArea.HasStockAreaAccess())
                {
                    
                    getStockInfo.MaxCollectionRecords = 0;

                    getStockInfo.StockArea = getStockArea.StockAreaKey;

                    getStockInfo.Load();

                    

                    // Every stock record in the area is scanned, and only those whose trimmed
                    // classification code equals the requested one are kept. The ArrayList drops
                    // repeated part numbers, so a part stored in several records appears once.
                    if (getStockInfo.Count > 0)
                    {
                        string sPartNode = "";
                        string sPartNumber = "";
                        string sCurrentClass = "";
                        System.Collections.ArrayList arrPartNumbers = new ArrayList();


                        foreach (IStockInformation oStockInfo in getStockInfo)
                        {
                           sCurrentClass = oStockInfo.Part.PartClassification.Code;
                            if (sCurrentClass.Trim() == sClassification)
                            {
                                sPartNumber = oStockInfo.Part.PartNumber;

                                if (!arrPartNumbers.Contains(sPartNumber))
                                {

                                    // The parent ID is rebuilt with the NoClassification label for
                                    // blank codes so it matches the node ID that AddClassPartNode
                                    // created.
                                    if (sClassification == "")
                                    {
                                       sPartNode = sAppUserID + "." + IDS_NODE_CLASSIFICATION + "." + sStockArea + "." + NoClassification();
                                    }
                                    else
                                    {
                                        sPartNode = sAppUserID + "." + IDS_NODE_CLASSIFICATION + "." + sStockArea + "." + sClassification;
                                    }

                                    // The child ID places classification before stock area, in the
                                    // form user.Classification.class.stock.part. For a blank class
                                    // in MAIN with part P1 this gives A.Classification..MAIN.P1,
                                    // with an empty segment, under the parent
                                    // A.Classification.MAIN.None.
                                    returnValue = LoadTreeNodes(tree, sAppUserID + "." + IDS_NODE_CLASSIFICATION + "." +
                                        sClassification + "." + sStockArea + "." + sPartNumber,
                                    sPartNumber, "page", stockMenuCommand, sPartNode);
                                    arrPartNumbers.Add(sPartNumber);
                                }
                                
                            }
                           

                        }
                    }
                 }
            }
            else
            {
              // Reached only when either component could not be created. In that case the node is
              // marked as having no children.
              returnValue = NoMoreTreeNodes(sNodeId);
            }

            return returnValue;


        }


          /// <summary>
          /// Treats the last segment as the part number and the one before it as the stock area,
          /// and keeps everything earlier, with a trailing dot, as a prefix. For
          /// A.Classification.PUMPS.MAIN.P1 the prefix is A.Classification.PUMPS. and the first
          /// child is A.Classification.PUMPS.Requisitions.MAIN.P1. Every child is marked as having
          /// no further children.
          /// </summary>
          public Result LoadStockAreaPartNodes(string sNodeId)                         
          {
              Result returnValue = ResetNode(sNodeId);

              try
              {


                  string[] arrNodeId = sNodeId.Split('.');

                  string sPartNumber = arrNodeId[arrNodeId.Length - 1];
                  string sStockArea = arrNodeId[arrNodeId.Length - 2];

                  String sStart = "";

                  for (int i = 0; i < arrNodeId.Length - 2; i++)
                  {
                      sStart += arrNodeId[i] + ".";
                  }


                  // Requisitions and Purchase Orders need the Materials Management license, and
                  // Work Orders needs Work Management. Reserves is added regardless of license.
                  if (base.CurrentUser.HasLicense("Materials Management"))
                  {
                      returnValue = AddTreeNode(sNodeId, sStart + "Requisitions." + sStockArea + "." + sPartNumber, IDS_NODE_REQUISITIONS, "none");

                      // Each step runs only if the previous add succeeded, so the first failure
                      // stops the rest of the chain and is returned.
                      if (returnValue.IsSuccess)
                      {
                          NoMoreTreeNodes(sStart + "Requisitions." + sStockArea + "." + sPartNumber);
                      }

                      if (returnValue.IsSuccess)
                      {
                          returnValue = AddTreeNode(sNodeId, sStart + "Purchase Orders." + sStockArea + "." + sPartNumber, "Purchase Orders", "none");
                      }

                      if (returnValue.IsSuccess)
                      {
                          NoMoreTreeNodes(sStart + "Purchase Orders." + sStockArea + "." + sPartNumber);
                      }
                  }


                  if (returnValue.IsSuccess)
                  {
                      returnValue = AddTreeNode(sNodeId, sStart + "Reserves." + sStockArea + "." + sPartNumber
                        , NodeReserves(), "none");

                  }

                  if (returnValue.IsSuccess)
                  {
                      NoMoreTreeNodes(sStart + "Reserves." + sStockArea + "." + sPartNumber);
                  }

                  
                  if (base.CurrentUser.HasLicense("Work Management"))
                  {
                      if (returnValue.IsSuccess)
                      {
                          returnValue = AddTreeNode(sNodeId, sStart + "Work Orders." + sStockArea + "." + sPartNumber
                              , "Work Orders", "none");

                      }

                      if (returnValue.IsSuccess)
                      {
                          NoMoreTreeNodes(sStart + "Work Orders." + sStockArea + "." + sPartNumber);
                      }
                  }
                  
              }
              catch (Exception e)
              {
                  VisualApplet.OpenErrorBox(e, VContext.Page);

              }              
              
              return returnValue;
          }



          /// <summary>
          /// Loads the employee-manager rows where the user is either the owner (Manager) or the
          /// current holder (CurrentManager), and caches them under rm_EMCollectionBind. The two
          /// Like clauses are joined with Or inside a nest that is And-ed to the outer collection.
          /// The resulting list therefore holds both the user's own employees and those on loan to
          /// the user.
          /// </summary>
          public Result SetEmpCompList(string sAppUser)
          {
              Result result = Result.Success;
              IEmployeeManagerCollection oEmpManagerCollection = (IEmployeeManagerCollection)CompList.GetByID(rm_EMCollectionBind);
              if (oEmpManagerCollection != null) CompList.RemoveByID(rm_EMCollectionBind);

              oEmpManagerCollection = (IEmployeeManagerCollection)NewComponent("Welririx.ResourcesManager.EmployeeManagerCollection");

              DBOperativeCollection parentIDSOps = new DBOperativeCollection();
              DBOperativeCollection myIDSOps = new DBOperativeCollection();
              string sComID = "ResourcesManager";
              string sSub = "EmployeeManager.Manager.EmployeeID";
              myIDSOps.Add(new IDOperativeByCommonID(sComID, sSub, ComparisonOperator.Like, sAppUser));
              sSub = "EmployeeManager.CurrentManager.EmployeeID";
              myIDSOps.Add(new IDOperativeByCommonID(sComID, sSub, ComparisonOperator.Like, sAppUser));
              parentIDSOps.Add(new IDOpNestCollection(myIDSOps, Concatinator.Or, Concatinator.And));

              result += oEmpManagerCollection.Load(parentIDSOps);
              CompList.Add(oEmpManagerCollection, rm_EMCollectionBind);
              return result;
          }


          

         /// <summary>
         /// Reads the collection cached by SetEmpCompList. Each AddEmployeeNode result overwrites
         /// the last, so the returned value reflects the final employee only. If the entry is
         /// missing, nothing is added.
         /// </summary>
         public Result LoadEmployeeNodes(string sNodeId, bool bInquireOnly, string sCurrentUser)                                                           
         {
             Result oRetResult = ResetNode(sNodeId);

              IEmployeeManagerCollection getEmpMgrsCompList = (IEmployeeManagerCollection)CompList.GetByID(rm_EMCollectionBind);
              if (getEmpMgrsCompList != null)
              {
                  if (getEmpMgrsCompList.Count > 0)
                  {
                      foreach (IEmployeeManager oEmpMgr in getEmpMgrsCompList)
                      {
                          oRetResult = AddEmployeeNode(oEmpMgr, sNodeId, bInquireOnly, sCurrentUser);
                      }
                  }
                  else
                  {
                      oRetResult = NoMoreTreeNodes(sNodeId);
                  }
              }
              return oRetResult;
         }
         
        /// <summary>
        /// Picks the menu and icon from the loan state. When the user owns the employee and still
        /// holds it, Loan and Delete are offered. When the user owns it but another manager holds
        /// it, Revoke is offered with the loaned-out icon. When the user does not own it, Return is
        /// offered with the on-loan icon. In inquire-only mode the menu stays empty and the icon
        /// stays "resource".
        /// </summary>
        protected Result AddEmployeeNode(IEmployeeManager oEmployeeManager, string sNodeId, bool bInquireOnly, string sCurrentUser)                                                           
         {
             Result returnValue = Result.Success;

             string sEmpNodeId;
             string sEmpName;
             string sIcon = "resource";

             MenuCommandCollection empLoan = new MenuCommandCollection();

             if (!bInquireOnly)
             {
                 if (oEmployeeManager.Manager.EmployeeID == sCurrentUser)
                 {
                     // Unlike the equipment and vehicle versions, this compares the current holder
                     // with the owner rather than with sCurrentUser. Inside this branch the two
                     // tests coincide.
                     if (oEmployeeManager.CurrentManager.EmployeeID == oEmployeeManager.Manager.EmployeeID)
                     {
                         empLoan.Add(new MenuCommand(LoanResourceOption(rm_EMPLOYEE), "LoanResource"));
                         empLoan.Add(new MenuCommand(DeleteEmployeeList(), "OnDeleteRule"));
                     }
                     else
                     {
                         empLoan.Add(new MenuCommand(RevokeResourceOption(rm_EMPLOYEE), "RevokeResource"));
                         sIcon = IDS_TREE_ICON_EMPLOYEE_LOANED_OUT;
                     }
                 }
                 else
                 {
                     empLoan.Add(new MenuCommand(ReturnResourceOption(rm_EMPLOYEE), "ReturnResource"));
                     sIcon = IDS_TREE_ICON_EMPLOYEE_ONLOAN;
                 }
                 empLoan.Add(new MenuCommand(OpenEmployee(), "OpenViewerRule"));
                 empLoan.Add(new MenuCommand(EmployeeCalendarViewer(), "OpenEmployeeCalendar"));
             }

             object tree = FindControl(IDS_ResoucesManager_Tree);
             // The employee node ID is fixed to Employees.employeeId, and its parent is fixed to
             // IDS_NODE_EMP whatever sNodeId holds.
             sEmpNodeId = "Employees." + oEmployeeManager.Employee.EmployeeID;
             // Gives the label "E100 - name" when either name part is non-empty, and "E100 (No
             // Name)" otherwise.
             if (oEmployeeManager.Employee.Contact.Identity.FirstName.Length > 0 || oEmployeeManager.Employee.Contact.Identity.LastName.Length > 0)
                 sEmpName = oEmployeeManager.Employee.EmployeeID + " - " + oEmployeeManager.Employee.Name;
             else
                 sEmpName = oEmployeeManager.Employee.EmployeeID + " (No Name)";
             returnValue = LoadTreeNodes(tree, sEmpNodeId, sEmpName, sIcon, empLoan, IDS_NODE_EMP);
            
             return returnValue;
         }

         
         /// <summary>
         /// Takes everything after the first dot as the employee ID, so Employees.E100 gives E100
         /// and any later dots are kept. Children are added only when the loaded employee has a
         /// first or last name. Otherwise only the reset result is returned.
         /// </summary>
         public Result LoadEmployeeSubNodes(string sNodeId)                                               
         {
            
             Result result = ResetNode(sNodeId);
             string sEmployeeId = sNodeId.Substring(sNodeId.IndexOf(".") + 1);
             IEmployee oEmployee = (IEmployee)base.NewComponent("Welririx.Resources.Employee");
             oEmployee.EmployeeID = sEmployeeId;
             oEmployee.LoadByKey();

             if (oEmployee.Contact.Identity.FirstName != String.Empty || oEmployee.Contact.Identity.LastName != String.Empty)
             {
                 result = AddEmployeeSubNode(sNodeId, sEmployeeId);
             }

             return result;
         }

         /// <summary>
         /// The prefix is the first ID segment, Employees for nodes built by AddEmployeeNode, so
         /// the children become Employees.Assigned.E100, Employees.EmpJobClass.E100 and so on. Each
         /// child is marked as having no further children, and only the last command's result
         /// survives in returnValue.
         /// </summary>
         private Result AddEmployeeSubNode(string sNodeId, string empId)        
         {
             Result returnValue = Result.Success;

             try
             {

                 string[] oSplitId = sNodeId.Split('.');
                 string sAppUser = oSplitId[0];

                 returnValue = AddTreeNode(sNodeId, sAppUser + "." + IDS_NODE_ASSIGNED + "." + empId, NodeAssigned(), "none");
                 returnValue = NoMoreTreeNodes(sAppUser + "." + IDS_NODE_ASSIGNED + "." + empId);

                 returnValue = AddTreeNode(sNodeId, sAppUser + "." + IDS_NODE_EMPJOBCLASS + "." + empId, NodeJobClass(), "none");
                 returnValue = NoMoreTreeNodes(sAppUser + "." + IDS_NODE_EMPJOBCLASS + "." + empId);

                 returnValue = AddTreeNode(sNodeId, sAppUser + "." + IDS_NODE_EMPQUAL + "." + empId, NodeQualification(), "none");
                 returnValue = NoMoreTreeNodes(sAppUser + "." + IDS_NODE_EMPQUAL + "." + empId);

                 returnValue = AddTreeNode(sNodeId, sAppUser + "." + IDS_NODE_EMPSCHEDULE + "." + empId, NodeSchedule(), "none");
                 returnValue = NoMoreTreeNodes(sAppUser + "." + IDS_NODE_EMPSCHEDULE + "." + empId);

                 returnValue = AddTreeNode(sNodeId, sAppUser + "." + IDS_NODE_EMPTIMEBK + "." + empId, NodeTimeBreakdown(), "none");
                 returnValue = NoMoreTreeNodes(sAppUser + "." + IDS_NODE_EMPTIMEBK + "." + empId);

             }
             catch (Exception e)
             {
                 VisualApplet.OpenErrorBox(e, VContext.Page);

             }

             return returnValue;

         }

         /// <summary>
         /// Reads "FleetEquipmentManagers", which SetEquipCompList caches. Unlike the employee
         /// loop, results are accumulated with +=, so a failure from any node is carried into the
         /// returned value.
         /// </summary>
         public Result LoadFleetEquipmentNodes(string sNodeId, bool bInquireOnly, string sCurrentUser)                                    
         {
             Result returnResult = ResetNode(sNodeId);

             object tree = FindControl(IDS_ResoucesManager_Tree);
             IFleetEquipmentManagerCollection fqEMCols = (IFleetEquipmentManagerCollection)CompList.GetByID("FleetEquipmentManagers");

             if (fqEMCols != null)
             {
                 if (fqEMCols.Count > 0)
                 {
                     foreach (IFleetEquipmentManager fqEM in fqEMCols)
                     {
                         returnResult += LoadFleetEquipmentNode(tree, fqEM, sNodeId, bInquireOnly, sCurrentUser);
                     }
                 }
                 else
                 {
                     returnResult = NoMoreTreeNodes(sNodeId);
                 }
             }
             return returnResult;
         }

         /// <summary>
         /// The node ID appends the numeric asset key, and the label shows Asset.ID. For example,
         /// parent "Fleet Equipment" with key 42 gives Fleet Equipment.42, which LoadEquipSubNodes
         /// later splits. Open is listed first in editable mode. Both loan tests compare against
         /// sCurrentUser.
         /// </summary>
         public Result LoadFleetEquipmentNode(object objTree, IFleetEquipmentManager objFleetEquipManager, string sNodeId, bool bInquireOnly, string sCurrentUser)
         {
             Result returnResult = Result.Success;
             string fqID = objFleetEquipManager.Asset.ID;
             string asKey = objFleetEquipManager.Asset.AssetKey.ToString();
             string strIcon = "resource";
             MenuCommandCollection fqLoanMenu = new MenuCommandCollection();

             if (!bInquireOnly)
             {
                 fqLoanMenu.Add(new MenuCommand(OpenFleetEquipment(), "OpenViewerRule"));

                 if (objFleetEquipManager.Manager.EmployeeID == sCurrentUser)
                 {
                     if (objFleetEquipManager.CurrentManager.EmployeeID == sCurrentUser)
                     {
                         fqLoanMenu.Add(new MenuCommand(LoanResourceOption("FEQ"), "LoanResource"));
                         fqLoanMenu.Add(new MenuCommand(DeleteFleetEquipmentList(), "OnDeleteRule"));
                     }
                     else  // manager != assisgned to
                     {
                         fqLoanMenu.Add(new MenuCommand(RevokeResourceOption("FEQ"), "RevokeResource"));
                         strIcon = IDS_TREE_ICON_FLEETEQUIP_LOANED_OUT;
                     }
                 }
                 else  //  manager != userName
                 {
                     fqLoanMenu.Add(new MenuCommand(ReturnResourceOption("FEQ"), "ReturnResource"));
                     strIcon = IDS_TREE_ICON_FLEETEQUIP_ONLOAN;
                 }

             }

             returnResult = LoadTreeNodes(objTree, sNodeId + "." + asKey, fqID, strIcon, fqLoanMenu, sNodeId);

             return returnResult;
         }

         /// <summary>
         /// Uses segment 1 as the key, so for Fleet Equipment.42 the children are sAssignPrefix.42
         /// and sTimeBKPrefix.42. Both are marked as having no children, and only the final result
         /// is returned. An ID with fewer than two segments throws IndexOutOfRangeException.
         /// </summary>
         public Result LoadEquipSubNodes(string sNodeId, string sAssignPrefix, string sTimeBKPrefix)                     
         {
         
             Result result = ResetNode(sNodeId);
             string[] arNodes = sNodeId.Split('.');

             result = AddChildNode(sNodeId, sAssignPrefix + "." + arNodes[1], NodeAssigned(), "none");
             result = NoMoreTreeNodes(sAssignPrefix + "." + arNodes[1]);

             result = AddChildNode(sNodeId, sTimeBKPrefix + "." + arNodes[1], NodeTimeBreakdown(), "none");
             result = NoMoreTreeNodes(sTimeBKPrefix + "." + arNodes[1]);

             return result;
         }

         /// <summary>
         /// Dispatches on the runtime type name of the collection the caller passes. That instance
         /// replaces any cached one, is loaded with the same owner-or-holder filter used for
         /// employees, and is cached under its type's ID. Any other type matches no case, so
         /// nothing is loaded and Success is returned.
         /// </summary>
         public Result SetEquipCompList(object objCollection, string sAppletUser)                     
         {  
           
             Result oResult = Result.Success;

             string sEquipType = objCollection.GetType().ToString();

             DBOperativeCollection myIDSOps = new DBOperativeCollection();

             DBOperativeCollection parentIDSOps = new DBOperativeCollection();

             switch (sEquipType)
             {
                 case "Welririx.ResourcesManager.FleetEquipmentManagerCollection":
                     #region Set Fleet Equipment 
                     // The old cached entry is removed before the new one is added under the same
                     // ID. The filter collections are shared, but only one case runs per call.
                     IFleetEquipmentManagerCollection oFleetCol = (IFleetEquipmentManagerCollection)CompList.GetByID("FleetEquipmentManagers");
                     if (oFleetCol != null) CompList.RemoveByID("FleetEquipmentManagers");
                     oFleetCol = (IFleetEquipmentManagerCollection)objCollection;
                     myIDSOps.Add(new IDOperativeByCommonID("ResourcesManager", "FleetEquipmentManager.Manager.EmployeeID", ComparisonOperator.Like, sAppletUser));
                     myIDSOps.Add(new IDOperativeByCommonID("ResourcesManager", "FleetEquipmentManager.CurrentManager.EmployeeID", ComparisonOperator.Like, sAppletUser));
                     parentIDSOps.Add(new IDOpNestCollection(myIDSOps, Concatinator.Or, Concatinator.And));
                     oResult += oFleetCol.Load(parentIDSOps);
                     CompList.Add(oFleetCol, "FleetEquipmentManagers");
                     #endregion
                     break;

                 case "Welririx.ResourcesManager.PlantEquipmentManagerCollection":
                     #region Set Plant Equipment 
                     IPlantEquipmentManagerCollection oPlantCol = (IPlantEquipmentManagerCollection)CompList.GetByID("PlantEquipmentManagers");
                     if (oPlantCol != null) CompList.RemoveByID("PlantEquipmentManagers");
                     oPlantCol = (IPlantEquipmentManagerCollection)objCollection;
                     myIDSOps.Add(new IDOperativeByCommonID("ResourcesManager", "PlantEquipmentManager.Manager.EmployeeID", ComparisonOperator.Like, sAppletUser));
                     myIDSOps.Add(new IDOperativeByCommonID("ResourcesManager", "PlantEquipmentManager.CurrentManager.EmployeeID", ComparisonOperator.Like, sAppletUser));
                     parentIDSOps.Add(new IDOpNestCollection(myIDSOps, Concatinator.Or, Concatinator.And));
                     oResult += oPlantCol.Load(parentIDSOps);
                     CompList.Add(oPlantCol, "PlantEquipmentManagers");
                     #endregion
                     break;

                 case "Welririx.ResourcesManager.VehicleManagerCollection":
                     #region Set Vehicle 
                     IVehicleManagerCollection oVehicleCol = (IVehicleManagerCollection)CompList.GetByID("VehicleManagers");
                     if (oVehicleCol != null) CompList.RemoveByID("VehicleManagers");
                     oVehicleCol = (IVehicleManagerCollection)objCollection;
                     myIDSOps.Add(new IDOperativeByCommonID("ResourcesManager", "VehicleManager.Manager.EmployeeID", ComparisonOperator.Like, sAppletUser));
                     myIDSOps.Add(new IDOperativeByCommonID("ResourcesManager", "VehicleManager.CurrentManager.EmployeeID", ComparisonOperator.Like, sAppletUser));
                     parentIDSOps.Add(new IDOpNestCollection(myIDSOps, Concatinator.Or, Concatinator.And));
                     oResult += oVehicleCol.Load(parentIDSOps);
                     CompList.Add(oVehicleCol, "VehicleManagers");
                     #endregion
                     break;
             }

             return oResult;
         }

         /// <summary>
         /// Reads "PlantEquipmentManagers" from CompList, so SetEquipCompList must first have run
         /// with a plant-equipment collection. Results are accumulated with +=.
         /// </summary>
         public Result LoadPlantEquipNodes(string sNodeId, bool bInquireOnly, string sCurrentUser)                                    
         {
         
            Result returnResult = ResetNode(sNodeId);

            object tree = FindControl(IDS_ResoucesManager_Tree);
            IPlantEquipmentManagerCollection plantEMCols = (IPlantEquipmentManagerCollection)CompList.GetByID("PlantEquipmentManagers");
            
            if (plantEMCols != null)
            {
                if (plantEMCols.Count > 0)
                {
                    foreach (IPlantEquipmentManager plantEM in plantEMCols)
                    {
                        returnResult += LoadPlantEquipNode(tree, plantEM, sNodeId, bInquireOnly, sCurrentUser);
                    }
                }
                else
                {
                    returnResult = NoMoreTreeNodes(sNodeId);
                }
            }
            return returnResult;
         }

         /// <summary>
         /// Builds the node ID parent.assetKey and applies the same three-way loan logic as fleet
         /// equipment, passing "PEQ" for the plant-specific labels.
         /// </summary>
         public Result LoadPlantEquipNode(object objTree, IPlantEquipmentManager objPlantEquipManager, string sNodeId, bool bInquireOnly, string sCurrentUser)                                    
         {
             Result returnResult = Result.Success;
            string plantID = objPlantEquipManager.Asset.ID;
            string asKey = objPlantEquipManager.Asset.AssetKey.ToString();
            string strIcon = "resource";
            MenuCommandCollection plantLoanMenu = new MenuCommandCollection();

            if (!bInquireOnly)
            {
                plantLoanMenu.Add(new MenuCommand(OpenPlantEquipment(), "OpenViewerRule"));

                if (objPlantEquipManager.Manager.EmployeeID == sCurrentUser)
                {
                    if (objPlantEquipManager.CurrentManager.EmployeeID == sCurrentUser)
                    {
                        plantLoanMenu.Add(new MenuCommand(LoanResourceOption("PEQ"), "LoanResource"));
                        plantLoanMenu.Add(new MenuCommand(DeletePlantEquipmentList(), "OnDeleteRule"));
                    }
                    else  // manager != assisgned to
                    {
                        plantLoanMenu.Add(new MenuCommand(RevokeResourceOption("PEQ"), "RevokeResource"));
                        strIcon = IDS_TREE_ICON_PLANTEQUIP_LOANED_OUT;
                    }
                }
                else  //  manager != userName
                {
                    plantLoanMenu.Add(new MenuCommand(ReturnResourceOption("PEQ"), "ReturnResource"));
                    strIcon = IDS_TREE_ICON_PLANTEQUIP_ONLOAN;
                }

            }

            returnResult = LoadTreeNodes(objTree, sNodeId + "." + asKey, plantID, strIcon, plantLoanMenu, sNodeId);
            return returnResult;
         }

         /// <summary>
         /// Reads "VehicleManagers" cached by SetEquipCompList. If that entry is missing, no
         /// vehicle nodes are added.
         /// </summary>
         public Result LoadVehicleNodes(string sNodeId, bool bInquireOnly, string sCurrentUser)                                    
         {
             Result returnResult = ResetNode(sNodeId);
             object tree = FindControl(IDS_ResoucesManager_Tree);
             IVehicleManagerCollection vehicleMCols = (IVehicleManagerCollection)CompList.GetByID("VehicleManagers");

             if (vehicleMCols != null)
             {
                 if (vehicleMCols.Count > 0)
                 {
                     foreach (IVehicleManager vehicle in vehicleMCols)
                     {
                         returnResult += LoadVehicleNode(tree, vehicle, sNodeId, bInquireOnly, sCurrentUser);
                     }
                 }
                 else
                 {
                     returnResult = NoMoreTreeNodes(sNodeId);
                 }
             }

             return returnResult;
         }

         /// <summary>
         /// Passes "VEH" to the option helpers. That value reaches their default branches, which
         /// are the vehicle keys.
         /// </summary>
         public Result LoadVehicleNode(object objTree, IVehicleManager objVehicleManager, string sNodeId, bool bInquireOnly, string sCurrentUser)                                    
         {
             Result returnResult = Result.Success;
            string vehicleID = objVehicleManager.Asset.ID;
            string asKey = objVehicleManager.Asset.AssetKey.ToString();
            string strIcon = "resource";
            MenuCommandCollection vehicleLoanMenu = new MenuCommandCollection();

            if (!bInquireOnly)
            {
                vehicleLoanMenu.Add(new MenuCommand(OpenVehicle(), "OpenViewerRule"));

                if (objVehicleManager.Manager.EmployeeID == sCurrentUser)
                {
                    if (objVehicleManager.CurrentManager.EmployeeID == sCurrentUser)
                    {
                        vehicleLoanMenu.Add(new MenuCommand(LoanResourceOption("VEH"), "LoanResource"));
                        vehicleLoanMenu.Add(new MenuCommand(DeleteVehicleList(), "OnDeleteRule"));
                    }
                    else  // manager != assisgned to
                    {
                        vehicleLoanMenu.Add(new MenuCommand(RevokeResourceOption("VEH"), "RevokeResource"));
                        strIcon = IDS_TREE_ICON_VEHICLE_LOANED_OUT;
                    }
                }
                else  //  manager != userName
                {
                    vehicleLoanMenu.Add(new MenuCommand(ReturnResourceOption("VEH"), "ReturnResource"));
                    strIcon = IDS_TREE_ICON_VEHICLE_ONLOAN;   
                }

            }

            returnResult = LoadTreeNodes(objTree, sNodeId + "." + asKey, vehicleID, strIcon, vehicleLoanMenu, sNodeId);
            
            return returnResult;
         }


        
        
        /// <summary>
        /// Expects a three-segment ID such as A.Part.MAIN or A.Classification.MAIN, and takes the
        /// last segment as the stock area. It emits one child per distinct part number or per
        /// distinct classification code. A blank code becomes the NoClassification label.
        /// Classification children have four segments and route to AddClassDetailNode when
        /// expanded.
        /// </summary>
        private Result AddClassPartNode(string sNodeId, string sNodeType, bool bInquireOnly, bool bHasMenuOptions)     
        {
            Result returnValue = Result.Success;
            string[] arrNodeId = sNodeId.Split('.');

            string sAppUserID = arrNodeId[0];            

            MenuCommandCollection stockMenuCommand = new MenuCommandCollection();
            
            // With bHasMenuOptions false, which is the case for the classification list, every
            // child gets an empty menu.
            if (bHasMenuOptions)
            {
            stockMenuCommand.Add(new MenuCommand(OpenPart(), "OpenViewerRule"));
            if (!bInquireOnly)
            {
                stockMenuCommand.Add(new MenuCommand(AddTransaction("NewIssueTransaction"), "IssueTransaction"));
                stockMenuCommand.Add(new MenuCommand(AddTransaction("NewReserveTransaction"), "ReserveTransaction"));
                stockMenuCommand.Add(new MenuCommand(AddTransaction("NewReceiptTransaction"), "ReceiptTransaction"));
                stockMenuCommand.Add(new MenuCommand(AddTransaction("NewAdjustmentTransaction"), "AdjustTransaction"));
                stockMenuCommand.Add(new MenuCommand(AddTransaction("NewTransferTransaction"), "TransferTransaction"));            
            }
            }
            

            object tree = FindControl(IDS_ResoucesManager_Tree);


            string sStockArea = arrNodeId[arrNodeId.Length - 1];

            
            // create the component objects          

            IStockInformationCollection getStockInfo =
            (IStockInformationCollection)NewComponent("Welririx.Inventory.StockInformationCollection");

            IStockArea getStockArea = (IStockArea)NewComponent("Welririx.Inventory.StockArea");

            if (getStockInfo != null && getStockArea != null)
            {
                getStockArea.StockArea = sStockArea;

                returnValue = getStockArea.LoadByID();

                if (returnValue.IsSuccess && !returnValue.IsNoDataFound && getStockArea.HasStockAreaAccess())
                {

                    getStockInfo.MaxCollectionRecords = 0;

                    getStockInfo.StockArea = getStockArea.StockAreaKey;

                    getStockInfo.Load();


                    if (getStockInfo.Count > 0)
                    {
                        System.Collections.ArrayList arrParts = new ArrayList();

                        string sClassItem = "";

                        foreach (IStockInformation oStockInfo in getStockInfo)
                        {

                            sClassItem = oStockInfo.Part.PartNumber;                            

                            // sClassItem is reassigned in both branches, so the value set just
                            // above never reaches the tree.
                            if (sNodeType == IDS_NODE_PART)
                            {
                                sClassItem = oStockInfo.Part.PartNumber;

                            }
                            else
                            {
                                sClassItem = oStockInfo.Part.PartClassification.Code;
                                if (sClassItem.Trim() == String.Empty)
                                {
                                    sClassItem = NoClassification();
                                }
                            }

                            // The ArrayList keeps one node per distinct item. A classification
                            // shared by many parts yields a single node.
                            if (!arrParts.Contains(sClassItem))
                            {
                                returnValue = LoadTreeNodes(tree, sAppUserID + "." + sNodeType + "." + sStockArea + "." + sClassItem,
                                    sClassItem, "page", stockMenuCommand, sAppUserID + "." + sNodeType + "." + sStockArea);
                                arrParts.Add(sClassItem);
                            }

                        }
                    }

                }
            }
            else
            {
                returnValue = NoMoreTreeNodes(sNodeId);
            }

            return returnValue;
            
                   
        
        }
     


        /// <summary>
        /// Configures the shared equipment grid. The type is matched case-insensitively to set the
        /// title and bind name, and an unknown type leaves both unchanged. CanAdd is switched on
        /// first and switched off again in inquire-only mode. Any exception is shown in an error
        /// box and reported as NoDataFound rather than rethrown.
        /// </summary>
        protected Result SetEquipGrid(string GridType, bool bInquireOnly)
        {
            Result oResult = Result.Success;
            try
            {
                Grid oGridControl = (Grid)this.FindControl("gResourceEquipment");

                switch (GridType.ToUpper())
                { 
                   case "FLEET":
                       oGridControl.Title = NodeFleetEquipment();
                       oGridControl.Bind = IDS_NODE_FLEETEQUIP;
                       break;
                   case "PLANT":
                       oGridControl.Title = NodePlantEquipment();
                       oGridControl.Bind = IDS_NODE_PLANTEQUIP;
                       break;

                   case "VEHICLE":
                       oGridControl.Title = NodeVehicle();
                       oGridControl.Bind = IDS_NODE_VEHICLE;
                       break;                       

                }

                oGridControl.CanAdd = true;
                oGridControl.OnRowAddRuleId = "RuleAddEquip";
                oGridControl.OnRowDeleteRuleId = "RuleDeleteEquip";

                if (bInquireOnly)
                {
                    oGridControl.CanEdit = false;
                    oGridControl.CanAdd = false;
                    oGridControl.CanDelete = false;
                    // Clearing Zoom on the first column stops that column from opening a linked
                    // viewer while the grid is read-only.
                    oGridControl.Columns[0].Zoom = "";
                }
            }
            catch (Exception oEx)
            {
                this.OpenErrorBox(oEx);
                oResult = Result.NoDataFound;
            }

            return oResult;
        }


        //===============================
        // Service Request region
        //===============================

        public Result SetServiceRequestCompList(string sAppletUser)
        {
            // get service request issued by the current user and is
            // not resolved. Store it in the cache.

            Result returnValue = Result.Success;


            // Any earlier service-request collection is removed, and a new empty one is registered
            // straight away. It is therefore in CompList even if both queries below return
            // nothing.
            IServiceRequestCollection getServReqCompList = (IServiceRequestCollection)CompList.GetByID("ServicesRequest");

            if (getServReqCompList != null)
            {
                CompList.RemoveByID("ServicesRequest");
            }

            getServReqCompList = (IServiceRequestCollection)NewComponent("Welririx.CRM.ServiceRequestCollection");

            CompList.Add(getServReqCompList, "ServicesRequest");

            IServiceRequestManagerCollection oIssueServiceRequestCollection =
                (IServiceRequestManagerCollection)NewComponent("Welririx.ResourcesManager.ServiceRequestManagerCollection");

            DBOperativeCollection myIDSOps = new DBOperativeCollection();

            // ID's
            myIDSOps.Add
                (new IDOperativeByCommonID("ResourcesManager", "ServiceRequestManager.Manager", ComparisonOperator.Equal, sAppletUser));

            // "N" restricts both queries to requests not yet resolved.
            myIDSOps.Add
                (new IDOperativeByCommonID("ResourcesManager", "ServiceRequestManager.ServiceRequest.IsResolved", ComparisonOperator.Like, "N"));

            // Assigned rather than accumulated, so the earlier result is discarded here.
            returnValue = oIssueServiceRequestCollection.Load(myIDSOps);

            foreach (IServiceRequestManager oIssueServiceRequestManager in oIssueServiceRequestCollection)
            {

                getServReqCompList.Add(oIssueServiceRequestManager.ServiceRequest);

            }

            // The operator collection is reused for a second query: requests where the user is the
            // inspector.
            myIDSOps.Clear();
            myIDSOps.Add
                (new IDOperativeByCommonID("CRM", "ServiceRequest.Inspector.EmployeeID", ComparisonOperator.Like, sAppletUser));

            myIDSOps.Add
                (new IDOperativeByCommonID("CRM", "ServiceRequest.IsResolved", ComparisonOperator.Like, "N"));


            IServiceRequestCollection getInspectionReqCompList =
                (IServiceRequestCollection)NewComponent("Welririx.CRM.ServiceRequestCollection");

            if (getInspectionReqCompList != null)
            {

                returnValue += getInspectionReqCompList.Load(myIDSOps);

                if (returnValue.IsSuccess)
                {
                 
                    // A request already present from the manager query is skipped by comparing
                    // request numbers. The nested loop costs one pass over the list per inspected
                    // request.
                    foreach (IServiceRequest oIssueServiceRequest in getInspectionReqCompList)
                    {
                        bool IsMatch=false;
                        foreach (IServiceRequest oServiceRequest in getServReqCompList)
                        {
                            if (oServiceRequest.ServiceRequestNumber == oIssueServiceRequest.ServiceRequestNumber)
                            {
                                IsMatch = true;
                            }
                        }
                        if (!IsMatch)
                        {
                            returnValue += getServReqCompList.Add(oIssueServiceRequest);
                        }

                    }
                
                }
            }


            // The collection is added to CompList again under the same ID when it is non-empty.
            if (getServReqCompList.Count > 0)

                CompList.Add(getServReqCompList, "ServicesRequest");



            return returnValue;
        }

        /// <summary>
        /// Builds one node per cached request, with the ID parent.requestNumber and the number as
        /// the label. All nodes share one menu, which is empty in inquire-only mode. If
        /// "ServicesRequest" is missing from CompList, nothing is added.
        /// </summary>
        public Result LoadServiceRequestNodes(string sNodeId, bool bInquireOnly)
        {
            Result oRetResult = ResetNode(sNodeId);

            MenuCommandCollection oServiceRequestCommands = new MenuCommandCollection();
            if (!bInquireOnly)
            {

                oServiceRequestCommands.Add(new MenuCommand(OpenServiceRequest(), "OpenViewerRule"));
                oServiceRequestCommands.Add(new MenuCommand(AddServiceRequest(), "OnAddRule"));
                oServiceRequestCommands.Add(new MenuCommand(DeleteServiceRequestList(), "OnDeleteRule"));
                oServiceRequestCommands.Add(new MenuCommand(AddTransaction("NewReserveTransaction"), "ReserveTransaction"));
                oServiceRequestCommands.Add(new MenuCommand(AddTransaction("NewIssueTransaction"), "IssueTransaction"));
            }

            object tree = FindControl(IDS_ResoucesManager_Tree);

            IServiceRequestCollection getServCompList = (IServiceRequestCollection)CompList.GetByID("ServicesRequest");

            if (getServCompList != null)
            {
                if (getServCompList.Count > 0)
                {
                    foreach (IServiceRequest oServRequest in getServCompList)
                    {
                        string sServiceRequestNumber = oServRequest.ServiceRequestNumber.ToString();
                        oRetResult = LoadTreeNodes
                        (tree, sNodeId + "." + sServiceRequestNumber, sServiceRequestNumber,
                       "page", oServiceRequestCommands, sNodeId);                       
                    }
                }
                else
                {
                    NoMoreTreeNodes(sNodeId);
                }
            }

            return oRetResult;
        }

        /// <summary>
        /// Merges three sources into one work-order list cached under "WorkOrders". The first is
        /// orders the user manages and the second is orders assigned to the user. The third, added
        /// when bHideGP is false, is orders belonging to the user's group projects. All are open
        /// (no completion date) and lie within the view window. addedWONos keeps each work-order
        /// number once. The list is sorted by number only when the group-project load succeeds.
        /// </summary>
        public Result SetWOCompList(string sAppletUser, int iViewRange, bool bHideGP)
        {  // *********************Work Order*************************
            Result returnValue = Result.Success;
            List<int> addedWONos = new List<int>();
            IWorkOrderCollection getWOCompList = (IWorkOrderCollection)CompList.GetByID("WorkOrders");
            if (getWOCompList != null)
            {
                CompList.RemoveByID("WorkOrders");
            }
            getWOCompList = NewComponent<IWorkOrderCollection>();
            IWorkOrderManagerCollection oWOManagers = NewComponent<IWorkOrderManagerCollection>();
            oWOManagers.Manager = sAppletUser;

            DBOperativeCollection myIDSOps = new DBOperativeCollection();
            DBOperativeCollection dateRangeIDSOps = new DBOperativeCollection();
            // The anchor is the "ViewDate" state value when one is set, and the server's current
            // date otherwise.
            DateTime dateTimeNow = (GetStateValue("ViewDate") != null) ? GetStateValue<DateTime>("ViewDate") : ServerApplication.GetDateNow();
            // Truncating to midnight makes the window whole days. With iViewRange 7 and anchor day
            // D, the window is after midnight of D up to and including midnight of D+7, or
            // unscheduled.
            dateTimeNow = new DateTime(dateTimeNow.Year, dateTimeNow.Month, dateTimeNow.Day, 0, 0, 0);
            DateTime dateTimeAdded = dateTimeNow.AddDays(iViewRange);
            myIDSOps.Add(new IDOperativeByCommonID("ResourcesManager", "WorkOrderManager.Manager", ComparisonOperator.Equal, sAppletUser));
            // An iViewRange of 0 skips the date window entirely, so every open order is included
            // regardless of schedule.
            if (iViewRange != 0)
            {
                dateRangeIDSOps.Add(new IDOperativeByCommonID("ResourcesManager", "WorkOrderManager.WorkOrder.ScheduledDateTime", ComparisonOperator.GreaterThan, dateTimeNow));
                dateRangeIDSOps.Add(new IDOperativeByCommonID("ResourcesManager", "WorkOrderManager.WorkOrder.ScheduledDateTime", ComparisonOperator.LessThanorEqualTo, dateTimeAdded));
                DBOperativeCollection scheduleIDSOps = new DBOperativeCollection();
                // The two range bounds are And-ed in their own nest, and that nest is Or-ed with
                // the unscheduled test. This keeps unscheduled orders whatever the window.
                scheduleIDSOps.Add(new IDOpNestCollection(dateRangeIDSOps, Concatinator.And, Concatinator.Or));
                scheduleIDSOps.Add(new IDOperativeByCommonID("ResourcesManager", "WorkOrderManager.WorkOrder.ScheduledDateTime", ComparisonOperator.EqualorIsNull, null));
                myIDSOps.Add(new IDOpNestCollection(scheduleIDSOps, Concatinator.Or, Concatinator.And));
            }
            myIDSOps.Add(new IDOperativeByCommonID("ResourcesManager", "WorkOrderManager.WorkOrder.CompletedDateTime", ComparisonOperator.EqualorIsNull, null));
            returnValue = oWOManagers.Load(myIDSOps, true);
            foreach (IWorkOrderManager oWOManager in oWOManagers)
            {
                returnValue += getWOCompList.Add(oWOManager.WorkOrder);
                addedWONos.Add(oWOManager.WorkOrder.WorkOrderNumber);
            }

            // The same window is rebuilt for the WorkOrder entity itself, this time restricted to
            // orders assigned to the user.
            myIDSOps.Clear();
            dateRangeIDSOps.Clear();
            if (iViewRange != 0)
            {
                dateRangeIDSOps.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.ScheduledDateTime", ComparisonOperator.GreaterThan, dateTimeNow));
                dateRangeIDSOps.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.ScheduledDateTime", ComparisonOperator.LessThanorEqualTo, dateTimeAdded));
                DBOperativeCollection scheduleIDSOps = new DBOperativeCollection();
                scheduleIDSOps.Add(new IDOpNestCollection(dateRangeIDSOps, Concatinator.And, Concatinator.Or));
                scheduleIDSOps.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.ScheduledDateTime", ComparisonOperator.EqualorIsNull, null));
                myIDSOps.Add(new IDOpNestCollection(scheduleIDSOps, Concatinator.Or, Concatinator.And));
            }
            myIDSOps.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.CompletedDateTime", ComparisonOperator.EqualorIsNull, null));
            myIDSOps.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.AssignedTo.EmployeeID", ComparisonOperator.Like, sAppletUser));


            IWorkOrderCollection oAssignedWorkOrders = NewComponent<IWorkOrderCollection>();
            returnValue += oAssignedWorkOrders.Load(myIDSOps);
            if (returnValue.IsSuccess)
            {
                //This results are only WorkOrders that are assigned to this user.
                foreach (IWorkOrder oWorkOrder in oAssignedWorkOrders)
                {
                    if (!addedWONos.Contains(oWorkOrder.WorkOrderNumber))
                    {
                        getWOCompList.Add(oWorkOrder);
                        addedWONos.Add(oWorkOrder.WorkOrderNumber);
                    }
                }  
            }

            if(!bHideGP) //rebuild link work orders query
            {
                IGroupProjectManagerCollection oGPManagers = NewComponent<IGroupProjectManagerCollection>();
                myIDSOps.Clear();
                myIDSOps.Add(new IDOperativeByCommonID("ResourcesManager", "GroupProjectManager.Manager", ComparisonOperator.Equal, sAppletUser));
                // returnValue is replaced by this load's result, so earlier outcomes are not
                // carried past this point.
                returnValue = oGPManagers.Load(null,myIDSOps);
                if(returnValue.IsSuccess && returnValue != Result.NoDataFound)
                {
                    
                    foreach (IGroupProjectManager oGPManager in oGPManagers)
                    {
                         
                        foreach (IWorkOrder item in oGPManager.GroupProject.WorkOrders)
                        {
                            // Filters in memory. The start bound is inclusive here (>=), and
                            // NullDefault.DateTimeDefault stands for an order with no schedule or
                            // no completion date.
                            if((item.ScheduledDateTime>= dateTimeNow && item.ScheduledDateTime <= dateTimeAdded) 
                                || iViewRange == 0 || item.ScheduledDateTime == NullDefault.DateTimeDefault)
                            {
                                if(item.CompletedDateTime == NullDefault.DateTimeDefault && !addedWONos.Contains(item.WorkOrderNumber))
                                {
                                    getWOCompList.Add(item);
                                    addedWONos.Add(item.WorkOrderNumber);
                                }
                            }

                        }
                    }
                    // Sorts ascending by work-order number, so the orders from all three sources
                    // are interleaved by number.
                    getWOCompList.Sort(delegate(IComponent x, IComponent y)
                    {
                        return ((IWorkOrder)x).WorkOrderNumber.CompareTo(((IWorkOrder)y).WorkOrderNumber);
                    });
                }

            }

           
            CompList.Add(getWOCompList, "WorkOrders");
            return returnValue;
        }
 
        /// <summary>
        /// Reads the "WorkOrders" collection that SetWOCompList cached. Each child has the ID
        /// parent.workOrderNumber and the number as its label. The shared menu adds open, add,
        /// delete and two inventory transactions when editing is allowed.
        /// </summary>
        public Result LoadWorkOrderdNodes(string sNodeId, bool bInquireOnly)
        {
            Result oRetResult = ResetNode(sNodeId);

            MenuCommandCollection oMainMenuCommnads = new MenuCommandCollection();
            if (!bInquireOnly)
            {
                oMainMenuCommnads.Add(new MenuCommand(OpenWorkOrder(), "OpenViewerRule"));
                oMainMenuCommnads.Add(new MenuCommand(AddWorkOrder(), "OnAddRule"));
                oMainMenuCommnads.Add(new MenuCommand(DeleteWorkOrderList(), "OnDeleteRule"));
                oMainMenuCommnads.Add(new MenuCommand(AddTransaction("NewReserveTransaction"), "ReserveTransaction"));
                oMainMenuCommnads.Add(new MenuCommand(AddTransaction("NewIssueTransaction"), "IssueTransaction"));
            }

            object oTree = FindControl(IDS_ResoucesManager_Tree);

            IWorkOrderCollection getWOCompList = (IWorkOrderCollection)CompList.GetByID("WorkOrders");



            if (getWOCompList != null)
            {
                if (getWOCompList.Count > 0)
                {
                    string sWorkOrderNumber;
                    foreach (IWorkOrder workOrder in getWOCompList)
                    {
                        sWorkOrderNumber = workOrder.WorkOrderNumber.ToString();
                        oRetResult = LoadTreeNodes
                            (oTree, sNodeId + "." + sWorkOrderNumber, sWorkOrderNumber,
                            "page", oMainMenuCommnads, sNodeId);
                    }
                }
                else
                {
                    oRetResult = NoMoreTreeNodes(sNodeId);
                }
            }

            return oRetResult;
        }
 
        //===============================
        // Group Project region
        //===============================

        public Result SetGPCompList(string sAppletUser)
        {
            // get group project issued by the current user
            Result returnValue = Result.Success;


            IGroupProjectCollection getGPCompList = (IGroupProjectCollection)CompList.GetByID(rm_GroupProjectBind);

            if (getGPCompList != null)
            {
                CompList.RemoveByID(rm_GroupProjectBind);
            }

            getGPCompList = (IGroupProjectCollection)NewComponent
                ("Welririx.WorkManagement.GroupProjectCollection");

            IGroupProjectManagerCollection oGPManagers = (IGroupProjectManagerCollection)NewComponent
                ("Welririx.ResourcesManager.GroupProjectManagerCollection");

            DBOperativeCollection myIDSOps = new DBOperativeCollection();

            // ID's
            myIDSOps.Add
                (new IDOperativeByCommonID("ResourcesManager", "GroupProjectManager.Manager", ComparisonOperator.Equal, sAppletUser));

            returnValue = oGPManagers.Load(null, myIDSOps);

            // Result.NoDataFound is compared separately because the IsSuccess check alone lets
            // that outcome through.
            if (returnValue.IsSuccess && returnValue != Result.NoDataFound)
            {

                foreach (IGroupProjectManager oGPManager in oGPManagers)
                {
                    getGPCompList.Add(oGPManager.GroupProject);
                }
            }

            CompList.Add(getGPCompList, rm_GroupProjectBind);
            return returnValue;
        }

        /// <summary>
        /// Child IDs use GroupProjectKey, not a display name, for both the ID segment and the
        /// label. The editable menu also carries the five view-range commands (1, 7, 14, 30 and all
        /// days) whose labels come from SetViewRangeLocalString.
        /// </summary>
        public Result LoadGroupProjectNodes(string sNodeId, bool bInquireOnly)
        {
            Result oRetResult = ResetNode(sNodeId);

            MenuCommandCollection oGPCommands = new MenuCommandCollection();
            if (!bInquireOnly)
            {
                oGPCommands.Add(new MenuCommand(OpenGroupProject(), "OpenViewerRule"));
                oGPCommands.Add(new MenuCommand(AddGroupProject(), "OnAddRule"));
                oGPCommands.Add(new MenuCommand(DeleteGroupProjectList(), "OnDeleteRule"));
                oGPCommands.Add(new MenuCommand(SetViewRangeLocalString("1"), "SetViewRange1"));
                oGPCommands.Add(new MenuCommand(SetViewRangeLocalString("7"), "SetViewRange7"));
                oGPCommands.Add(new MenuCommand(SetViewRangeLocalString("14"), "SetViewRange14"));
                oGPCommands.Add(new MenuCommand(SetViewRangeLocalString("30"), "SetViewRange30"));                
                oGPCommands.Add(new MenuCommand(SetViewRangeLocalString("all"), "SetViewRangeAll"));
                oGPCommands.Add(new MenuCommand(AddTransaction("NewReserveTransaction"), "ReserveTransaction"));
                oGPCommands.Add(new MenuCommand(AddTransaction("NewIssueTransaction"), "IssueTransaction"));
                
            }

            object oTree = FindControl(IDS_ResoucesManager_Tree);

            IGroupProjectCollection getGPCompList = (IGroupProjectCollection)CompList.GetByID(rm_GroupProjectBind);

            if (getGPCompList != null)
            {
                if (getGPCompList.Count > 0)
                {
                    string sGP; 

                    foreach (IGroupProject gp in getGPCompList)
                    {
                        sGP = gp.GroupProjectKey.ToString();
                        oRetResult = LoadTreeNodes
                            (oTree, sNodeId + "." + sGP, sGP,
                            "page", oGPCommands, sNodeId);
                    }
                }
                else
                {
                    oRetResult = NoMoreTreeNodes(sNodeId);
                }
            }

            return oRetResult;
        }

        
        #region Trusted Supervisor
        /// <summary>
        /// Loads the trusted supervisors directly instead of from a cache. Each supervisor is added
        /// as parent.employeeId with the label "E100(Last, First)" and is marked as having no
        /// children. Only the last command's result is returned.
        /// </summary>
        public Result LoadTrustedSupervisorNodes(string sAppletUser, string sNodeId)
        {
            Result returnValue = ResetNode(sNodeId);

            ITrustedSupervisorManagerCollection oTrustedSupervisorManagers =
                (ITrustedSupervisorManagerCollection)NewComponent("Welririx.ResourcesManager.TrustedSupervisorManagerCollection");

            oTrustedSupervisorManagers.Manager = sAppletUser;


            oTrustedSupervisorManagers.LoadByID();

            if (oTrustedSupervisorManagers.Count > 0)
            {
                foreach (ITrustedSupervisorManager oTrustSupManager in oTrustedSupervisorManagers)
                {
                    returnValue = AddTreeNode(sNodeId, sNodeId + "." + oTrustSupManager.TrustedSupervisor.EmployeeID, oTrustSupManager.TrustedSupervisor.EmployeeID + "(" + oTrustSupManager.TrustedSupervisor.Contact.Identity.LastName + ", " + oTrustSupManager.TrustedSupervisor.Contact.Identity.FirstName + ")", "page");
                    returnValue = NoMoreTreeNodes(sNodeId + "." + oTrustSupManager.TrustedSupervisor.EmployeeID);
                }
            }
            else
            {
                NoMoreTreeNodes(sNodeId);
            }

            return returnValue;
        }
        #endregion

        /// <summary>
        /// Keeps every segment except the last as a prefix and reinserts a resource segment before
        /// the final key. For W.Assigned.123 this gives W.Assigned.Labor.123 and so on. Labor is
        /// always added, while the Fleet, Plant and Vehicle children depend on licenses. Vehicle
        /// shares the Asset Fleet license. Labels here are the raw constants, not localized
        /// strings.
        /// </summary>
        public Result LoadAssignedDetailNodes(string sNodeID)
        {
            Result returnValue = ResetNode(sNodeID);
            string[] sSplit = sNodeID.Split('.');
            string sStart = "";

            for (int iCount = 0; iCount < sSplit.Length - 1; iCount++)
            {
                sStart += sSplit[iCount] + ".";
            }

            returnValue = AddChildNode(sNodeID, sStart + IDS_NODE_LABOR + "." + sSplit[sSplit.Length - 1], IDS_NODE_LABOR, "none");
            NoMoreTreeNodes(sStart + IDS_NODE_LABOR + "." + sSplit[sSplit.Length - 1]);
            if (CurrentUser.HasLicense("Asset Fleet"))
            {
                returnValue = AddChildNode(sNodeID, sStart + IDS_NODE_FLEETEQUIP + "." + sSplit[sSplit.Length - 1], IDS_NODE_FLEETEQUIP, "none");
                NoMoreTreeNodes(sStart + IDS_NODE_FLEETEQUIP + "." + sSplit[sSplit.Length - 1]);
            }
            if (CurrentUser.HasLicense("Asset Plant"))
            {
                returnValue = AddChildNode(sNodeID, sStart + IDS_NODE_PLANTEQUIP + "." + sSplit[sSplit.Length - 1], IDS_NODE_PLANTEQUIP, "none");
                NoMoreTreeNodes(sStart + IDS_NODE_PLANTEQUIP + "." + sSplit[sSplit.Length - 1]);
            }
            if (CurrentUser.HasLicense("Asset Fleet"))
            {
                returnValue = AddChildNode(sNodeID, sStart + IDS_NODE_VEHICLE + "." + sSplit[sSplit.Length - 1], IDS_NODE_VEHICLE, "none");
                NoMoreTreeNodes(sStart + IDS_NODE_VEHICLE + "." + sSplit[sSplit.Length - 1]);
            }

            return returnValue;
        }

        /// <summary>
        /// Uses the same ID scheme as LoadAssignedDetailNodes but with localized labels. It adds a
        /// Material child when the first segment is not "Inspection" and the user has the Inventory
        /// Control license.
        /// </summary>
        public Result LoadCostDetailNodes(string sNodeID)
        {
            Result returnValue = ResetNode(sNodeID);
            string[] sSplit = sNodeID.Split('.');
            string sStart = "";

            for (int iCount = 0; iCount < sSplit.Length - 1; iCount++)
            {
                sStart += sSplit[iCount] + ".";
            }

            returnValue = AddChildNode(sNodeID, sStart + IDS_NODE_LABOR + "." + sSplit[sSplit.Length - 1], NodeLabor(), "none");
            NoMoreTreeNodes (sStart + IDS_NODE_LABOR + "." + sSplit[sSplit.Length - 1]);
            if (CurrentUser.HasLicense("Asset Fleet"))
            {
                returnValue = AddChildNode(sNodeID, sStart + IDS_NODE_FLEETEQUIP + "." + sSplit[sSplit.Length - 1], NodeFleetEquipment(), "none");
                NoMoreTreeNodes(sStart + IDS_NODE_FLEETEQUIP + "." + sSplit[sSplit.Length - 1]);
            }
            if (CurrentUser.HasLicense("Asset Plant"))
            {
                returnValue = AddChildNode(sNodeID, sStart + IDS_NODE_PLANTEQUIP + "." + sSplit[sSplit.Length - 1], NodePlantEquipment(), "none");
                NoMoreTreeNodes(sStart + IDS_NODE_PLANTEQUIP + "." + sSplit[sSplit.Length - 1]);
            }
            if (sSplit[0] != IDS_NODE_INSPECTION && CurrentUser.HasLicense("Inventory Control"))
            {
                returnValue = AddChildNode(sNodeID, sStart + IDS_NODE_MATERIAL + "." + sSplit[sSplit.Length - 1], NodeMaterial(), "none");
                NoMoreTreeNodes(sStart + IDS_NODE_MATERIAL + "." + sSplit[sSplit.Length - 1]);
            }
            if (CurrentUser.HasLicense("Asset Fleet"))
            {
                returnValue = AddChildNode(sNodeID, sStart + IDS_NODE_VEHICLE + "." + sSplit[sSplit.Length - 1], NodeVehicle(), "none");
                NoMoreTreeNodes(sStart + IDS_NODE_VEHICLE + "." + sSplit[sSplit.Length - 1]);
            }

            return returnValue;
        }


        /// <summary>
        /// Expects page.key, with the first two segments used, and adds page.Assigned.key and
        /// page.Costs.key. The Assigned node's menu is attached through a separate page command
        /// queued after the node is added. The estimate option appears only for work orders.
        /// </summary>
        public Result LoadAssignCostsNodes(string sNodeID, bool bIsWorkOrder, bool bInquireOnly)
        {
            Result returnValue = ResetNode(sNodeID);
            string[] sSplit = sNodeID.Split('.');
            string sPage = sSplit[0];

            if (returnValue.IsSuccess)
            {
                returnValue = AddChildNode(sNodeID, sPage + ".Assigned." + sSplit[1], NodeAssigned(), "none");

                MenuCommandCollection oAssignedMenu = new MenuCommandCollection();
                if (!bInquireOnly)
                {
                    oAssignedMenu.Add(new MenuCommand(InsertCostFromSchedule(), "InsertCostFromSchedules"));
                    if (bIsWorkOrder)
                        oAssignedMenu.Add(new MenuCommand(InsertCostFromEstimate(), "InsertCostFromEstimates"));
                }
                returnValue += Page.AddCommand(new CmdAddTreeContextMenuCommands(IDS_ResoucesManager_Tree, sPage + ".Assigned." + sSplit[1], false, oAssignedMenu));

                returnValue = AddChildNode(sNodeID, sPage + ".Costs." + sSplit[1], NodeCosts(), "none");
            }

            return returnValue;
        }

        /// <summary>
        /// Defaults the parent to the first ID segment; for example, Employees.E100 is placed under
        /// Employees.
        /// </summary>
        public Result LoadTreeNodes(object objTree, string sNodeId, string sNodeText, string sIconURL, object objMenuCommands)
        {
            string[] arNodes = sNodeId.Split('.');
            return LoadTreeNodes(objTree, sNodeId, sNodeText, sIconURL, objMenuCommands, arNodes[0]);
        }

        /// <summary>
        /// Takes one of two paths. When the tree already has a TreeSelectionState, the node is
        /// queued as an add command under ParentNodeId. Otherwise it is attached directly to the
        /// tree's root node, and ParentNodeId is ignored. objMenuCommands must be a
        /// MenuCommandCollection, or the cast throws. When there is no state and objTree is not a
        /// Tree, nothing is added but Success is returned.
        /// </summary>
        public Result LoadTreeNodes(object objTree, string sNodeId, string sNodeText, string sIconURL, object objMenuCommands, string ParentNodeId)
        {
            Result returnResult = Result.Success;
            TreeNodeWeb treenode = new TreeNodeWeb(sNodeId, sNodeText);
            treenode.IconUrl = sIconURL;
            // Sorting by text means the node order does not follow the order in which the loops
            // add nodes.
            treenode.IsSortedByText = true;

            MenuCommandCollection mycommands = (MenuCommandCollection)objMenuCommands;
            foreach (MenuCommand mc in mycommands)
            {
                treenode.ContextMenu.Add(mc);
            }
            TreeSelectionState state = GetControlValue(IDS_ResoucesManager_Tree) as TreeSelectionState;
            if (state != null)
            {
                AddTreeNode(ParentNodeId, treenode);
            }
            else
            {
                if (objTree is Tree)
                {
                    Tree oTree = (Tree)objTree;
                    oTree.RootNode.Children.Add(treenode);
                    // The ID is registered before adding because Hashtable.Add throws on a
                    // duplicate key.
                    if (!htHasNodeId(treenode.NodeId))
                        htAddNodeId(treenode.NodeId);
                }
            }
            return returnResult;
        }

        /// <summary>
        /// Queues a reset only for node IDs recorded in the session table. An unknown ID gives
        /// Success with no command, which stops resets from targeting nodes the client never
        /// received.
        /// </summary>
        public Result ResetNode(string sNodeId)
        {
            Result returnResult = Result.Success;
            if (htHasNodeId(sNodeId))
            {
                returnResult = VContext.Page.AddCommand(new CmdResetNode(IDS_ResoucesManager_Tree, sNodeId));
            }

            return returnResult;
        }

        /// <summary>
        /// Uses the child string as both the node ID and the visible text.
        /// </summary>
        public Result AddChildNode(string sNodeId, string sChildNode, string sIconFileName)
        {
            TreeNodeWeb oNode = new TreeNodeWeb(sChildNode, sChildNode);
            oNode.IconUrl = sIconFileName;

            return AddTreeNode(sNodeId, oNode);
        }
        public Result AddChildNode(string sNodeId, string sChildNodeId, string sChildNode, string sIconFileName)
        {
            TreeNodeWeb oNode = new TreeNodeWeb(sChildNodeId, sChildNode);
            oNode.IconUrl = sIconFileName;
            return AddTreeNode(sNodeId, oNode);
        }

        protected Result AddTreeNode(string sNodeId, string sChildNodeId, string sText, string sIcon)
        {
            TreeNodeWeb oNode = new TreeNodeWeb(sChildNodeId, sText);
            oNode.IconUrl = sIcon;
            return AddTreeNode(sNodeId, oNode);
        }

        /// <summary>
        /// Records the ID first so that later ResetNode calls for this node take effect, then
        /// queues the add on the page.
        /// </summary>
        protected Result AddTreeNode(string sNodeId, TreeNodeWeb treenode)
        {
            if (!htHasNodeId(treenode.NodeId))
                htAddNodeId(treenode.NodeId);

            return VContext.Page.AddCommand(new CmdAddTreeNode(IDS_ResoucesManager_Tree, sNodeId, treenode));
        }

        /// <summary>
        /// Only forgets the ID in the session table. No removal command is sent to the tree.
        /// </summary>
        protected void RemoveTreeNode(string sNodeId)
        {
            if (htHasNodeId(sNodeId))
            {
                htDeleteNodeId(sNodeId);
            }
        }

        /// <summary>
        /// Returns the per-session table of known node IDs and creates it on first use. The new
        /// table is seeded with the first segment of the ID that triggered the creation and with
        /// the root ID. For example, a first call with Employees.E100 seeds Employees and Root. The
        /// table is shared by every caller in the session.
        /// </summary>
        private Hashtable htTreeNodeIds(string sNodeId)
        {
            Hashtable ht = VContext.Session["htTreeNodeIds"] as Hashtable;
            string[] arNodes = sNodeId.Split('.');
            string sNodeName = arNodes[0];
            if (ht == null)
            {
                ht = new Hashtable();

                //add default node ids here
                ht.Add(sNodeName, true);
                ht.Add(IDS_NODE_ROOT, true);
                VContext.Session["htTreeNodeIds"] = ht;
            }
            return ht;
        }
        protected bool htHasNodeId(string sNodeId)
        {
            Hashtable ht = htTreeNodeIds(sNodeId);
            // The Hashtable indexer returns null for a missing key, and stored values are always
            // true, so non-null means known.
            return !(ht[sNodeId] == null);
        }

        protected void htDeleteNodeId(string sNodeId)
        {
            Hashtable ht = htTreeNodeIds(sNodeId);
            ht.Remove(sNodeId);
        }
        protected void htAddNodeId(string sNodeId)
        {
            Hashtable ht = htTreeNodeIds(sNodeId);
            // Throws on a duplicate ID, which is why callers test htHasNodeId first.
            ht.Add(sNodeId, true);
        }
        /// <summary>
        /// Queues a command telling the tree that this node has no children to fetch.
        /// </summary>
        public Result NoMoreTreeNodes(string sNodeId)
        {
            return VContext.Page.AddCommand(new CmdNoMoreTreeNodes(IDS_ResoucesManager_Tree, sNodeId));
        }
        /// <summary>
        /// The value starts empty, so no fallback text is supplied, and args are passed through to
        /// LoadLocalString.
        /// </summary>
        protected string LocalString(string id, params string[] args)
        {
            string sValue = "";
            base.LoadLocalString(ref sValue, id, args);
            return sValue;
        }
    }
}
