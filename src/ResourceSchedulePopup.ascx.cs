/*
 * Page code-behind for the resource schedule popup. It declares a check box for non-work hours,
 * edit boxes for number, duration, start time and end time, a date-range search control and a
 * navigation bar. Its only behavior is hooking an empty Page_Load to the Load event in OnInit,
 * before base.OnInit runs.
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
    public class ResourceSchedulePopup : Welririx.UI.Web.Controls.Page
    {
        protected Welririx.UI.Web.Controls.GroupArea GroupArea1;
        protected Welririx.UI.Web.Controls.CheckBox cbNonWorkHour;
        protected Welririx.UI.Web.Controls.EditBox ebDuration;
        protected Welririx.UI.Web.Controls.EditBox ebStartTime;
        protected Welririx.UI.Web.Controls.SearchRange srDateRange;
        protected Welririx.UI.Web.Controls.EditBox ebEndTime;
        protected Welririx.UI.Web.Controls.EditBox ebNumber;
        protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
        
        /// <summary>
        /// Empty, so none of the declared controls is filled or read here.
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
