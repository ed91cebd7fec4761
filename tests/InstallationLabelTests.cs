/*
 * Checks the installation label dialog: a two-label job for printer 1, and nothing sent when the
 * text is empty or the count is bad.
 */
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Evrario.Eldevik.Popular.BarcodePrinting;
using Xunit;

namespace BarcodePrinting.Tests
{
	public class InstallationLabelTests
	{
		[Fact]
		public void TwoLabelsWithTheTextGoAsOneJobToThePrinterTypesQueue()
		{
			Form form = Ui.MainForm(1);

			string job = Ui.Jobs(1, () => Ui.Click(form, "btnInstallationLabels", dialog =>
			{
				Ui.Control<TextBox>(dialog, "txtText").Text = "Kiosk 12, Oslo S";
				Ui.Control<TextBox>(dialog, "txtQty").Text = "2";
				Ui.Click(dialog, "btnPrint");
				dialog.Close();
			})).Single();

			// P1 and the single-quoted heading come from the printer 1 branch of GenerateLabel
			// once per label, so a count of 2 gives 2 of each.
			Assert.Equal(2, Ui.Lines(job).Count(l => l == "P1"));
			Assert.Equal(2, Ui.Lines(job).Count(l => l == "T54,40,3,0,0,0,0,N,B,'EldeVik - POPular'"));
			Assert.Equal(2, Regex.Matches(job, "'Kiosk 12, Oslo S'").Count);
		}

		[Fact]
		public void EmptyTextOrBadNumberPrintsNothing()
		{
			// Built directly with printer 2, so the second command set and queue 2 are used.
			Form form = new frmBarcodePrinting2(2);
			form.Show();
			Ui.Control<TextBox>(form, "txtQty").Text = "2";

			// The text is checked before the count, so a valid count of "2" still gives only the
			// text message.
			Assert.Empty(Ui.Jobs(2, () => Assert.Equal(new[] { "Please enter the installation text" }, Ui.Click(form, "btnPrint"))));

			Ui.Control<TextBox>(form, "txtText").Text = "Kiosk 12";
			Ui.Control<TextBox>(form, "txtQty").Text = "two";
			// "two" fails int.TryParse, so the quantity message is the only one.
			Assert.Empty(Ui.Jobs(2, () => Assert.Equal(new[] { "Invalid Quantity!" }, Ui.Click(form, "btnPrint"))));
		}
	}
}
