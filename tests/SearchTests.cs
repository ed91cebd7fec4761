/*
 * Checks the main form's search against the sample items and depots. A partial code lists its
 * matches, and an exact code fills the detail and picture and enables printing. It also covers
 * selecting a result, no match, a second search, an empty code and the depot box.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BarcodePrinting.Tests
{
	public class SearchTests
	{
		/// <summary>
		/// xUnit builds a new class instance per test, so each test starts from a fresh main form.
		/// </summary>
		private readonly Form form = Ui.MainForm(2);

		private string[] Detail()
		{
			return Ui.Control<ListBox>(form, "lstResponse").Items.Cast<string>().ToArray();
		}

		[Fact]
		public void PartialCodeListsEveryMatchWithItsCount()
		{
			// Lowercase "pop1" matches the POP1 codes, so the search ignores case; each entry
			// reads code, product and item.
			Ui.Search(form, "pop1");

			Assert.Equal(new[] { "POP1001 - Juice Stand Floor stand, 3 shelves", "POP1002 - Shelf Wobbler Round wobbler 10 cm", "POP1003 - Counter Unit Counter display unit for cans with light box, white" },
				Ui.Control<ListBox>(form, "lstResults").Items.Cast<object>().Select(i => i.ToString()));
			Assert.Equal("Results (3 found)", Ui.Control<Label>(form, "lblResults").Text);
			// Several matches select nothing, so the detail list stays empty.
			Assert.Empty(Detail());
		}

		[Fact]
		public void ExactCodeShowsItsDetailAndPicture()
		{
			Ui.Search(form, "pop1002");

			Assert.Equal(new[] { "Client: Nordic Foods", "Category: Signage", "Brand: Fresca", "Product: Shelf Wobbler", "Item: Round wobbler 10 cm", "Code: POP1002" }, Detail());
			Assert.Equal("http://127.0.0.1:8731/ImageHandler.ashx?id=0a4b6c8d-1e2f-4a3b-9c4d-5e6f7a8b9c02", Ui.Control<PictureBox>(form, "pbStockImage").ImageLocation);
			Assert.True(Ui.Control<Button>(form, "btnPrint").Enabled);
		}

		[Fact]
		public void SelectingAResultShowsItsDetail()
		{
			Ui.Search(form, "POP");
			// Index 3 is the fourth match for "POP": POP2001, after the three POP1 items.
			Ui.Control<ListBox>(form, "lstResults").SelectedIndex = 3;

			Assert.Equal("Detail - POP2001", Ui.Control<Label>(form, "lblDetail").Text);
			Assert.Equal("Client: Fjord Drinks", Detail()[0]);
		}

		[Fact]
		public void NoMatchSaysSoAndLeavesPrintingDisabled()
		{
			Ui.Search(form, "XYZ");
			// Selecting the "No matches found!" entry must not pick an item.
			Ui.Control<ListBox>(form, "lstResults").SelectedIndex = 0;

			Assert.Equal("No matches found!", Ui.Control<ListBox>(form, "lstResults").Items[0]);
			Assert.Equal("Results (0 found)", Ui.Control<Label>(form, "lblResults").Text);
			Assert.Equal("Detail - No Item Selected", Ui.Control<Label>(form, "lblDetail").Text);
			Assert.False(Ui.Control<Button>(form, "btnPrint").Enabled);
		}

		[Fact]
		public void ANewSearchWithoutAnExactMatchDisablesPrintingAgain()
		{
			// The exact match enables printing first; the partial search that follows has to
			// disable the button and the count box again.
			Ui.Search(form, "pop2001");
			Ui.Search(form, "pop1");

			Assert.False(Ui.Control<Button>(form, "btnPrint").Enabled);
			Assert.False(Ui.Control<TextBox>(form, "txtQty").Enabled);
		}

		[Fact]
		public void EmptyCodeAsksForOne()
		{
			Assert.Equal(new[] { "Please enter a partial or full POP Code" }, Ui.Click(form, "btnSearch"));
		}

		[Fact]
		public void DepotBoxListsTheDepotsWithTheStoredOneChosen()
		{
			ComboBox depots = Ui.Control<ComboBox>(form, "cmbDepot");

			Assert.Equal(new[] { "Oslo Depot", "Bergen Depot" }, depots.Items.Cast<object>().Select(depots.GetItemText));
			// The box lists depot names but its SelectedValue is the depot id, compared with the
			// stored one.
			Assert.Equal(Ui.Bergen, depots.SelectedValue);
		}
	}
}
