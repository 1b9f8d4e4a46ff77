/*
 * Page code-behind for the part popup, declaring a navigation bar, an employee ID edit box and a
 * group box. OnInit hooks Page_Load to the Load event before calling the base, and Page_Load does
 * nothing, so the page behaves just as its base Page class does.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Resources;
using Welririx.Core.Data;
using Welririx.WorkManagement;
using Welririx.AssetManagement;
using Welririx.CRM;

namespace Welririx.ResourcesManager
{
    public class PartPopup : Welririx.UI.Web.Controls.Page
    {

        protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
        protected Welririx.UI.Web.Controls.EditBox ebEmployeeID;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox1;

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
