/*
 * Checks how Program.Open sets up the dialog for a store path, including its source path, store
 * name and folder tree, and how the cancel button asks before closing.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aspose.Email.Outlook.Pst;
using Xunit;

namespace OSTtoNSFConverter.Tests
{
	public class StartTests
	{
		[Fact]
		public void StartHandsTheDialogACheckedEntryForEveryFolderBelowTheRoot()
		{
			string store = Path.Combine(Ui.NewFolder(), "Mailbox.pst");
			// The store nests Inbox > Work > 2026 and Notes under "Top of Personal Folders". The
			// expected list leaves that top folder out and visits the others depth first.
			File.WriteAllText(store, "<store><folder name=\"Top of Personal Folders\"><folder name=\"Inbox\">"
				+ "<folder name=\"Work\"><folder name=\"2026\" /></folder></folder><folder name=\"Notes\" /></folder></store>");
			using (ExportOSTtoNSFData dialog = Program.Open(store))
			using (PersonalStorage pst = PersonalStorage.FromFile(store))
			{
				Assert.Equal(store, dialog.SourceOSTPath);
				// The store name is the file name without its extension.
				Assert.Equal("Mailbox", dialog.DestinationStoreName);
				List<clsFolderList> folders = dialog.FolderList;
				Assert.Equal(new[] { @"\Top of Personal Folders\Inbox", @"\Top of Personal Folders\Inbox\Work",
					@"\Top of Personal Folders\Inbox\Work\2026", @"\Top of Personal Folders\Notes" },
					folders.Select(f => pst.GetFolderById(f.folderInfo.EntryId).RetrieveFullPath()));
				Assert.All(folders, f => Assert.True(f.TreeNode.Checked));
				Assert.Equal(new[] { "Inbox", "Work", "2026", "Notes" }, folders.Select(f => f.TreeNode.Text));
				// The tree nodes nest like the folders: 2026 sits under Work, and Work sits under
				// Inbox.
				Assert.Same(folders[1].TreeNode, folders[2].TreeNode.Parent);
				Assert.Same(folders[0].TreeNode, folders[1].TreeNode.Parent);
				// Notes hangs directly under a node that has no parent itself.
				Assert.Null(folders[3].TreeNode.Parent.Parent);
			}
		}

		[Fact]
		public void CancelAsksAndClosesTheDialogOnlyOnYes()
		{
			// The dialog is not in a using block because answering Yes is expected to dispose it.
			ExportOSTtoNSFData dialog = Program.Open(Ui.ExampleStore());
			// Answering No to the single confirmation must leave the dialog open.
			List<string> shown = Ui.Click(dialog, "button4", text => "No", s => s.Count == 1);
			Assert.Equal(new[] { "Do you want to exit the Conversion?" }, shown);
			Assert.True(dialog.Visible);
			Ui.Click(dialog, "button4", text => "Yes", s => s.Count == 1);
			Assert.True(dialog.IsDisposed);
		}
	}
}
