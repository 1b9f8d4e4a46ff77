/*
 * Code-behind for the labor cost user control. It declares the grid gd_LaborCosts and its columns,
 * and during OnInit it hooks up an empty Page_Load, so no display logic runs here. The grid's name
 * is the one GetDeletedKey in ResourcesManagerBrowserApplet looks up for labor nodes.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Welririx.Core;
using Welririx.UI.Web.Controls;
using Welririx.ResourcesManager;
using Welririx.UI.Web;

namespace Welririx.ResourcesManager
{
    public class LaborCosts : System.Web.UI.UserControl
    {
        protected Welririx.UI.Web.Controls.GridColumn gc_EmployeeID;
        protected Welririx.UI.Web.Controls.GridColumn gc_ChgDate;
        protected Welririx.UI.Web.Controls.GridColumn gc_PayType;
        protected Welririx.UI.Web.Controls.GridColumn gcSummaryChargeEnd;
        protected Welririx.UI.Web.Controls.GridColumn gcSummaryActivity;
        protected Welririx.UI.Web.Controls.GridColumn gcSummaryCostKey;
        protected Welririx.UI.Web.Controls.GridColumn gcSummaryHistKey;
        protected Welririx.UI.Web.Controls.GridColumn gcSummaryTask;
        protected Welririx.UI.Web.Controls.GridColumn gcSummaryTaskKey;
        protected Welririx.UI.Web.Controls.Grid gd_LaborCosts;
        protected Welririx.UI.Web.Controls.GridColumn gc_Hours;    
        
        private void Page_Load(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// InitializeComponent runs first, so Page_Load is attached to the Load event before
        /// base.OnInit raises the Init event.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
