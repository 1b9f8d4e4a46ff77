/*
 * Code-behind for the user control holding a single group box, noInfoGroup. OnInit attaches an
 * empty Page_Load before calling the base, so the control adds no behavior of its own.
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
using Welririx.ResourcesManager;
using Welririx.UI.Web.Controls;

namespace Welririx.ResourcesManager
{
    public class ResourcesManagerNoInfo : System.Web.UI.UserControl
    {
        protected Welririx.UI.Web.Controls.GroupBox noInfoGroup;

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
