/*
 * A fixed dialog whose heading and list are protected so subclasses can fill them; OK and Cancel
 * close it with the matching DialogResult, also on Enter and Esc.
 */
using System;
using System.Windows.Forms;

namespace Evrario.Eldevik.Popular.BarcodePrinting
{
	/// <summary>
	/// A dialog that asks for one choice of a list, with OK and Cancel; the depot and printer
	/// dialogs fill it.
	/// </summary>
	public class frmSelectList : System.Windows.Forms.Form
	{
		protected System.Windows.Forms.Label lblSelect;
		protected System.Windows.Forms.ListBox lstChoices;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		public frmSelectList()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblSelect = new System.Windows.Forms.Label();
			this.lstChoices = new System.Windows.Forms.ListBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblSelect
			// 
			this.lblSelect.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
			this.lblSelect.Location = new System.Drawing.Point(12, 9);
			this.lblSelect.Name = "lblSelect";
			this.lblSelect.Size = new System.Drawing.Size(360, 33);
			this.lblSelect.TabIndex = 0;
			// 
			// lstChoices
			// 
			this.lstChoices.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
			this.lstChoices.ItemHeight = 24;
			this.lstChoices.Location = new System.Drawing.Point(16, 45);
			this.lstChoices.Name = "lstChoices";
			this.lstChoices.Size = new System.Drawing.Size(356, 196);
			this.lstChoices.TabIndex = 1;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
			this.btnOK.Location = new System.Drawing.Point(16, 255);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(172, 48);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
			this.btnCancel.Location = new System.Drawing.Point(200, 255);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(172, 48);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			// 
			// frmSelectList
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(388, 318);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lstChoices);
			this.Controls.Add(this.lblSelect);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "frmSelectList";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.ResumeLayout(false);

		}
		#endregion
	}
}
