using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Evrario.Eldevik.Popular.BarcodePrinting;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace BarcodePrinting.Tests
{
	/// <summary>
	/// Drives the program's forms as a user would: a timer answers each window that opens while
	/// an action runs, and closes each message box, keeping its text.
	/// </summary>
	static class Ui
	{
		public const string Oslo = "6f1c2a34-0b7e-4c51-9a2d-3e8f5b7c9d01";
		public const string Bergen = "a2d4e6f8-1357-4b9d-8c2e-0f1a3b5c7d92";
		public static readonly string[] Queues = { "", "SAMSUNG SRP-770 POP", "ZEBRA BARCODE POP", "HONEYWELL BARCODE POP" };
		public static readonly ApplicationSettingsBase Settings = (ApplicationSettingsBase)typeof(frmBarcodePrinting).Assembly
			.GetType("Evrario.Eldevik.Popular.BarcodePrinting.Properties.Settings").GetProperty("Default").GetValue(null);

		static Ui()
		{
			// A WinForms context on the test thread would take xunit's continuations and never run them.
			WindowsFormsSynchronizationContext.AutoInstall = false;
		}

		public static T Get<T>(object target, string name)
		{
			return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
		}

		public static void SetStatic(string name, object value)
		{
			typeof(frmBarcodePrinting).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
		}

		public static T Control<T>(Form form, string name) where T : Control
		{
			return (T)form.Controls.Find(name, true)[0];
		}

		public static List<string> Run(Action action, Action<Form> answer = null)
		{
			List<string> messages = new List<string>();
			List<Form> before = Application.OpenForms.Cast<Form>().ToList();
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += (s, e) =>
			{
				foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible).Except(before).ToList())
				{
					if (form.GetType().Name == "MessageBoxForm")
					{
						messages.Add(Get<string>(form, "msgbox_text"));
						form.Close();
					}
					else if (answer != null)
					{
						answer(form);
					}
				}
			};
			timer.Start();
			try { action(); } finally { timer.Dispose(); }
			return messages;
		}

		public static List<string> Click(Form form, string button, Action<Form> answer = null)
		{
			return Run(Control<Button>(form, button).PerformClick, answer);
		}

		/// <summary>
		/// The main form as Main starts it, shown, with the Bergen depot and the printer type stored.
		/// </summary>
		public static frmBarcodePrinting MainForm(int printer)
		{
			SetStatic("depotID", new Guid(Bergen));
			SetStatic("depotName", "Bergen Depot");
			SetStatic("printer", printer);
			frmBarcodePrinting form = new frmBarcodePrinting();
			form.Show();
			return form;
		}

		public static void Search(Form form, string code)
		{
			Control<TextBox>(form, "txtCode").Text = code;
			Click(form, "btnSearch");
		}

		/// <summary>
		/// The spool folder of the printer type's queue.
		/// </summary>
		public static string Queue(int printer)
		{
			return Path.Combine(Environment.GetEnvironmentVariable("WINSPOOL_DIR"), Queues[printer]);
		}

		/// <summary>
		/// The documents that the action sends to the queue of the printer type.
		/// </summary>
		public static string[] Jobs(int printer, Action action)
		{
			string queue = Queue(printer);
			string[] before = Directory.GetFiles(queue);
			action();
			return Directory.GetFiles(queue).Except(before).Select(File.ReadAllText).ToArray();
		}

		/// <summary>
		/// The command lines of a job, whether they end with CR or CR LF.
		/// </summary>
		public static string[] Lines(string job)
		{
			return job.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
		}
	}
}
