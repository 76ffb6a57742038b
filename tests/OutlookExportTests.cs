/*
 * Checks two export formats and a demo limit. radioButton1 copies the checked folders into a new
 * store, read back with Aspose PersonalStorage. radioButton3 writes one Outlook message file per
 * item, read back with MsgReader. A third test shows that a folder of 31 mails yields only 30
 * files.
 */
using System.IO;
using System.Linq;
using System.Text;
using Aspose.Email.Outlook.Pst;
using Xunit;

namespace OSTtoNSFConverter.Tests
{
	/// <summary>The hidden formats "Outlook data file" and "Message files".</summary>
	public class OutlookExportTests
	{
		/// <summary>
		/// Walks down one level for each name in turn. Single makes the test fail if a name is
		/// missing or appears twice at any level.
		/// </summary>
		private static FolderInfo Find(FolderInfo folder, params string[] names)
		{
			foreach (string name in names)
				folder = folder.EnumerateFolders().Single(f => f.DisplayName == name);
			return folder;
		}

		[Fact]
		public void OutlookDataFileCopiesTheCheckedFoldersIntoANewStore()
		{
			string source = Ui.ExampleStore(), destination = Ui.NewFolder();
			// The source text is read before the export and compared afterwards to prove the
			// export leaves the source file unchanged.
			string before = File.ReadAllText(source);
			// "Outlook data file" is checked from the start; choosing it means leaving it and coming back.
			using (ExportOSTtoNSFData dialog = Ui.Open(source, destination, "radioButton4", "radioButton1"))
				Assert.Contains("Done!", Ui.Export(dialog));

			Assert.Equal(before, File.ReadAllText(source));
			// The new store takes the source's name, "Example", with an .nsf extension, yet it
			// opens as a personal storage file.
			using (PersonalStorage pst = PersonalStorage.FromFile(Path.Combine(destination, "Example.nsf")))
			{
				FolderInfo top = Find(pst.RootFolder, "Top of Personal Folders");
				FolderInfo inbox = Find(top, "Inbox");
				// The order is asserted, so messages must keep their source order. The subject
				// here keeps its "?", which the file name in the message-files format drops.
				Assert.Equal(new[] { "Quarterly report", "Lunch on Friday?" }, inbox.GetContents().Select(m => pst.ExtractMessage(m).Subject));
				Assert.Equal("Project kick-off", pst.ExtractMessage(Find(inbox, "Projects").GetContents().Single()).Subject);
				Assert.Equal("IPF.Contact", Find(top, "Contacts").ContainerClass);
				Assert.Equal("IPF.Appointment", Find(top, "Calendar").ContainerClass);
				Assert.Equal("IPF.Task", Find(top, "Tasks").ContainerClass);
				// The contact is rebuilt as a MapiContact, and its given name is checked to show
				// that contact fields survive the copy, not just the folder class.
				Assert.Equal("Frank", ((Aspose.Email.Outlook.MapiContact)pst.ExtractMessage(Find(top, "Contacts").GetContents().Single()).ToMapiMessageItem()).NameInfo.GivenName);
				// The standard folders of a new store.
				Assert.Equal("IPF.StickyNote", Find(pst.RootFolder, "Notes").ContainerClass);
			}
		}

		[Fact]
		public void MessageFilesWritesAnOutlookMessageFilePerMessage()
		{
			string destination = Ui.NewFolder();
			using (ExportOSTtoNSFData dialog = Ui.Open(Ui.ExampleStore(), destination, "radioButton3"))
				Assert.Contains("Done!", Ui.Export(dialog));

			string inbox = Path.Combine(destination, "Top of Personal Folders", "Inbox");
			// Files get an .OFT extension, and the "?" of "Lunch on Friday?" is removed from the
			// file name.
			Assert.Equal(new[] { "Lunch on Friday.OFT", "Quarterly report.OFT" }, Directory.GetFiles(inbox).Select(Path.GetFileName).OrderBy(n => n));
			using (MsgReader.Outlook.Storage.Message msg = new MsgReader.Outlook.Storage.Message(Path.Combine(inbox, "Quarterly report.OFT")))
			{
				Assert.Equal("Quarterly report", msg.Subject);
				Assert.Equal("alice@example.com", msg.Sender.Email);
				Assert.Equal("bob@example.com", msg.Recipients.Single().Email);
				// The cast narrows an attachment entry to the type whose FileName and Data are
				// read.
				MsgReader.Outlook.Storage.Attachment attachment = (MsgReader.Outlook.Storage.Attachment)msg.Attachments.Single();
				Assert.Equal("report.txt", attachment.FileName);
				Assert.Equal("Quarterly figures: 42 units sold.\n", Encoding.UTF8.GetString(attachment.Data));
			}
			Assert.Single(Directory.GetFiles(Path.Combine(inbox, "Projects")));
			// Unlike the MIME export, this format writes a file for the contact too.
			Assert.Single(Directory.GetFiles(Path.Combine(destination, "Top of Personal Folders", "Contacts")));
		}

		[Fact]
		public void TheDemoExportsAtMostThirtyItemsAFolder()
		{
			// The Inbox holds "Mail 1" to "Mail 31" in that order. With a cap of thirty per
			// folder, exactly one is expected to be left out.
			string store = Ui.Store(string.Concat(Enumerable.Range(1, 31).Select(i => "<message Subject=\"Mail " + i + "\" />"))), destination = Ui.NewFolder();
			using (ExportOSTtoNSFData dialog = Ui.Open(store, destination, "radioButton3"))
				Assert.Contains("Done!", Ui.Export(dialog));

			string[] files = Directory.GetFiles(Path.Combine(destination, "Top of Personal Folders", "Inbox"));
			Assert.Equal(30, files.Length);
			// The one left out is the last, so the first thirty in source order are the ones
			// written.
			Assert.DoesNotContain(files, f => Path.GetFileName(f) == "Mail 31.OFT");
		}
	}
}
