// The Resources Manager browser's own constants that the other parts of the class use: view
// paths and containers, query paths, string keys, monikers and pop-up sizes.
namespace Welririx.ResourcesManager
{
    public partial class ResourcesManagerBrowserApplet : ResourcesManagerBase
    {
        /// <summary>The container the information views are swapped into.</summary>
        protected const string IDS_DETAILS_UIA_INFORMATION = "uccInformation";

        // View folders under PagePath.
        protected const string IDS_EMPLOYEE_PATH = "/Employee/";
        protected const string IDS_WO_PATH = "/WorkOrder/";
        protected const string IDS_GROUPPROJECT_PATH = "/GroupProject/";
        protected const string IDS_SERVICES_PATH = "/Service/";
        protected const string IDS_STOCKAREA_PATH = "/StockArea/";

        /// <summary>The applet folder; the equipment views sit in its parent.</summary>
        protected const string IDS_APPLET_FOLDER = "ResourcesManagerApplet";
        protected const string IDS_CONST_USERCONTROLS_VEHICLE_PATH = "/Employee/ResourceVehicles.ascx";
        protected const string IDS_CONST_USERCONTROLS_PLANT_PATH = "/Employee/ResourcePlantEquipment.ascx";
        protected const string IDS_CONST_USERCONTROLS_FLEET_PATH = "/Employee/ResourceFleetEquipment.ascx";

        // Equipment grid kinds (SetEquipGrid compares them upper-cased).
        protected const string IDS_Vehicle = "VEHICLE";
        protected const string IDS_Plant = "PLANT";
        protected const string IDS_Fleet = "FLEET";

        // Query module and manager paths.
        protected const string IDS_RM = "ResourcesManager";
        protected const string IDS_GROUP_PROJECT_MGR_MANAGER = "GroupProjectManager.Manager.EmployeeID";
        protected const string IDS_WORKORDER_MGR_MANAGER = "WorkOrderManager.Manager.EmployeeID";
        protected const string IDS_SERVICEREQUEST_MGR_MANAGER = "ServiceRequestManager.Manager.EmployeeID";

        /// <summary>The CompList id of the employee shown in the employee views.</summary>
        protected const string IDS_EMPLOYEEATTACH = "Employee";

        // String keys (texts in Strings.txt).
        protected const string IDS_INVALID_RECORD_REMOVAL = "InvalidRecordRemoval";
        protected const string IDS_Workorder_Assigned = "WorkorderAssigned";

        /// <summary>The Resources module's availability pop-up; it hands back an IAvailability.</summary>
        protected const string IDS_RES_EMPLOYEE_AVAIL_PO_NAME = "Welririx.Resources.EmployeeAvailabilityPopupApplet";
        protected const string IDS_QRYSTR_ACTION_ADD = "Action=Add&EmployeeID='";
        protected const string IDS_QRYSTR_ACTION_EDIT = "Action=Edit&Key='";
        protected const string IDS_SINGLE_QUOTE = "'";

        // Pop-up window sizes.
        protected const int GENERIC_POPUP_WIDTH = 600;
        protected const int STOCKAREA_POPUP_HEIGHT = 300;
    }
}
