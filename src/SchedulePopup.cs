/*
 * Page code-behind that declares the page's controls as protected fields: a group area, a check
 * box, edit boxes, a search range and a navigation bar. Its Load handler does nothing.
 */
namespace Welririx.ResourcesManager
{
    using System;
    using Welririx.Core;
    using Welririx.UI.Web;
    using Welririx.UI.Web.Controls;

    public class SchedulePopup : Page
    {

        protected GroupArea GroupArea1;
        protected CheckBox cbNonWorkHour;
        protected EditBox ebDuration;
        protected EditBox ebStartTime;
        protected SearchRange srDateRange;
        protected EditBox ebEndTime;
        protected EditBox ebNumber;
        protected NavigationBar NavigationBar1;

        private void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Attaches Page_Load to the Load event before the base initialization runs.
        /// </summary>
        protected override void OnInit(System.EventArgs e) {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
