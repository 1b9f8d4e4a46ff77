/*
 * Code-behind for a vehicle cost form tied to a service request. Vehicle, operator, quantity,
 * total cost, comment, rate, charge and budget controls are protected fields, with an empty Load
 * handler wired in OnInit.
 */
namespace Welririx.ResourcesManager
{
	using System;

	using Welririx.UI.Web.Controls;

	public class ServiceCostNewVehicle : Page 
	{
		protected EditBox ebVehicleID;
		protected EditBox editBoxOperator;
		protected EditBox editBoxQuantityUsed;
		protected EditBox editBoxTotalCost;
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
			// Subscribes Page_Load before base.OnInit runs.
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{ 
			this.Load += new System.EventHandler(this.Page_Load);
		}

	}

}
