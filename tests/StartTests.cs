/*
 * Runs the program's private Main by reflection, with a callback that acts on each window as it
 * opens. ClearStored saves an empty depot id and printer 0, which forces the first-start dialogs.
 * The tests check the window titles in order, the settings read back after the run, and the
 * messages when the depot dialog is cancelled.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Reflection;
using System.Windows.Forms;
using Evrario.Eldevik.Popular.BarcodePrinting;
using Xunit;

namespace BarcodePrinting.Tests
{
	public class StartTests
	{
		private static void Main()
		{
			// Invoke with null arguments works only because Main takes no parameters.
			typeof(frmBarcodePrinting).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
		}

		private static void ClearStored()
		{
			Ui.Settings["DepotID"] = Guid.Empty;
			Ui.Settings["Printer"] = 0;
			Ui.Settings.Save();
		}

		[Fact]
		public void FirstStartAsksForDepotThenPrinterAndSavesThem_LaterStartGoesStraightToTheMainForm()
		{
			ClearStored();
			List<string> windows = new List<string>();
			// Index 1 in the printer list is expected to be saved as printer 2 and shown as Zebra
			// in the main title; OK on the depot dialog is expected to store Oslo.
			Action<Form> user = form =>
			{
				windows.Add(form.Text);
				if (form is frmSelectPrinter)
					Ui.Control<ListBox>(form, "lstChoices").SelectedIndex = 1;
				if (form is frmBarcodePrinting)
					form.Close();
				else
					Ui.Control<Button>(form, "btnOK").PerformClick();
			};

			Ui.Run(Main, user);
			// A new settings instance loads from storage, so the asserts see what was saved, not
			// values held in memory.
			ApplicationSettingsBase saved = (ApplicationSettingsBase)Activator.CreateInstance(Ui.Settings.GetType());

			Assert.Equal(new[] { "Popular Barcode Printing - Depot", "Popular Barcode Printing - Printer", "Popular Barcode Printing v1.3.0 - Oslo Depot - Zebra" }, windows);
			Assert.Equal(new Guid(Ui.Oslo), saved["DepotID"]);
			Assert.Equal(2, saved["Printer"]);

			// On the second run the stored depot and printer skip both dialogs, so only the main
			// form opens.
			windows.Clear();
			Ui.Run(Main, user);
			Assert.Equal(new[] { "Popular Barcode Printing v1.3.0 - Oslo Depot - Zebra" }, windows);
		}

		[Fact]
		public void CancellingTheDepotDialogEndsTheStart()
		{
			ClearStored();
			List<string> windows = new List<string>();

			// Cancel on the depot dialog must end the start with one error message and never open
			// the printer dialog.
			List<string> messages = Ui.Run(Main, form =>
			{
				windows.Add(form.Text);
				if (form is frmSelectDepot)
					Ui.Control<Button>(form, "btnCancel").PerformClick();
				else
					form.Close();
			});

			Assert.Equal(new[] { "Popular Barcode Printing - Depot" }, windows);
			Assert.Equal(new[] { "Error whilst selecting Depot, please try again or contact IT support" }, messages);
		}
	}
}
