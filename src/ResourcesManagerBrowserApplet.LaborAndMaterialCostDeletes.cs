/*
 * Deletes one labor or material cost row chosen in the Resources Manager tree. Each rule splits
 * the tree's action node ID on dots. The first part names the parent kind and picks the cost
 * component type; the third part picks the cost grid, from which GetDeletedKey takes the single
 * row marked as deleted. The matching component is loaded by that cost key and, if found, deleted
 * inside a named transaction that commits on success and rolls back on failure. Both rules then
 * refresh the info panel for the same node. GetUpdatedKey maps nodes to grids the same way but
 * reads the key of the grid's only data row.
 */
using System;
using System.Resources;
using Welririx.AssetManagement;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.CRM;
using Welririx.WorkManagement;

namespace Welririx.ResourcesManager
{
    /// <summary>
    /// This module is responsible for managing the employee schedules and relevent work orders asset services.
    /// </summary>
    public partial class ResourcesManagerBrowserApplet : ResourcesManagerBase
    {
        private string m_EquipType = string.Empty;

        /// <summary>
        /// delete the laborcost data
        /// </summary>
        public Result RuleDeleteLaborCost()
        {
            Result result = Result.Success;
            // Names the transaction passed to BeginTransaction, CommitTransaction and
            // RollBackTransaction in every branch.
            string sAction = "DeleteLaborCost";

            // Without a tree selection, nothing is deleted, the info panel is not refreshed and
            // Success is returned.
            TreeSelectionState tss = GetControlValue(IDS_ResoucesManager_Tree) as TreeSelectionState;
            if (tss != null)
            {
                //get the selected node information
                string sNodeInfo = tss.ActionNodeId;
                // The node ID must have at least four dot-separated parts; with fewer, the
                // indexing below throws.
                string[] sNode = sNodeInfo.Split('.');
                string sParent = sNode[0];
                string sType = sNode[1];
                string sKey = sNode[2];
                string sActivity = sNode[3];

                //get the cost key that selected from UI.
                // Returns 0 unless exactly one row is marked deleted in the grid chosen by the
                // node key.
                int nCostKey = GetDeletedKey(sKey);

                //if 0, means no data selected 
                if (nCostKey > 1)
                {
                    //for project task
                    if (sParent == IDS_NODE_GP)
                    {
                        // Group project node: deletes a GroupProjectLaborCost. In this and every
                        // branch below, the component is given the cost key, loaded, and deleted
                        // only when the load succeeds and finds a row. A null component or a
                        // missing row leaves nothing deleted.
                        IGroupProjectLaborCost component = (IGroupProjectLaborCost)NewComponent("Welririx.WorkManagement.GroupProjectLaborCost");
                        if (component != null)
                        {
                            component.CostKey = nCostKey;
                            // This branch and the work order branch assign the load result, while
                            // the service and inspection branches add it to the running result.
                            result = component.LoadByKey();
                            if (result.IsSuccess && (!result.IsNoDataFound))
                            {
                                // The assignment replaces the load result, so from here on the
                                // outcome is that of the transaction steps.
                                result = component.BeginTransaction(sAction);
                                result += component.Delete();
                                if (result.IsSuccess)
                                {
                                    result += component.CommitTransaction(sAction);

                                }
                                else
                                {
                                    // Any failure from beginning or deleting ends in a rollback
                                    // under the same action name.
                                    result += component.RollBackTransaction(sAction);
                                }
                            }
                        }

                        //for work order
                    }
                    else if (sParent == "Work Orders")
                    {
                        // The work order parent is matched by its literal text rather than a node
                        // constant; its LaborCost goes through the same load-and-delete steps.
                        ILaborCost component = (ILaborCost)NewComponent("Welririx.WorkManagement.LaborCost");
                        if (component != null)
                        {
                            component.CostKey = nCostKey;
                            result = component.LoadByKey();
                            if (result.IsSuccess && (!result.IsNoDataFound))
                            {
                                result = component.BeginTransaction(sAction);
                                result += component.Delete();
                                if (result.IsSuccess)
                                {
                                    result += component.CommitTransaction(sAction);

                                }
                                else
                                {
                                    result += component.RollBackTransaction(sAction);
                                }
                            }
                        }

                        //for Asset Service Request
                    }
                    else if (sParent == IDS_NODE_SERVICE)
                    {
                        // Service request node: a CRM LaborInspectionCost is deleted the same way.
                        ILaborInspectionCost component = (ILaborInspectionCost)NewComponent("Welririx.CRM.LaborInspectionCost");
                        if (component != null)
                        {
                            component.CostKey = nCostKey;
                            result += component.LoadByKey();
                            if (result.IsSuccess && (!result.IsNoDataFound))
                            {
                                result = component.BeginTransaction(sAction);
                                result += component.Delete();
                                if (result.IsSuccess)
                                {
                                    result += component.CommitTransaction(sAction);

                                }
                                else
                                {
                                    result += component.RollBackTransaction(sAction);
                                }
                            }
                        }

                        //for Asset Inspection
                    }
                    else if (sParent == IDS_NODE_INSPECTION)
                    {
                        // Inspection node, handled only for labor costs: an
                        // AssetInspectionLaborCost is deleted the same way.
                        IAssetInspectionLaborCost component = (IAssetInspectionLaborCost)NewComponent("Welririx.AssetManagement.AssetInspectionLaborCost");
                        if (component != null)
                        {
                            component.CostKey = nCostKey;
                            result += component.LoadByKey();
                            if (result.IsSuccess && (!result.IsNoDataFound))
                            {
                                result = component.BeginTransaction(sAction);
                                result += component.Delete();
                                if (result.IsSuccess)
                                {
                                    result += component.CommitTransaction(sAction);

                                }
                                else
                                {
                                    result += component.RollBackTransaction(sAction);
                                }
                            }
                        }
                    }
                }

                // Runs for the selected node even when nothing was deleted, for example with a
                // cost key of 0 or an unmatched parent, so the panel is redrawn after every
                // attempt.
                UpdateInfoPanel(sNodeInfo, this.m_sCurrentUser);
            }

            return result;
        }

        /// <summary>
        /// delete the selected material cost data
        /// </summary>
        public Result RuleDeleteMaterialCost()
        {
            Result result = Result.Success;
            // Material counterpart of RuleDeleteLaborCost, with its own transaction name and the
            // same split, key lookup and branch pattern.
            string sAction = "DeleteMaterialCost";

            TreeSelectionState tss = GetControlValue(IDS_ResoucesManager_Tree) as TreeSelectionState;
            if (tss != null)
            {
                //get the selected node information
                string sNodeInfo = tss.ActionNodeId;
                // The same four-part split as for labor costs, with the same need for at least
                // four parts.
                string[] sNode = sNodeInfo.Split('.');
                string sParent = sNode[0];
                string sType = sNode[1];
                string sKey = sNode[2];
                string sActivity = sNode[3];

                //get the cost key that selected from UI.
                int nCostKey = GetDeletedKey(sKey);

                //if 0, means no data selected 
                if (nCostKey > 1)
                {
                    //for project task
                    if (sParent == IDS_NODE_GP)
                    {
                        // Group project node: a GroupProjectPartCost is deleted with the same
                        // load, begin, delete, and commit or roll back steps.
                        IGroupProjectPartCost component = (IGroupProjectPartCost)
                        NewComponent("Welririx.WorkManagement.GroupProjectPartCost");
                        if (component != null)
                        {
                            component.CostKey = nCostKey;
                            result = component.LoadByKey();
                            if (result.IsSuccess && (!result.IsNoDataFound))
                            {
                                result = component.BeginTransaction(sAction);
                                result += component.Delete();
                                if (result.IsSuccess)
                                {
                                    result += component.CommitTransaction(sAction);

                                }
                                else
                                {
                                    result += component.RollBackTransaction(sAction);
                                }
                            }
                        }

                        //for work order
                    }
                    else if (sParent == "Work Orders")
                    {
                        // Work order node, matched by literal text: a MaterialCost.
                        IMaterialCost component = (IMaterialCost)NewComponent("Welririx.WorkManagement.MaterialCost");
                        if (component != null)
                        {
                            component.CostKey = nCostKey;
                            result = component.LoadByKey();
                            if (result.IsSuccess && (!result.IsNoDataFound))
                            {
                                result = component.BeginTransaction(sAction);
                                result += component.Delete();
                                if (result.IsSuccess)
                                {
                                    result += component.CommitTransaction(sAction);

                                }
                                else
                                {
                                    result += component.RollBackTransaction(sAction);
                                }
                            }
                        }

                        //for Asset Service Request
                    }
                    else if (sParent == IDS_NODE_SERVICE)
                    {
                        // Service request node: a CRM MaterialInspectionCost. There is no
                        // inspection branch here, so an inspection node deletes nothing but still
                        // refreshes the panel.
                        IMaterialInspectionCost component = (IMaterialInspectionCost)NewComponent("Welririx.CRM.MaterialInspectionCost");
                        if (component != null)
                        {
                            component.CostKey = nCostKey;
                            result += component.LoadByKey();
                            if (result.IsSuccess && (!result.IsNoDataFound))
                            {
                                result = component.BeginTransaction(sAction);
                                result += component.Delete();
                                if (result.IsSuccess)
                                {
                                    result += component.CommitTransaction(sAction);

                                }
                                else
                                {
                                    result += component.RollBackTransaction(sAction);
                                }
                            }
                        }
                    }
                }

                // Refreshes the panel whether or not a row was deleted.
                UpdateInfoPanel(sNodeInfo, this.m_sCurrentUser);
            }

            return result;
        }

        /// <summary>
        /// Maps the node key to a cost grid. The fleet equipment, plant equipment and vehicle nodes
        /// share gd_EquipCosts, while labor and material nodes have their own grids. A node key
        /// that matches no case leaves sControl empty.
        /// </summary>
        private int GetDeletedKey(string sNodeStart)
        {
            string sControl = string.Empty;

            int nCostKey = 0;

            switch (sNodeStart)
            {
                case IDS_NODE_FLEETEQUIP:
                    sControl = "gd_EquipCosts";
                    break;

                case IDS_NODE_PLANTEQUIP:
                    sControl = "gd_EquipCosts";
                    break;

                case IDS_NODE_VEHICLE:
                    sControl = "gd_EquipCosts";
                    break;

                case IDS_NODE_LABOR:
                    sControl = "gd_LaborCosts";
                    break;

                case IDS_NODE_MATERIAL:

                    sControl = "gd_MaterialCosts";
                    break;
            }

            GridState gsCosts = (GridState)GetControlValueContaining(sControl);
            if (gsCosts != null)
            {
                //only have one record was selected (to delete)
                if (gsCosts.DeletedKeys.Count == 1)
                {
                    // The first character of the deleted key is dropped and the rest converted to
                    // an int; for example, "x57" gives 57.
                    string sSelectedKey = Converter.CastToString(gsCosts.DeletedKeys[0]);
                    nCostKey = Converter.CastToInt(sSelectedKey.Substring(1));
                }

            }

            // Stays 0 when there is no grid state or when the number of deleted keys is not
            // exactly one.
            return nCostKey;
        }

        /// <summary>
        /// Uses the same node-to-grid mapping as GetDeletedKey, but takes the key from the grid's
        /// current data instead of its deleted keys.
        /// </summary>
        private int GetUpdatedKey(string sNodeStart)
        {
            string sControl = string.Empty;

            int nCostKey = 0;

            // The column whose value holds the key; as with a deleted key, its first character is
            // dropped before conversion.
            const string OrdinalColumnName = "gcSummaryOrdinal";

            switch (sNodeStart)
            {
                case IDS_NODE_FLEETEQUIP:
                    sControl = "gd_EquipCosts";
                    break;

                case IDS_NODE_PLANTEQUIP:
                    sControl = "gd_EquipCosts";
                    break;

                case IDS_NODE_VEHICLE:
                    sControl = "gd_EquipCosts";
                    break;

                case IDS_NODE_LABOR:
                    sControl = "gd_LaborCosts";
                    break;

                case IDS_NODE_MATERIAL:
                    sControl = "gd_MaterialCosts";
                    break;
            }

            GridState gsCosts = (GridState)GetControlValueContaining(sControl);
            if (gsCosts != null)
            {
                //only have one record was selected (to update)
                if (gsCosts.Data.Table.Rows.Count == 1)
                {
                    //get the data from gridstate
                    string sSelectedKey = gsCosts.Data.Table.Rows[0][OrdinalColumnName].ToString();
                    // Only a grid whose data table has exactly one row yields a key; with no rows
                    // or several rows, the method returns 0.
                    nCostKey = Converter.CastToInt(sSelectedKey.Substring(1));
                }

            }

            return nCostKey;
        }
    }
}
