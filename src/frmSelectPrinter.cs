using System;
using System.Windows.Forms;

namespace Evrario.Eldevik.Popular.BarcodePrinting
{
	/// <summary>
	/// Asks for the type of label printer.
	/// </summary>
	public class frmSelectPrinter : frmSelectList
	{
		public frmSelectPrinter()
		{
			this.lblSelect.Text = "Select Printer";
			this.Text = "Popular Barcode Printing - Printer";
			this.lstChoices.Items.AddRange(new object[] { "Samsung SRP-770", "Zebra", "Honeywell" });
			this.lstChoices.SelectedIndex = 0;
		}

		/// <summary>
		/// 1 Samsung SRP-770, 2 Zebra, 3 Honeywell, as PrintLabel numbers them.
		/// </summary>
		public int Printer
		{
			get { return lstChoices.SelectedIndex + 1; }
		}

		public string PrinterName
		{
			get { return lstChoices.Text; }
		}
	}
}
