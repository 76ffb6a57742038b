using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Aspose.Email.Outlook.Pst;

namespace OSTtoNSFConverter
{
	public static class Program
	{
		/// <summary>
		/// Opens the Export dialog on the Outlook data file named by args[0].
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Application.Run(Open(args[0]));
		}

		/// <summary>
		/// The dialog on the store at path, with a checked entry for every folder below the root.
		/// </summary>
		public static ExportOSTtoNSFData Open(string path)
		{
			List<clsFolderList> folders = new List<clsFolderList>();
			using (PersonalStorage pst = PersonalStorage.FromFile(path))
			{
				AddFolders(pst.RootFolder, new TreeNode().Nodes, folders);
			}
			ExportOSTtoNSFData dialog = new ExportOSTtoNSFData();
			dialog.SourceOSTPath = path;
			dialog.FolderList = folders;
			dialog.DestinationStoreName = Path.GetFileNameWithoutExtension(path);
			return dialog;
		}

		private static void AddFolders(FolderInfo parent, TreeNodeCollection nodes, List<clsFolderList> folders)
		{
			foreach (FolderInfo folder in parent.EnumerateFolders())
			{
				TreeNode node = nodes.Add(folder.DisplayName);
				node.Checked = true;
				folders.Add(new clsFolderList { TreeNode = node, folderInfo = folder });
				AddFolders(folder, node.Nodes, folders);
			}
		}
	}
}
