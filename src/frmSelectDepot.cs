using System;
using System.Windows.Forms;

using Evrario.Eldevik.Popular.BarcodePrinting.PopularProcessService;

namespace Evrario.Eldevik.Popular.BarcodePrinting
{
	/// <summary>
	/// Asks for the depot whose barcode numbers the labels get, from the depots of the web service.
	/// </summary>
	public class frmSelectDepot : frmSelectList
	{
		public frmSelectDepot()
		{
			this.lblSelect.Text = "Select Depot";
			this.Text = "Popular Barcode Printing - Depot";
			this.Load += new System.EventHandler(this.frmSelectDepot_Load);
		}

		public Guid DepotID
		{
			get { return new Guid(lstChoices.SelectedValue.ToString()); }
		}

		public string DepotName
		{
			get { return lstChoices.Text; }
		}

		private void frmSelectDepot_Load(object sender, System.EventArgs e)
		{
			ProcessService processService = new ProcessService();

			lstChoices.DataSource = processService.GetDepots().Tables[0];
			lstChoices.DisplayMember = "Name";
			lstChoices.ValueMember = "DepotID";

			// The first depot is chosen until the user picks another.
			if (lstChoices.Items.Count > 0)
			{
				lstChoices.SelectedIndex = 0;
			}
		}
	}
}
