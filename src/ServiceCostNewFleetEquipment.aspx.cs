/*
 * Code-behind for a fleet equipment cost form tied to a service request rather than a work order.
 * It declares the page's controls as protected fields and wires an empty Load handler in OnInit.
 */
namespace Welririx.ResourcesManager
{
	using System;

	using Welririx.UI.Web.Controls;

	public class ServiceCostNewFleetEquipment : Page 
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
        protected EditBox editboxChargeFrom;
        protected EditBox editboxChargeTo;

        protected NavigationBar NavigationBar1;
        protected EditBox ebServiceRequest;
        protected GroupBox GroupBox1;


		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		override protected void OnInit(EventArgs e)
		{
			// Runs before base.OnInit, so the Load handler is in place before the Load stage.
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{ 
			this.Load += new System.EventHandler(this.Page_Load);
		}

	}

}
