/*
 * Checks the export chosen by radioButton2, which writes each mail as a MIME message file in a
 * folder named after its source folder, by reading the results back with MimeKit. Each test makes
 * a fresh destination folder, opens the dialog on a store, runs the export until "Done!" is shown,
 * and then inspects the files on disk.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using MimeKit;
using Xunit;

namespace OSTtoNSFConverter.Tests
{
	/// <summary>The hidden format "NSF messages": one EML a mail, rebuilt by CreateEmlFile.</summary>
	public class NsfMessagesExportTests
	{
		[Fact]
		public void NsfMessagesWritesAnEmlPerMailIntoAFolderPerSourceFolder()
		{
			string destination = Ui.NewFolder();
			using (ExportOSTtoNSFData dialog = Ui.Open(Ui.ExampleStore(), destination, "radioButton2"))
				Assert.Contains("Done!", Ui.Export(dialog));

			// Folder names are flat: the Projects folder under Inbox becomes "InboxProjects",
			// joined to its parent's name with no separator. Contacts, Calendar and Tasks still
			// get a folder each, but it holds no files.
			Assert.Equal(new[] { "Calendar", "Contacts", "Inbox", "InboxProjects", "Tasks" },
				Directory.GetDirectories(destination).Select(Path.GetFileName).OrderBy(n => n));
			Assert.Empty(Directory.GetFiles(Path.Combine(destination, "Contacts")));
			Assert.Empty(Directory.GetFiles(Path.Combine(destination, "Calendar")));
			Assert.Empty(Directory.GetFiles(Path.Combine(destination, "Tasks")));
			Assert.Single(Directory.GetFiles(Path.Combine(destination, "InboxProjects")));

			MimeMessage report = MimeMessage.Load(Path.Combine(destination, "Inbox", "Quarterly report.eml"));
			Assert.Equal("alice@example.com", report.From.Mailboxes.Single().Address);
			Assert.Equal("bob@example.com", report.To.Mailboxes.Single().Address);
			Assert.Equal("Bob Baker", report.To.Mailboxes.Single().Name);
			Assert.Equal("Quarterly report", report.Subject);
			// The date is compared through the DateTimeOffset's DateTime, so only the clock time
			// as stored is checked and the offset is ignored.
			Assert.Equal(new DateTime(2026, 11, 2, 9, 30, 0), report.Date.DateTime);
			Assert.Contains("<b>quarterly report</b>", report.HtmlBody);
			// Exactly one attachment must be a MimePart, and its decoded bytes must match the
			// source text, including the trailing newline.
			MimePart attachment = report.Attachments.OfType<MimePart>().Single();
			Assert.Equal("report.txt", attachment.FileName);
			using (MemoryStream data = new MemoryStream())
			{
				attachment.Content.DecodeTo(data);
				Assert.Equal("Quarterly figures: 42 units sold.\n", Encoding.UTF8.GetString(data.ToArray()));
			}

			MimeMessage lunch = MimeMessage.Load(Path.Combine(destination, "Inbox", "Lunch on Friday.eml"));
			Assert.Equal("dan@example.com", lunch.Cc.Mailboxes.Single().Address);
			Assert.Equal("eve@example.com", lunch.Bcc.Mailboxes.Single().Address);
			Assert.Equal("Shall we meet at noon on Friday?", lunch.TextBody);
			// A plain-text mail gets no HTML part at all, not an empty one.
			Assert.Null(lunch.HtmlBody);
		}

		[Fact]
		public void AnRtfBodyIsKeptAsText()
		{
			string destination = Ui.NewFolder();
			using (ExportOSTtoNSFData dialog = Ui.Open(Ui.Store("<message Subject=\"Rich\" BodyType=\"Rtf\"><BodyRtf>{\\rtf1 Rich body}</BodyRtf></message>"), destination, "radioButton2"))
				Assert.Contains("Done!", Ui.Export(dialog));

			// The RTF source is kept word for word as the plain-text body; it is not converted or
			// stripped.
			Assert.Equal("{\\rtf1 Rich body}", MimeMessage.Load(Path.Combine(destination, "Inbox", "Rich.eml")).TextBody);
		}

		[Theory]
		[InlineData("radioButton3", "Top of Personal Folders/Inbox")]
		[InlineData("radioButton2", "Inbox")]
		public void MessagesWhoseSubjectsMakeTheSameOrABarredFileNameKeepAFileEach(string format, string folder)
		{
			string destination = Ui.NewFolder();
			// After XML unescaping, the first subject reads Re: "plan" <v2> | a*b and the second
			// is empty. Doubling the string gives four messages in two pairs of equal subjects, so
			// four files can only come out if clashing names are made distinct.
			string mail = "<message Subject=\"Re: &quot;plan&quot; &lt;v2&gt; | a*b\" /><message Subject=\"\" />";
			using (ExportOSTtoNSFData dialog = Ui.Open(Ui.Store(mail + mail), destination, format))
				Assert.Contains("Done!", Ui.Export(dialog));

			string[] names = Directory.GetFiles(Path.Combine(destination, folder)).Select(Path.GetFileName).ToArray();
			Assert.Equal(4, names.Length);
			// Only these five characters are checked; other characters barred on Windows, such as
			// the colon in "Re:", are not asserted.
			Assert.All(names, n => Assert.Equal(-1, n.IndexOfAny("\"*<>|".ToCharArray())));
		}
	}
}
