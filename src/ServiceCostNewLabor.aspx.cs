/*
 * Code-behind for a labor cost form tied to a service request. Employee, job class, hours, pay
 * type, rate, charge and budget controls are protected fields, and OnInit subscribes an empty
 * Page_Load.
 */
namespace Welririx.ResourcesManager
{
	using System;

	using Welririx.UI.Web.Controls;

	public class ServiceCostNewLabor : Page 
	{
		/// <summary>
		/// ASP.NET assigns each field from the markup control whose ID matches its name.
		/// </summary>
		protected EditBox editboxEmployee;
		protected EditBox editboxJobClassification;
		protected EditBox editboxHoursWorked;
        protected Label lblSourceBudgetNum;
        protected UserControlContainer uccSourceBudgetNum;
        protected Label lblDestBudgetNum;
        protected UserControlContainer uccDestBudgetNum;
		protected EditBox editboxComments;
		protected EditBox editboxPayType;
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
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{ 
			this.Load += new System.EventHandler(this.Page_Load);
		}

	}

}
