using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Xunit;

namespace OSTtoNSFConverter.Tests
{
	/// <summary>The dialog's default format, Lotus Notes, through the Domino stand-in.</summary>
	public class LotusNotesExportTests
	{
		private static readonly string notesData = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "notesdata");

		private static string Item(XElement document, string name)
		{
			// Notes item names ignore case.
			return document.Elements("item").Single(i => string.Equals((string)i.Attribute("name"), name, StringComparison.OrdinalIgnoreCase)).Value;
		}

		private static string Header(XElement document, string name)
		{
			return document.Element("mime").Elements("header").Single(h => (string)h.Attribute("name") == name).Value;
		}

		private static XElement Memo(XElement database, string subject)
		{
			return database.Elements("document").Single(d => d.Element("mime") != null && d.Element("mime").Elements("header").Any(h => h.Value == subject));
		}

		[Fact]
		public void OkExportsMailAppointmentsAndContactsIntoNotesDatabases()
		{
			Environment.SetEnvironmentVariable("NOTES_DATA", notesData);
			string destination = Ui.NewFolder();
			using (ExportOSTtoNSFData dialog = Ui.Open(Ui.ExampleStore(), destination))
				Assert.Equal(new[] { "Done!" }, Ui.Export(dialog).Skip(1));

			XElement mail = XElement.Load(Path.Combine(destination, "Example.nsf"));
			XElement report = Memo(mail, "Quarterly report");
			Assert.Equal("Memo", Item(report, "Form"));
			Assert.Equal("Bob Baker<bob@example.com>;", Header(report, "SendTo"));
			Assert.Equal("Alice Archer <alice@example.com>", Header(report, "From"));
			Assert.StartsWith("text/html", (string)report.Element("mime").Attribute("type"));
			Assert.Contains("<b>quarterly report</b>", report.Element("mime").Element("content").Value);
			Assert.Equal("2026-11-02T09:30:00", Item(report, "PostedDate"));
			XElement attachment = report.Element("richtext").Element("attachment");
			Assert.Equal("report.txt", (string)attachment.Attribute("name"));
			Assert.Equal("Quarterly figures: 42 units sold.\n", Encoding.UTF8.GetString(Convert.FromBase64String(attachment.Value)));
			Assert.Equal("Inbox", report.Element("infolder").Value);

			XElement lunch = Memo(mail, "Lunch on Friday?");
			Assert.Equal("Dan Drake<dan@example.com>;", Header(lunch, "CopyTo"));
			Assert.Equal("Eve Evans<eve@example.com>;", Header(lunch, "BlindCopyTo"));
			Assert.Equal("text/plain", (string)lunch.Element("mime").Attribute("type"));
			Assert.Equal("InboxProjects", Memo(mail, "Project kick-off").Element("infolder").Value);

			XElement appointment = mail.Elements("document").Single(d => Item(d, "Form") == "Appointment");
			Assert.Equal("2026-12-01T14:00:00", Item(appointment, "StartDate"));
			Assert.Equal("2026-12-01T15:00:00", Item(appointment, "EndDate"));
			Assert.Equal("Room 4", Item(appointment, "Location"));
			Assert.Equal("Budget review", Item(appointment, "Subject"));
			Assert.Equal("Bob Baker<bob@example.com>;Carol Clark<carol@example.com>;", appointment.Element("sentto").Value);
			Assert.Equal("Calendar", appointment.Element("infolder").Value);

			XElement contact = XElement.Load(Path.Combine(destination, "Example_AddressBook.nsf")).Element("document");
			Assert.Equal("Frank", Item(contact, "FirstName"));
			Assert.Equal("Fisher", Item(contact, "LastName"));
			Assert.Equal("frank@fisher.example.com", Item(contact, "SmtpAddress"));
			Assert.Equal("Fisher Ltd", Item(contact, "Company"));
			Assert.Equal("YO1 2BB", Item(contact, "HomeZIP"));
			Assert.Equal("Contacts", contact.Element("infolder").Value);
		}

		[Fact]
		public void ASecondExportIntoTheSameFolderWritesDatabasesUnderNewNames()
		{
			Environment.SetEnvironmentVariable("NOTES_DATA", notesData);
			string destination = Ui.NewFolder();
			using (ExportOSTtoNSFData dialog = Ui.Open(Ui.ExampleStore(), destination))
			{
				Assert.Contains("Done!", Ui.Export(dialog));
				Assert.Contains("Done!", Ui.Export(dialog));
			}

			string[] names = Directory.GetFiles(destination).Select(Path.GetFileName).ToArray();
			Assert.Equal(4, names.Length);
			Assert.Equal(2, names.Count(n => n.EndsWith("_AddressBook.nsf")));
			Assert.All(names, n => Assert.Single(XElement.Load(Path.Combine(destination, n)).Elements("document").Take(1)));
		}

		[Fact]
		public void CancelDuringAnExportStopsIt()
		{
			Environment.SetEnvironmentVariable("NOTES_DATA", notesData);
			string store = Path.Combine(Ui.NewFolder(), "Big.pst"), destination = Ui.NewFolder();
			string mails = string.Concat(Enumerable.Range(1, 30).Select(i => "<message Subject=\"Mail " + i + "\" />"));
			File.WriteAllText(store, "<store><folder name=\"Top of Personal Folders\">"
				+ string.Concat(Enumerable.Range(1, 40).Select(i => "<folder name=\"F" + i + "\">" + mails + "</folder>")) + "</folder></store>");
			ExportOSTtoNSFData dialog = Ui.Open(store, destination);
			// Past the demo notice the export runs; Cancel is then answered Yes.
			Ui.Click(dialog, "button2", text => "OK", shown => shown.Count == 1);
			Assert.Equal(new[] { "Do you want to exit the Conversion?" }, Ui.Click(dialog, "button4", text => "Yes", shown => dialog.IsDisposed));
			Ui.Wait(3000);

			XElement mail = XElement.Load(Path.Combine(destination, "Big.nsf"));
			Assert.DoesNotContain(mail.Elements("folder"), f => (string)f.Attribute("name") == "F40");
		}

		[Fact]
		public void WithoutNotesTheDialogSaysSoAndWritesNoMailDatabase()
		{
			Environment.SetEnvironmentVariable("NOTES_DATA", Ui.NewFolder());
			string destination = Ui.NewFolder();
			const string notFound = "Could not find Lotus Notes in your computer";
			using (ExportOSTtoNSFData dialog = Ui.Open(Ui.ExampleStore(), destination))
			{
				var shown = Ui.Click(dialog, "button2", text => "OK", s => s.Contains(notFound));
				Assert.Contains(notFound, shown);
				Assert.DoesNotContain("Done!", shown);
			}
			Assert.False(File.Exists(Path.Combine(destination, "Example.nsf")));
		}
	}
}
