/*
 * Code-behind for a material cost entry form keyed by work order. It declares part, quantity,
 * rate, charge and budget controls and attaches an empty Load handler in OnInit.
 */
namespace Welririx.ResourcesManager
{
    using System;

    using Welririx.UI.Web.Controls;

    public class CostNewMaterial : Page
    {
        protected EditBox ebPartNumber;
        protected EditBox EBQuantityUsed;
        /// <summary>
        /// The source and destination budget numbers each pair a Label with a UserControlContainer.
        /// </summary>
        protected Label lblSourceBudgetNum;
        protected UserControlContainer uccSourceBudgetNum;
        protected Label lblDestBudgetNum;
        protected UserControlContainer uccDestBudgetNum;
        protected EditBox ebRate;
        protected EditBox editboxChargeFrom;

        protected NavigationBar NavigationBar1;
        protected EditBox ebTest;
        protected EditBox ebWorkOrder;
        protected GroupBox GroupBox1;


        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        override protected void OnInit(EventArgs e)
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
