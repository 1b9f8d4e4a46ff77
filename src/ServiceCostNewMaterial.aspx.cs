/*
 * Code-behind for a material cost form tied to a service request. It declares part, quantity,
 * rate, charge, comment and budget controls and wires an empty Load handler.
 */
namespace Welririx.ResourcesManager
{
	using System;

	using Welririx.UI.Web.Controls;

	public class ServiceCostNewMaterial : Page 
	{
		protected EditBox ebPartNumber;
		protected Label lblSourceBudgetNum;
		protected UserControlContainer uccSourceBudgetNum;
		protected Label lblDestBudgetNum;
		protected UserControlContainer uccDestBudgetNum;
        protected EditBox ebRate;
        protected EditBox editboxChargeFrom;
        protected NavigationBar NavigationBar1;
        protected EditBox ebBQuantityUsed;
        /// <summary>
        /// This group box is named groupCostMaterials1, not GroupBox1 as on the sibling forms, so
        /// the markup must use that ID.
        /// </summary>
        protected GroupBox groupCostMaterials1;
        protected EditBox ebServiceRequest;
        protected EditBox editBoxComments;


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
