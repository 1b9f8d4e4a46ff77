/*
 * Code-behind for a plant equipment cost form keyed by work order. It holds the page's controls in
 * protected fields and subscribes an empty Page_Load during Init. Unlike the fleet form, it
 * declares no charge-from or charge-to boxes.
 */
namespace Welririx.ResourcesManager
{
    using System;
    using Welririx.UI.Web.Controls;

    public class CostNewPlantEquipment : Page
    {
        protected EditBox ebEquipment;
        protected EditBox editBoxOperator;
        protected EditBox editBoxQuantityUsed;
        protected EditBox editBoxTotalUsage;
        protected Label lblSourceBudgetNum;
        protected UserControlContainer uccSourceBudgetNum;
        protected Label lblDestBudgetNum;
        protected UserControlContainer uccDestBudgetNum;
        protected EditBox editBoxComments;
        protected EditBox ebRate;
        protected NavigationBar NavigationBar1;
        protected EditBox ebWorkOrder;
        protected GroupBox GroupBox1;


        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        override protected void OnInit(EventArgs e)
        {
            // Attaches Page_Load before the base Init processing runs.
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }

    }

}
