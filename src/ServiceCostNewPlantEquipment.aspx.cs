/*
 * Code-behind for a plant equipment cost form tied to a service request. Unlike the work order
 * version, it also declares charge-from and charge-to boxes, and OnInit wires an empty Load
 * handler.
 */
namespace Welririx.ResourcesManager
{
	using System;
	using Welririx.UI.Web.Controls;

	public class ServiceCostNewPlantEquipment : Page 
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

        protected EditBox ebServiceRequest;
        protected NavigationBar NavigationBar1;
        protected GroupBox GroupBox1;
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		override protected void OnInit(EventArgs e)
		{
			// Wires the Load handler before the base Init processing.
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{ 
			this.Load += new System.EventHandler(this.Page_Load);
		}

	}

}
