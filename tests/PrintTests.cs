/*
 * Covers item label printing from the main form after an exact search: three labels as one job for
 * each printer type, escaping of quotes and backslashes, a bad count, and a queue that cannot be
 * opened.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace BarcodePrinting.Tests
{
	public class PrintTests
	{
		/// <summary>
		/// An exact code is searched for so that the print button is enabled before a count is
		/// typed.
		/// </summary>
		private static Form Found(int printer, string code)
		{
			Form form = Ui.MainForm(printer);
			Ui.Search(form, code);
			return form;
		}

		private static string[] Print(Form form, string quantity, int printer)
		{
			Ui.Control<TextBox>(form, "txtQty").Text = quantity;
			return Ui.Jobs(printer, () => Ui.Click(form, "btnPrint"));
		}

		/// <summary>
		/// Printer 1 ends each label with P1 and writes a single-quoted barcode; printers 2 and 3
		/// share the command set that ends with P1,1 and writes a double-quoted barcode. The group
		/// captures the barcode digits.
		/// </summary>
		[Theory]
		[InlineData(1, "P1", @"B116,446,1,2,4,100,0,0,'(\d+)'")]
		[InlineData(2, "P1,1", @"B34,446,0,1,2,4,100,N,""(\d+)""")]
		[InlineData(3, "P1,1", @"B34,446,0,1,2,4,100,N,""(\d+)""")]
		public void ThreeLabelsGoAsOneJobToThePrinterTypesQueue(int printer, string printCommand, string barcode)
		{
			Form form = Found(printer, "POP1003");

			string job = Print(form, "3", printer).Single();

			Assert.Equal(3, Ui.Lines(job).Count(l => l == printCommand));
			Assert.Equal(3, Regex.Matches(job, "Fjord Drinks").Count);
			Assert.Equal(3, Regex.Matches(job, "POP1003").Count);
			// Three distinct captured numbers means every label has its own barcode.
			Assert.Equal(3, Regex.Matches(job, barcode).Cast<Match>().Select(m => m.Groups[1].Value).Distinct().Count());
			Assert.Equal("Printing Label: 3/3", Ui.Control<Label>(form, "lblPrintStatus").Text);
			// Only the second command set is checked for the split, where "Counter display unit
			// for cans with l" is exactly 36 characters and the rest goes 30 dots lower, at 288.
			if (printer != 1)
			{
				// An item text over 36 characters goes on to a second line.
				Assert.Contains("A186,258,0,4,1,1,N,\"Counter display unit for cans with l\"\r\nA186,288,0,4,1,1,N,\"ight box, white\"\r\n", job);
			}
		}

		[Fact]
		public void QuotesAndBackslashesInTheTextAreEscaped()
		{
			string job = Print(Found(1, "POP2001"), "1", 1).Single();

			// O'Neill\edition is expected as O\'Neill\\edition inside the single quotes of printer
			// 1.
			Assert.Contains("'Roll-up banner 85x200 O\\'Neill\\\\edition'", job);
		}

		[Fact]
		public void InvalidQuantityPrintsNothing()
		{
			Form form = Found(2, "POP1003");
			string[] jobs = null;

			Assert.Equal(new[] { "Invalid Quantity!" }, Ui.Run(() => jobs = Print(form, "abc", 2)));
			Assert.Empty(jobs);
		}

		[Fact]
		public void QueueThatCannotBeOpenedIsAPrintingError()
		{
			Form form = Found(3, "POP1003");
			string queue = Ui.Queue(3);
			Ui.Control<TextBox>(form, "txtQty").Text = "1";

			// Moving the queue folder away makes the send fail.
			Directory.Move(queue, queue + ".off");
			try
			{
				Assert.Equal(new[] { "Error during Printing - Printing Error" }, Ui.Click(form, "btnPrint"));
				Assert.Equal("Error during Printing...", Ui.Control<Label>(form, "lblPrintStatus").Text);
			}
			finally
			{
				// Restored in finally so that later printer 3 tests find the queue again even if
				// an assert fails.
				Directory.Move(queue + ".off", queue);
			}
		}
	}
}
