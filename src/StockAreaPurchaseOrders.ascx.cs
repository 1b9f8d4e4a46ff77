namespace Welririx.ResourcesManager
{
	using System;
	using System.ComponentModel;

	using Welririx.UI.Web.Controls;

	/// <summary>
	/// User control that lists a stock area's purchase orders; the grid and column fields bind to
	/// markup controls by ID.
	/// </summary>
	public class StockAreaPurchaseOrders : System.Web.UI.UserControl 
	{
		protected Grid gd_StockAreaPurchaseOrder;
		protected GridColumn gc_PurchaseOrderNum;
		protected GridColumn gc_ItemNum;
		protected GridColumn gc_Vendor;
		protected GridColumn gc_VendorPartNum;
		protected GridColumn gc_DateExpected;
		protected GridColumn gc_QtyOrdered;
		protected GridColumn gc_ReceiptTranKey;
		protected GridColumn gc_QtyReceived;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
