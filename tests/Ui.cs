using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using OSTtoNSFConverter;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OSTtoNSFConverter.Tests
{
	/// <summary>Drives the Export dialog as a user would, answering its message boxes.</summary>
	internal static class Ui
	{
		/// <summary>A new empty folder under the temp folder.</summary>
		internal static string NewFolder()
		{
			string dir = Path.Combine(Path.GetTempPath(), "ostnsf-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>The example store of stubs/, copied into a new folder.</summary>
		internal static string ExampleStore()
		{
			string path = Path.Combine(NewFolder(), "Example.pst");
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Example.pst"), path);
			return path;
		}

		/// <summary>A new store whose Inbox holds the given message elements.</summary>
		internal static string Store(string messages)
		{
			string path = Path.Combine(NewFolder(), "Mailbox.pst");
			File.WriteAllText(path, "<store><folder name=\"Top of Personal Folders\"><folder name=\"Inbox\">" + messages + "</folder></folder></store>");
			return path;
		}

		/// <summary>The dialog as the start opens it on store, with destination set as Browse sets it.</summary>
		internal static ExportOSTtoNSFData Open(string store, string destination, params string[] radioButtons)
		{
			ExportOSTtoNSFData dialog = Program.Open(store);
			typeof(ExportOSTtoNSFData).GetField("outpath", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(dialog, destination);
			foreach (string name in radioButtons)
				((RadioButton)dialog.Controls.Find(name, true)[0]).Checked = true;
			return dialog;
		}

		/// <summary>
		/// Shows the dialog, clicks the named button and pumps messages until done holds for the
		/// texts of the message boxes shown so far, answering each with the button answer names.
		/// Returns those texts.
		/// </summary>
		internal static List<string> Click(ExportOSTtoNSFData dialog, string button, Func<string, string> answer, Func<List<string>, bool> done)
		{
			List<string> shown = new List<string>();
			HashSet<Form> answered = new HashSet<Form>();
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
			timer.Tick += delegate
			{
				foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
				{
					if (!answered.Add(box)) continue;
					// Under Mono a message box is a Form that keeps its text in this field.
					string text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
					shown.Add(text);
					Button choice = box.Controls.OfType<Button>().First(b => b.Text == answer(text));
					box.BeginInvoke((MethodInvoker)choice.PerformClick);
				}
			};
			timer.Start();
			if (!dialog.Visible) dialog.Show();
			((Button)dialog.Controls.Find(button, true)[0]).PerformClick();
			Stopwatch watch = Stopwatch.StartNew();
			while (!done(shown) && watch.Elapsed < TimeSpan.FromSeconds(60))
				Pump();
			// The export's last step, closing the destination store, follows "Done!".
			Wait(500);
			timer.Stop();
			return shown;
		}

		/// <summary>Clicks OK, answers every message box with OK and waits for "Done!".</summary>
		internal static List<string> Export(ExportOSTtoNSFData dialog)
		{
			return Click(dialog, "button2", text => "OK", shown => shown.Contains("Done!"));
		}

		/// <summary>Pumps messages for the given time, as the program's message loop would.</summary>
		internal static void Wait(int milliseconds)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (watch.ElapsedMilliseconds < milliseconds)
				Pump();
		}

		private static void Pump()
		{
			Application.DoEvents();
			Thread.Sleep(10);
		}
	}
}
