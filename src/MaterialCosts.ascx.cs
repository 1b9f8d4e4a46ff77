/*
 * Code-behind for the material cost user control. It declares the grid gd_MaterialCosts with part,
 * quantity and unit columns, and OnInit hooks up an empty Page_Load. GetDeletedKey and
 * GetUpdatedKey look up a control by this grid's name for material nodes.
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
    public class MaterialCosts : System.Web.UI.UserControl
    {
        protected Welririx.UI.Web.Controls.GridColumn gc_PartNum;
        protected Welririx.UI.Web.Controls.GridColumn gc_QtyIssued;
        protected Welririx.UI.Web.Controls.GridColumn gc_QtyUsed;
        protected Welririx.UI.Web.Controls.Grid gd_MaterialCosts;
        protected Welririx.UI.Web.Controls.GridColumn gc_Unit;

        /// <summary>
        /// Empty, so nothing runs on load.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            
        }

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
