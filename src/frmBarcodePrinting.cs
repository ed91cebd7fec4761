using System;
using System.Drawing;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Runtime.InteropServices;

using Evrario.Eldevik.Popular.BarcodePrinting.PopularItemService;
using Evrario.Eldevik.Popular.BarcodePrinting.PopularProcessService;

namespace Evrario.Eldevik.Popular.BarcodePrinting
{
	public class frmBarcodePrinting : System.Windows.Forms.Form
	{
		private static Guid depotID;
		private static string depotName;
		private static string printerName;
		private static int printer;

		// The Windows printer queue of each printer type, 1 to 3.
		internal static readonly string[] PrinterQueues = { "", "SAMSUNG SRP-770 POP", "ZEBRA BARCODE POP", "HONEYWELL BARCODE POP" };

		private System.Windows.Forms.TextBox txtCode;
		private System.Windows.Forms.Label lblCode;
		private System.Windows.Forms.Button btnSearch;
		private System.Windows.Forms.TextBox txtQty;
		private System.Windows.Forms.Label lblQty;
		private System.Windows.Forms.ListBox lstResponse;
		private System.Windows.Forms.Button btnPrint;
		private System.Windows.Forms.ListBox lstResults;
		private System.Windows.Forms.Label lblResults;
		private System.Windows.Forms.Label lblDetail;
		private System.Windows.Forms.Label lblLoading;
		private System.Windows.Forms.PictureBox pbStockImage;
		private System.Windows.Forms.Label lblPrintStatus;
		private System.Windows.Forms.Button btnInstallationLabels;
		private System.Windows.Forms.Label lblDepot;
		private System.Windows.Forms.ComboBox cmbDepot;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        private string Client;
        private string Category;
        private string Brand;
        private string Product;
        private string Description;
        private string StockCode;
        private string LabelLength;

        private string ClientID;

		private int Quantity;

		public frmBarcodePrinting()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			Version vVersion = new Version(Application.ProductVersion);

			// The title uses the statics that Main set before the form was created.
			this.Text = "Popular Barcode Printing v" + vVersion.Major.ToString() + "." + vVersion.Minor.ToString() + "." + vVersion.MajorRevision.ToString() + " - " + depotName + " - " + printerName;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmBarcodePrinting));
			this.txtCode = new System.Windows.Forms.TextBox();
			this.lblCode = new System.Windows.Forms.Label();
			this.btnSearch = new System.Windows.Forms.Button();
			this.txtQty = new System.Windows.Forms.TextBox();
			this.lblQty = new System.Windows.Forms.Label();
			this.lstResponse = new System.Windows.Forms.ListBox();
			this.btnPrint = new System.Windows.Forms.Button();
			this.lstResults = new System.Windows.Forms.ListBox();
			this.lblResults = new System.Windows.Forms.Label();
			this.lblDetail = new System.Windows.Forms.Label();
			this.lblLoading = new System.Windows.Forms.Label();
			this.pbStockImage = new System.Windows.Forms.PictureBox();
			this.lblPrintStatus = new System.Windows.Forms.Label();
			this.btnInstallationLabels = new System.Windows.Forms.Button();
			this.lblDepot = new System.Windows.Forms.Label();
			this.cmbDepot = new System.Windows.Forms.ComboBox();
			((System.ComponentModel.ISupportInitialize)(this.pbStockImage)).BeginInit();
			this.SuspendLayout();
			// 
			// txtCode
			// 
			this.txtCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
			this.txtCode.Location = new System.Drawing.Point(176, 12);
			this.txtCode.Name = "txtCode";
			this.txtCode.Size = new System.Drawing.Size(205, 26);
			this.txtCode.TabIndex = 1;
			// 
			// lblCode
			// 
			this.lblCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
			this.lblCode.Location = new System.Drawing.Point(14, 12);
			this.lblCode.Name = "lblCode";
			this.lblCode.Size = new System.Drawing.Size(152, 33);
			this.lblCode.TabIndex = 0;
			this.lblCode.Text = "ItemCode";
			// 
			// btnSearch
			// 
			this.btnSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
			this.btnSearch.Location = new System.Drawing.Point(390, 6);
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.Size = new System.Drawing.Size(172, 48);
			this.btnSearch.TabIndex = 2;
			this.btnSearch.Text = "Search";
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			// 
			// txtQty
			// 
			this.txtQty.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
			this.txtQty.Location = new System.Drawing.Point(419, 615);
			this.txtQty.Name = "txtQty";
			this.txtQty.Size = new System.Drawing.Size(205, 26);
			this.txtQty.TabIndex = 7;
			// 
			// lblQty
			// 
			this.lblQty.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
			this.lblQty.Location = new System.Drawing.Point(13, 615);
			this.lblQty.Name = "lblQty";
			this.lblQty.Size = new System.Drawing.Size(321, 34);
			this.lblQty.TabIndex = 6;
			this.lblQty.Text = "Number of Barcodes:";
			// 
			// lstResponse
			// 
			this.lstResponse.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
			this.lstResponse.ItemHeight = 24;
			this.lstResponse.Location = new System.Drawing.Point(19, 345);
			this.lstResponse.Name = "lstResponse";
			this.lstResponse.Size = new System.Drawing.Size(823, 244);
			this.lstResponse.TabIndex = 3;
			// 
			// btnPrint
			// 
			this.btnPrint.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
			this.btnPrint.Location = new System.Drawing.Point(419, 715);
			this.btnPrint.Name = "btnPrint";
			this.btnPrint.Size = new System.Drawing.Size(298, 46);
			this.btnPrint.TabIndex = 8;
			this.btnPrint.Text = "Print Barcodes";
			this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
			// 
			// lstResults
			// 
			this.lstResults.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
			this.lstResults.ItemHeight = 24;
			this.lstResults.Location = new System.Drawing.Point(19, 89);
			this.lstResults.Name = "lstResults";
			this.lstResults.Size = new System.Drawing.Size(1202, 196);
			this.lstResults.TabIndex = 9;
			this.lstResults.SelectedIndexChanged += new System.EventHandler(this.lstResults_SelectedIndexChanged);
			// 
			// lblResults
			// 
			this.lblResults.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
			this.lblResults.Location = new System.Drawing.Point(19, 51);
			this.lblResults.Name = "lblResults";
			this.lblResults.Size = new System.Drawing.Size(295, 34);
			this.lblResults.TabIndex = 10;
			this.lblResults.Text = "Results";
			this.lblResults.Click += new System.EventHandler(this.lblResults_Click);
			// 
			// lblDetail
			// 
			this.lblDetail.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
			this.lblDetail.Location = new System.Drawing.Point(13, 310);
			this.lblDetail.Name = "lblDetail";
			this.lblDetail.Size = new System.Drawing.Size(609, 31);
			this.lblDetail.TabIndex = 11;
			this.lblDetail.Text = "Detail";
			// 
			// lblLoading
			// 
			this.lblLoading.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
			this.lblLoading.ForeColor = System.Drawing.SystemColors.Highlight;
			this.lblLoading.Location = new System.Drawing.Point(589, 15);
			this.lblLoading.Name = "lblLoading";
			this.lblLoading.Size = new System.Drawing.Size(632, 57);
			this.lblLoading.TabIndex = 13;
			// 
			// pbStockImage
			// 
			this.pbStockImage.Location = new System.Drawing.Point(851, 345);
			this.pbStockImage.Name = "pbStockImage";
			this.pbStockImage.Size = new System.Drawing.Size(370, 359);
			this.pbStockImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbStockImage.TabIndex = 14;
			this.pbStockImage.TabStop = false;
			// 
			// lblPrintStatus
			// 
			this.lblPrintStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
			this.lblPrintStatus.ForeColor = System.Drawing.SystemColors.Highlight;
			this.lblPrintStatus.Location = new System.Drawing.Point(19, 720);
			this.lblPrintStatus.Name = "lblPrintStatus";
			this.lblPrintStatus.Size = new System.Drawing.Size(367, 34);
			this.lblPrintStatus.TabIndex = 15;
			// 
			// btnInstallationLabels
			// 
			this.btnInstallationLabels.Location = new System.Drawing.Point(851, 728);
			this.btnInstallationLabels.Name = "btnInstallationLabels";
			this.btnInstallationLabels.Size = new System.Drawing.Size(370, 33);
			this.btnInstallationLabels.TabIndex = 16;
			this.btnInstallationLabels.Text = "Print Installation Labels";
			this.btnInstallationLabels.UseVisualStyleBackColor = true;
			this.btnInstallationLabels.Click += new System.EventHandler(this.btnInstallationLabels_Click);
			// 
			// lblDepot
			// 
			this.lblDepot.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
			this.lblDepot.Location = new System.Drawing.Point(15, 665);
			this.lblDepot.Name = "lblDepot";
			this.lblDepot.Size = new System.Drawing.Size(321, 34);
			this.lblDepot.TabIndex = 17;
			this.lblDepot.Text = "Current Depot:";
			// 
			// cmbDepot
			// 
			this.cmbDepot.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbDepot.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
			this.cmbDepot.FormattingEnabled = true;
			this.cmbDepot.Location = new System.Drawing.Point(419, 665);
			this.cmbDepot.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.cmbDepot.Name = "cmbDepot";
			this.cmbDepot.Size = new System.Drawing.Size(388, 28);
			this.cmbDepot.TabIndex = 18;
			// 
			// frmBarcodePrinting
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(8, 19);
			this.ClientSize = new System.Drawing.Size(1241, 773);
			this.Controls.Add(this.cmbDepot);
			this.Controls.Add(this.lblDepot);
			this.Controls.Add(this.btnInstallationLabels);
			this.Controls.Add(this.lblPrintStatus);
			this.Controls.Add(this.pbStockImage);
			this.Controls.Add(this.lblLoading);
			this.Controls.Add(this.lblDetail);
			this.Controls.Add(this.lblResults);
			this.Controls.Add(this.lstResults);
			this.Controls.Add(this.txtQty);
			this.Controls.Add(this.txtCode);
			this.Controls.Add(this.btnPrint);
			this.Controls.Add(this.lstResponse);
			this.Controls.Add(this.lblQty);
			this.Controls.Add(this.btnSearch);
			this.Controls.Add(this.lblCode);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmBarcodePrinting";
			this.Text = "Popular Barcode Printing v1.3";
			this.Load += new System.EventHandler(this.frmBarcodePrinting_Load);
			((System.ComponentModel.ISupportInitialize)(this.pbStockImage)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
                // The depot is checked before the printer. If either dialog is cancelled, the
                // program exits without showing the form.
                if (CheckDepotID())
                {
                    if (CheckPrinter())
                    {
                        Application.Run(new frmBarcodePrinting());
                    }
                }
		}

		/// <summary>
		/// Returns the character with code i, used for the carriage returns in the Samsung
		/// commands.
		/// </summary>
		char Chr(int	i)
		{
			return Convert.ToChar(i);
		}

		public struct SStockitem
		{
			public string Client;
			public string Category;
			public string Brand;
			public string Product;
			public string Stockitem;
			public string Stockcode;

			public Guid StockitemID;

			public override string ToString()
			{
				return Stockcode + " - " + Product + " " + Stockitem;
			}
		}

		private static bool SelectDepot()
		{
			frmSelectDepot form = new frmSelectDepot();

			if (form.ShowDialog() == DialogResult.OK)
			{
				// Saved so later starts skip the dialog.
				Properties.Settings.Default.DepotID = form.DepotID;
				Properties.Settings.Default.Depot = form.DepotName;
				Properties.Settings.Default.Save();

				depotID = form.DepotID;
				depotName = form.DepotName;

				return true;
			}
			else
			{
				MessageBox.Show("Error whilst selecting Depot, please try again or contact IT support","Error selecting Depot",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return false;
			}
		}

		private static bool SelectPrinter()
		{
			frmSelectPrinter form = new frmSelectPrinter();

			if (form.ShowDialog() == DialogResult.OK)
			{
				Properties.Settings.Default.Printer = form.Printer;
				Properties.Settings.Default.PrinterName = form.PrinterName;
				Properties.Settings.Default.Save();

				printer = form.Printer;
				printerName = form.PrinterName;

				return true;
			}
			else
			{
				MessageBox.Show("Error whilst selecting Printer, please try again or contact IT support","Error selecting Printer",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return false;
			}
		}

		private static bool CheckDepotID()
		{
			//Check if depotID is stored
			//If not then show select depot
			try
			{
				depotID = Properties.Settings.Default.DepotID;
				depotName = Properties.Settings.Default.Depot;

				// An empty Guid means no depot has been stored yet.
				if (depotID == Guid.Empty)
				{
					return SelectDepot();
				}
				else
				{
					return true;
				}				
			}
			catch 
			{
				return SelectDepot();
			}
		}

		private static bool CheckPrinter()
		{
			//Check if printer type is stored
			//If not then show select printer
			try
			{
				printer = Properties.Settings.Default.Printer;
				printerName = Properties.Settings.Default.PrinterName;

				// A printer type of 0 means none has been stored yet.
				if (printer == 0)
				{
					return SelectPrinter();
				}
				else
				{
					return true;
				}				
			}
			catch 
			{
				return SelectPrinter();
			}
		}

		/// <summary>
		/// Builds one label as a command string. The length comes from LabelLength, so
		/// PopulateResponse must have run first.
		/// </summary>
		private string GenerateLabelSamsung(string barcodeID)
		{
			string s = "";

			// Samsung commands end with a carriage return only. The Zebra and Honeywell builders
			// use CR LF.
			s = "CB" + Chr(13);
			s = s + "SS3" + Chr(13);
			s = s + "SD20" + Chr(13);
			s = s + "SOT" + Chr(13);
			s = s + "SW800" + Chr(13);
			s = s + "SL" + LabelLength + ",32,G" + Chr(13);
			s = s + "T54,40,3,0,0,0,0,N,B,'Popular'" + Chr(13);
			s = s + "T54,96,2,0,0,0,0,N,N,'Client'" + Chr(13);
            s = s + "T216,96,2,0,0,0,0,N,B,'" + EscapeString(Client) + "'" + Chr(13);
			s = s + "T54,144,2,0,0,0,0,N,N,'Category'" + Chr(13);
            s = s + "T216,144,2,0,0,0,0,N,B,'" + EscapeString(Category) + "'" + Chr(13);
			s = s + "T54,192,2,0,0,0,0,N,N,'Brand'" + Chr(13);
            s = s + "T216,192,2,0,0,0,0,N,B,'" + EscapeString(Brand) + "'" + Chr(13);
			s = s + "T54,240,2,0,0,0,0,N,N,'Product'" + Chr(13);
            s = s + "T216,240,2,0,0,0,0,N,B,'" + EscapeString(Product) + "'" + Chr(13);
			s = s + "T54,288,2,0,0,0,0,N,N,'Item'" + Chr(13);
            s = s + "T216,288,2,0,0,0,0,N,B,'" + EscapeString(Description) + "'" + Chr(13);
            s = s + "T54,336,2,0,0,0,0,N,N,'Code'" + Chr(13);
            // The stock code and the barcode number are inserted without EscapeString, unlike the
            // other text fields.
            s = s + "T216,336,2,0,0,0,0,N,B,'" + StockCode + "'" + Chr(13);
            s = s + "B116,446,1,2,4,100,0,0,'" + barcodeID + "'" + Chr(13);
			s = s + "BD16,78,806,82,O" + Chr(13);
			s = s + "BD16,426,806,430,O" + Chr(13);
			s = s + "P1" + Chr(13);

			return s;
		}

		private string GenerateLabelZebra(string barcodeID)
		{
			string s = "";

			s = s + "N" + "\r\n";
			s = s + "S3" + "\r\n";
			s = s + "D10" + "\r\n";
			s = s + "q800" + "\r\n";
			s = s + "Q" + LabelLength + ",32" + "\r\n";

			s = s + "A34,20,0,4,2,2,N,\"EldeVik - POPular\"" + "\r\n";

			s = s + "A34,86,0,4,1,1,N,\"Client:\"" + "\r\n";
			// The density is raised for each value field and set back by the D10 after it, so
			// values print darker than their captions.
			s = s + "D20" + "\r\n";
            s = s + "A186,86,0,4,1,1,N,\"" + EscapeString(Client) + "\"" + "\r\n";
			s = s + "D10" + "\r\n";

			s = s + "A34,129,0,4,1,1,N,\"Category:\"" + "\r\n";
			s = s + "D20" + "\r\n";
            s = s + "A186,129,0,4,1,1,N,\"" + EscapeString(Category) + "\"" + "\r\n";
			s = s + "D10" + "\r\n";

			s = s + "A34,172,0,4,1,1,N,\"Brand:\"" + "\r\n";
			s = s + "D20" + "\r\n";
            s = s + "A186,172,0,4,1,1,N,\"" + EscapeString(Brand) + "\"" + "\r\n";
			s = s + "D10" + "\r\n";

			s = s + "A34,215,0,4,1,1,N,\"Product:\"" + "\r\n";
			s = s + "D20" + "\r\n";
            s = s + "A186,215,0,4,1,1,N,\"" + EscapeString(Product) + "\"" + "\r\n";
			s = s + "D10" + "\r\n";

			s = s + "A34,258,0,4,1,1,N,\"Item:\"" + "\r\n";
			s = s + "D20" + "\r\n";
			// An item description over 36 characters is split onto a second line at y 288. For
			// example, 50 characters give 36 on the first line and 14 on the second. The Code line
			// stays at y 331 in both branches, so only one extra line fits.
			if (Description.Length > 36)
			{
                s = s + "A186,258,0,4,1,1,N,\"" + EscapeString(Description.Substring(0, 36)) + "\"" + "\r\n";
				s = s + "A186,288,0,4,1,1,N,\"" + EscapeString(Description.Substring(36, Description.Length - 36)) + "\"" + "\r\n";

				s = s + "D10" + "\r\n";
				s = s + "A34,331,0,4,1,1,N,\"Code:\"" + "\r\n";
				s = s + "D20" + "\r\n";
                s = s + "A186,331,0,4,1,1,N,\"" + StockCode + "\"" + "\r\n";
			}
			else
			{
                s = s + "A186,258,0,4,1,1,N,\"" + EscapeString(Description) + "\"" + "\r\n";

				s = s + "D10" + "\r\n";
				s = s + "A34,331,0,4,1,1,N,\"Code:\"" + "\r\n";
				s = s + "D20" + "\r\n";
                s = s + "A186,331,0,4,1,1,N,\"" + StockCode + "\"" + "\r\n";
			}

			s = s + "D10" + "\r\n";
			s = s + "A34,374,0,4,1,1,N,\"Date:\"" + "\r\n";
			s = s + "D20" + "\r\n";
			// The date follows the machine's current culture short date format.
			s = s + "A186,374,0,4,1,1,N," + "\"" + DateTime.Now.ToShortDateString() + "\"" + "\r\n";

			s = s + "X16,73,5,806,82" + "\r\n";
			s = s + "X16,426,5,806,430" + "\r\n";
            s = s + "B34,446,0,1,2,4,100,N,\"" + barcodeID + "\"" + "\r\n";
			s = s + "P1,1" + "\r\n";

			return s;
		}

		private string GenerateLabelHoneywell(string barcodeID)
		{
			string s = "";

			s = s + "N" + "\r\n";
			s = s + "S3" + "\r\n";
			s = s + "D10" + "\r\n";
			s = s + "q800" + "\r\n";
			s = s + "Q" + LabelLength + ",32" + "\r\n";

			s = s + "A34,20,0,4,2,2,N,\"EldeVik - POPular\"" + "\r\n";

			s = s + "A34,86,0,4,1,1,N,\"Client:\"" + "\r\n";
			s = s + "D20" + "\r\n";
            s = s + "A186,86,0,4,1,1,N,\"" + EscapeString(Client) + "\"" + "\r\n";
			s = s + "D10" + "\r\n";

			s = s + "A34,129,0,4,1,1,N,\"Category:\"" + "\r\n";
			s = s + "D20" + "\r\n";
            s = s + "A186,129,0,4,1,1,N,\"" + EscapeString(Category) + "\"" + "\r\n";
			s = s + "D10" + "\r\n";

			s = s + "A34,172,0,4,1,1,N,\"Brand:\"" + "\r\n";
			s = s + "D20" + "\r\n";
            s = s + "A186,172,0,4,1,1,N,\"" + EscapeString(Brand) + "\"" + "\r\n";
			s = s + "D10" + "\r\n";

			s = s + "A34,215,0,4,1,1,N,\"Product:\"" + "\r\n";
			s = s + "D20" + "\r\n";
            s = s + "A186,215,0,4,1,1,N,\"" + EscapeString(Product) + "\"" + "\r\n";
			s = s + "D10" + "\r\n";

			s = s + "A34,258,0,4,1,1,N,\"Item:\"" + "\r\n";
			s = s + "D20" + "\r\n";
			if (Description.Length > 36)
			{
                s = s + "A186,258,0,4,1,1,N,\"" + EscapeString(Description.Substring(0, 36)) + "\"" + "\r\n";
				s = s + "A186,288,0,4,1,1,N,\"" + EscapeString(Description.Substring(36, Description.Length - 36)) + "\"" + "\r\n";

				s = s + "D10" + "\r\n";
				s = s + "A34,331,0,4,1,1,N,\"Code:\"" + "\r\n";
				s = s + "D20" + "\r\n";
                s = s + "A186,331,0,4,1,1,N,\"" + StockCode + "\"" + "\r\n";
			}
			else
			{
                s = s + "A186,258,0,4,1,1,N,\"" + EscapeString(Description) + "\"" + "\r\n";

				s = s + "D10" + "\r\n";
				s = s + "A34,331,0,4,1,1,N,\"Code:\"" + "\r\n";
				s = s + "D20" + "\r\n";
                s = s + "A186,331,0,4,1,1,N,\"" + StockCode + "\"" + "\r\n";
			}

			s = s + "D10" + "\r\n";
			s = s + "A34,374,0,4,1,1,N,\"Date:\"" + "\r\n";
			s = s + "D20" + "\r\n";
            s = s + "A186,374,0,4,1,1,N," + "\"" + DateTime.Now.ToShortDateString() + "\"" + "\r\n";

			s = s + "X16,73,5,806,82" + "\r\n";
			s = s + "X16,426,5,806,430" + "\r\n";
            s = s + "B34,446,0,1,2,4,100,N,\"" + barcodeID + "\"" + "\r\n";
			s = s + "P1,1" + "\r\n";

			return s;
		}

		/// <summary>
		/// Maps negative printer return codes to text. Any other value gives the unknown message.
		/// </summary>
		private string ErrorMessage(long nRet)
		{
			string s = "";

			switch(nRet)
			{
				case  -10:
					s = "Specified printer driver does not exist";
					break;
				case  -20:
					s = "Specified printer or port are not supported";
					break;
				case  -30:
					s = "Cannot open printer port";
					break;
				case  -40:
					s = "Write Error";
					break;
				case  -50:
					s = "Read Error";
					break;
				case  -60:
					s = "Timeout Error";
					break;
				case  -70:
					s = "Function Parameter Error";
					break;
				default:
					s = "Unknown error has occurred";
					break;
			}
			return s;
		}

		private string PrintLabel(int printerID, string queueName)
		{
			// Labels take the depot currently chosen in the combo box, which can differ from the
			// stored depot. This throws if nothing is selected, and btnPrint_Click turns that into
			// its general printing error.
			Guid currentDepotID = new Guid(cmbDepot.SelectedValue.ToString());
			string labelEncoded = "";
			ItemService itemService = new ItemService();

			// One label per unit of Quantity, each asking the web service for its own barcode
			// number, so two labels never share a number by reuse here. All labels are joined into
			// one string and sent to the printer in a single job after the loop. With a Quantity
			// of zero or less the loop body never runs and only the closing command below is sent.
			for (int i = 1; i < Quantity + 1; i ++)
			{
				try
				{
					string barcodeID = itemService.GetBarcodeNumberByDepot(StockCode, currentDepotID);

					// A printerID other than 1, 2 or 3 adds no label text, yet the barcode number
					// has already been requested.
					switch (printerID)
					{
						case 1:			//Samsung SRP-770
							labelEncoded += GenerateLabelSamsung(barcodeID);
							break;
						case 2:			//Zebra
							labelEncoded += GenerateLabelZebra(barcodeID);
							break;
						case 3:			//Honeywell
							labelEncoded += GenerateLabelHoneywell(barcodeID);
							break;
					}
					
					lblPrintStatus.Text = "Printing Label: " + i.ToString() + "/" + Quantity.ToString();
					// Lets the status label repaint during the synchronous loop.
					Application.DoEvents();
				}
				catch (Exception)
				{
					MessageBox.Show("Error connecting to Popular Web Service.  Check your internet connection and try again!","Error accessing Popular Web Service");
					lblPrintStatus.Text = "Error during Printing...";
					Application.DoEvents();
				}
			}	

			// Closing command sent after the whole batch, once per job rather than per label.
			labelEncoded += "\r\n" + "N" + "\r\n";

			if (!RawPrinterHelper.SendStringToPrinter(queueName,labelEncoded))
			{
				return "Printing Error";
			}

			return "Success!";
		}

		private byte[] UniStrToByteArray(string str) 
		{ 
			System.Text.UTF8Encoding  encoding=new System.Text.UTF8Encoding (); 
			return encoding.GetBytes(str); 
		}

		private void btnPrint_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Non-numeric or out-of-range text throws here and is reported by the outer catch
				// as an invalid quantity.
				Quantity = Convert.ToInt32(txtQty.Text);
			
				lblPrintStatus.Text = "Printing Labels...";
				Application.DoEvents();

				try
				{
					string printStatus = "";
					// A stored printer type outside 1 to 3 leaves printStatus empty, so the error
					// message below is shown with no reason.
					switch (printer)
					{
						case 1:
							printStatus = PrintLabel(1, PrinterQueues[1]);
							break;
						case 2:
							printStatus = PrintLabel(2, PrinterQueues[2]);
							break;
						case 3:
							printStatus = PrintLabel(3, PrinterQueues[3]);
							break;
					}

					if (printStatus != "Success!")
					{
						MessageBox.Show("Error during Printing - " + printStatus, "Printing Error!");
						lblPrintStatus.Text = "Error during Printing...";
						Application.DoEvents();
					}
				}
				catch
				{
					MessageBox.Show("Error during Printing!","Printing Error!");
					lblPrintStatus.Text = "Error during Printing...";
					Application.DoEvents();
				}
			}
			catch (Exception)
			{
				MessageBox.Show("Invalid Quantity!", "Error!");
				lblPrintStatus.Text = "Error during Printing...";
				Application.DoEvents();
			}
		}

        /// <summary>
        /// Backslashes are doubled before quotes are escaped. Otherwise the backslash added for a
        /// quote would be doubled too. For example, a'b becomes a\'b and a\b becomes a\\b. A null
        /// string throws.
        /// </summary>
        internal static string EscapeString(string s)
        {
            string sFinal = s;
            if (sFinal.Contains("\\"))
                sFinal = sFinal.Replace("\\", "\\\\");
            if (sFinal.Contains("'"))
                sFinal = sFinal.Replace("'", "\\'");

            return sFinal;
        }

		private void LoadDepots()
		{
			ProcessService processService = new ProcessService();
			
			DataSet dsDepots = processService.GetDepots();

			cmbDepot.DataSource = dsDepots.Tables[0];
			
			cmbDepot.DisplayMember = "Name";
			cmbDepot.ValueMember = "DepotID";

			// Preselects the stored depot, which the user may change before printing.
			cmbDepot.SelectedValue = depotID.ToString();
		}

	
		private void btnSearch_Click(object sender, System.EventArgs e)
		{
			if (txtCode.Text == "")
			{
				MessageBox.Show("Please enter a partial or full POP Code");
				return;
			}

			try
			{
				// The label is cleared and repainted before the blocking web call starts.
				lblLoading.Text = "";
				Application.DoEvents();

				lstResults.Items.Clear();
				lstResponse.Items.Clear();
				pbStockImage.ImageLocation = "";
				btnPrint.Enabled = false;
				txtQty.Enabled = false;

				lblLoading.Text = "Querying Web Service, Please wait...";
				Application.DoEvents();

				lblResults.Text = "Results";
				lblDetail.Text = "Detail - No Item Selected";

				ItemService items = new ItemService();

				string[] stock = items.GetStockitemsClient(ClientID, txtCode.Text);

				if (stock.Length == 0)
				{
					// This placeholder is a string, not an SStockitem, so selecting it fails the
					// cast in lstResults_SelectedIndexChanged.
					lstResults.Items.Add("No matches found!");
					lblResults.Text = "Results (0 found)";
					btnPrint.Enabled = false;
					txtQty.Enabled = false;
				}
				else
				{
					int count = 0;
					int select = -1;
					for (int i=0; i<stock.Length; i++)
					{	
						// Each reply is expected to hold at least 7 fields separated by '|', with
						// the seventh a Guid. A shorter reply or a bad Guid throws, and the catch
						// below reports it as a connection error.
						string[] reply = stock[i].Split('|');
						SStockitem sitem;

						sitem.Client = reply[0];	
						sitem.Category = reply[1];	
						sitem.Brand = reply[2];	
						sitem.Product = reply[3];	
						sitem.Stockitem = reply[4];	
						sitem.Stockcode = reply[5];
						sitem.StockitemID = new Guid(reply[6]);

						// An exact code match, ignoring case, is shown at once. If several rows
						// match, the last one wins.
						if (txtCode.Text.ToLower() == sitem.Stockcode.ToLower())
						{
							select = count;
						}

						// The struct itself is stored as the list item, and its ToString supplies
						// the text shown.
						lstResults.Items.Add(sitem);
						count++;
					}

					lblResults.Text = "Results (" + count + " found)";

					if (select > -1)
					{
						PopulateResponse((SStockitem)lstResults.Items[select]);
					}
				}

				lblLoading.Text = "Search complete";
				Application.DoEvents();
			}
			catch (Exception)
			{
				MessageBox.Show("Error connecting to Popular Web Service.  Check your internet connection and try again!","Error accessing Popular Web Service");
			}
		}

		private void PopulateResponse(SStockitem s)
		{
            lblDetail.Text = "Detail - " + s.Stockcode;

            Client = s.Client;
            Category = s.Category;
            Brand = s.Brand;
            Product = s.Product;

            Description = s.Stockitem;
            StockCode = s.Stockcode;
            // Fixed label length passed to every printer builder.
            LabelLength = "1216";

            pbStockImage.ImageLocation = Properties.Settings.Default.ImageHandlerUrl + s.StockitemID;

            lstResponse.Items.Clear();

            lstResponse.Items.Add("Client: " + Client);
            lstResponse.Items.Add("Category: " + Category);
            lstResponse.Items.Add("Brand: " + Brand);
            lstResponse.Items.Add("Product: " + Product);
            lstResponse.Items.Add("Item: " + Description);                        
            lstResponse.Items.Add("Code: " + StockCode);

            // Printing stays disabled from frmBarcodePrinting_Load, and from each new search, until an
            // item has been shown here. The quantity is cleared so an old value isn't reused.
            cmbDepot.Enabled = true;
            btnPrint.Enabled = true;
            txtQty.Text = "";
            txtQty.Enabled = true;
		}

		private void frmBarcodePrinting_Load(object sender, System.EventArgs e)
		{
			txtQty.Enabled = false;
			cmbDepot.Enabled = false;
			btnPrint.Enabled = false;

			ClientID = Guid.Empty.ToString();

			LoadDepots();
		}

		private void lstResults_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				// The cast throws when the selection is cleared or is the placeholder string. The
				// empty catch ignores those cases.
				PopulateResponse((SStockitem)lstResults.SelectedItem);
			}
			catch
			{
			}
		}

		private void lblResults_Click(object sender, System.EventArgs e)
		{

		}

		private void btnInstallationLabels_Click(object sender, System.EventArgs e)
		{
			frmBarcodePrinting2 form = new frmBarcodePrinting2(printer);
			form.ShowDialog();
		}
	}
}
