using System.IO;
using System.Windows.Forms;

namespace NETCommon
{
	public enum FileFolderBrowserExtensionType
	{
		File,
		Folder
	}

	/// <summary>
	/// Attached to a "Browse..." button beside a text box: the button opens a file dialog (with
	/// Filter) or a folder dialog, by Type, and the chosen path is written into the text box.
	/// </summary>
	public class FileFolderBrowserExtension : TextBoxButtonExtension
	{

		public string Filter { get; set; }
		public FileFolderBrowserExtensionType Type { get; set; }

		protected override void OnButtonClick()
		{
			using (CommonDialog dialog = CreateDialog())
			{
				if (dialog.ShowDialog(Button.FindForm()) != DialogResult.OK)
					return;
				OpenFileDialog file = dialog as OpenFileDialog;
				TextBox.Text = file != null ? file.FileName : ((FolderBrowserDialog)dialog).SelectedPath;
			}
		}

		/// <summary>
		/// The dialog for Type, starting at the path in TextBox.
		/// </summary>
		internal CommonDialog CreateDialog()
		{
			string path = TextBox.Text.Trim();
			if (Type == FileFolderBrowserExtensionType.Folder)
			{
				FolderBrowserDialog folder = new FolderBrowserDialog();
				folder.SelectedPath = path;
				return folder;
			}
			OpenFileDialog file = new OpenFileDialog();
			file.Filter = Filter ?? "";
			file.CheckFileExists = true;
			if (path.Length > 0)
			{
				file.FileName = Path.GetFileName(path);
				file.InitialDirectory = Path.GetDirectoryName(path);
			}
			return file;
		}
	}
}
