using System;
using System.ComponentModel;
using System.Web.UI.WebControls;
using System.Web.UI;

using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;


namespace Welririx.ResourcesManager
{
	/// <summary>
	///		Summary description for EquipmentTimeBreakdown.
	/// </summary>
	public class EquipmentTimeBreakdown : UserControl
	{
		protected Welririx.UI.Web.Controls.GridColumn gc_EquipType;
		protected Welririx.UI.Web.Controls.GridColumn gc_EquipTimeBank;
		protected Welririx.UI.Web.Controls.GridColumn gc_EquipUsage;
		protected Welririx.UI.Web.Controls.GridColumn gcEquipID;
		protected Welririx.UI.Web.Controls.GridColumn gcDescription;


		private void Page_Load(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// The designer wiring must run before the base class raises Init, so that the Load handler
		/// is attached in time.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
		  //
		  // CODEGEN: This call is required by the ASP.NET Web Form Designer.
		  //
		  InitializeComponent();
		  base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#region Controls
		/// <summary>
		/// The grid and column fields are bound by ID to controls in the markup and are filled in
		/// by the page framework.
		/// </summary>
		protected Welririx.UI.Web.Controls.GridColumn gcOrdinal;
		
		protected Welririx.UI.Web.Controls.Grid gd_WOTimeBreakdown;
		protected Welririx.UI.Web.Controls.Grid gd_GPTimeBreakdown;
		protected Welririx.UI.Web.Controls.Grid gd_SRTimeBreakdown;

		#endregion



	}
}
