using System.Windows.Forms;
using Aspose.Email.Outlook.Pst;

namespace OSTtoNSFConverter
{
	/// <summary>
	/// One folder of the source store: its node in the folder tree (checked means export this
	/// folder) and the folder itself.
	/// </summary>
	public class clsFolderList
	{
		public TreeNode TreeNode { get; set; }
		public FolderInfo folderInfo { get; set; }
	}
}
