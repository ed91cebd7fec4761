/*
 * Builds installation labels from the typed text and count, and sends them to the printer as one
 * raw job. btnPrint_Click checks the text and the count, then calls GenerateLabel once per label
 * and appends a closing command. It sends the whole string with
 * RawPrinterHelper.SendStringToPrinter to the queue that frmBarcodePrinting.PrinterQueues holds at
 * the printer number given to the constructor. That same number makes GenerateLabel choose between
 * its two command sets.
 */
using System;
using System.Windows.Forms;

namespace Evrario.Eldevik.Popular.BarcodePrinting
{
	/// <summary>
	/// Prints installation labels: the heading, the installation text and the date, on the label
	/// printer type chosen at the first start.
	/// </summary>
	public class frmBarcodePrinting2 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Printer 1 selects the first command set in GenerateLabel; any other value, such as 2 or
		/// 3, selects the second. The same value indexes PrinterQueues.
		/// </summary>
		private int printer;

		private System.Windows.Forms.Label lblText;
		private System.Windows.Forms.TextBox txtText;
		private System.Windows.Forms.Label lblQty;
		private System.Windows.Forms.TextBox txtQty;
		private System.Windows.Forms.Button btnPrint;
		private System.Windows.Forms.Label lblPrintStatus;

		public frmBarcodePrinting2(int printer)
		{
			InitializeComponent();

			this.printer = printer;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblText = new System.Windows.Forms.Label();
			this.txtText = new System.Windows.Forms.TextBox();
			this.lblQty = new System.Windows.Forms.Label();
			this.txtQty = new System.Windows.Forms.TextBox();
			this.btnPrint = new System.Windows.Forms.Button();
			this.lblPrintStatus = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblText
			// 
			this.lblText.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
			this.lblText.Location = new System.Drawing.Point(13, 12);
			this.lblText.Name = "lblText";
			this.lblText.Size = new System.Drawing.Size(230, 34);
			this.lblText.TabIndex = 0;
			this.lblText.Text = "Installation:";
			// 
			// txtText
			// 
			this.txtText.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
			this.txtText.Location = new System.Drawing.Point(250, 12);
			this.txtText.Name = "txtText";
			this.txtText.Size = new System.Drawing.Size(400, 26);
			this.txtText.TabIndex = 1;
			// 
			// lblQty
			// 
			this.lblQty.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
			this.lblQty.Location = new System.Drawing.Point(13, 62);
			this.lblQty.Name = "lblQty";
			this.lblQty.Size = new System.Drawing.Size(230, 34);
			this.lblQty.TabIndex = 2;
			this.lblQty.Text = "Number of Labels:";
			// 
			// txtQty
			// 
			this.txtQty.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
			this.txtQty.Location = new System.Drawing.Point(250, 62);
			this.txtQty.Name = "txtQty";
			this.txtQty.Size = new System.Drawing.Size(205, 26);
			this.txtQty.TabIndex = 3;
			// 
			// btnPrint
			// 
			this.btnPrint.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
			this.btnPrint.Location = new System.Drawing.Point(352, 112);
			this.btnPrint.Name = "btnPrint";
			this.btnPrint.Size = new System.Drawing.Size(298, 46);
			this.btnPrint.TabIndex = 4;
			this.btnPrint.Text = "Print Labels";
			this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
			// 
			// lblPrintStatus
			// 
			this.lblPrintStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
			this.lblPrintStatus.ForeColor = System.Drawing.SystemColors.Highlight;
			this.lblPrintStatus.Location = new System.Drawing.Point(13, 118);
			this.lblPrintStatus.Name = "lblPrintStatus";
			this.lblPrintStatus.Size = new System.Drawing.Size(330, 34);
			this.lblPrintStatus.TabIndex = 5;
			// 
			// frmBarcodePrinting2
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(8, 19);
			this.ClientSize = new System.Drawing.Size(664, 172);
			this.Controls.Add(this.lblPrintStatus);
			this.Controls.Add(this.btnPrint);
			this.Controls.Add(this.txtQty);
			this.Controls.Add(this.lblQty);
			this.Controls.Add(this.txtText);
			this.Controls.Add(this.lblText);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "frmBarcodePrinting2";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Print Installation Labels";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// One installation label in the commands of the printer type: Samsung SRP-770 commands
		/// end with a carriage return only, Zebra and Honeywell commands with CR LF.
		/// </summary>
		private string GenerateLabel(string text)
		{
			string s = "";
			// Read on every call, so each label carries the current date in the short format of
			// the current culture.
			string date = DateTime.Now.ToShortDateString();

			if (printer == 1)
			{
				s = s + "CB" + "\r" + "SS3" + "\r" + "SD20" + "\r" + "SOT" + "\r" + "SW800" + "\r";
				s = s + "SL1216,32,G" + "\r";
				s = s + "T54,40,3,0,0,0,0,N,B,'EldeVik - POPular'" + "\r";
				// Only the user's text goes through EscapeString before it is placed between the
				// quotes; the heading and the date are written as they are.
				s = s + "T54,144,2,0,0,0,0,N,B,'" + frmBarcodePrinting.EscapeString(text) + "'" + "\r";
				s = s + "T54,240,2,0,0,0,0,N,N,'" + date + "'" + "\r";
				s = s + "P1" + "\r";
				return s;
			}

			s = s + "N" + "\r\n" + "S3" + "\r\n" + "D10" + "\r\n" + "q800" + "\r\n";
			s = s + "Q1216,32" + "\r\n";
			s = s + "A34,20,0,4,2,2,N,\"EldeVik - POPular\"" + "\r\n";
			s = s + "A34,129,0,4,1,1,N,\"" + frmBarcodePrinting.EscapeString(text) + "\"" + "\r\n";
			s = s + "A34,215,0,4,1,1,N,\"" + date + "\"" + "\r\n";
			s = s + "P1,1" + "\r\n";
			return s;
		}

		private void btnPrint_Click(object sender, System.EventArgs e)
		{
			int quantity;

			// Only an exactly empty text is refused; spaces alone pass.
			if (txtText.Text == "")
			{
				MessageBox.Show("Please enter the installation text");
				return;
			}

			// A zero or negative count parses, so the loop adds no label, only the closing command
			// is sent, and the status reads "Printed Labels: 0".
			if (!int.TryParse(txtQty.Text, out quantity))
			{
				MessageBox.Show("Invalid Quantity!", "Error!");
				lblPrintStatus.Text = "Error during Printing...";
				return;
			}

			string labelEncoded = "";
			// Runs quantity times: a count of 2 gives two labels and two P1 lines with printer 1.
			for (int i = 1; i < quantity + 1; i ++)
			{
				labelEncoded += GenerateLabel(txtText.Text);
			}
			// The same closing command as after the item labels.
			labelEncoded += "\r\n" + "N" + "\r\n";

			// All labels go out in one call; a false return shows the error and leaves the labels
			// unprinted.
			if (RawPrinterHelper.SendStringToPrinter(frmBarcodePrinting.PrinterQueues[printer], labelEncoded))
			{
				lblPrintStatus.Text = "Printed Labels: " + quantity.ToString();
			}
			else
			{
				MessageBox.Show("Error during Printing - Printing Error", "Printing Error!");
				lblPrintStatus.Text = "Error during Printing...";
			}
		}
	}
}
