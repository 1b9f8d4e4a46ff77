/*
 * Page code-behind declaring a group area, an HTML comments box, the gPoolSchedules grid, four
 * buttons, a navigation bar, and edit boxes for type, date, from time and to time. OnInit attaches
 * Page_Load to the Load event before calling base.OnInit. Page_Load is empty, so none of these
 * controls is filled or read here.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core;
using Welririx.Core.Data;

namespace Welririx.ResourcesManager
{
    public class ScheduleAvailPage : Welririx.UI.Web.Controls.Page
    {
        protected Welririx.UI.Web.Controls.GroupArea GroupArea1;
        protected Welririx.UI.Web.Controls.HTMLComments htmlWorkDesc;
        protected Welririx.UI.Web.Controls.Grid gPoolSchedules;
        protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
        protected Welririx.UI.Web.Controls.Button button1;
        protected Welririx.UI.Web.Controls.Button button2;
        protected Welririx.UI.Web.Controls.Button button3;
        protected Welririx.UI.Web.Controls.Button button4;
        protected Welririx.UI.Web.Controls.EditBox ebToTime;
        protected Welririx.UI.Web.Controls.EditBox ebFromTime;
        protected Welririx.UI.Web.Controls.EditBox ebType;
        protected Welririx.UI.Web.Controls.EditBox ebDate;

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
