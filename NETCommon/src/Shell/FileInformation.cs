using System.Drawing;

namespace NETCommon.Shell
{
	/// <summary>
	/// Icon and type name of a file type, given by its extension (".doc"). No shell file-type
	/// database is read here: every type shows the same plain document icon and is named after its
	/// extension ("DOC File").
	/// </summary>
	public class FileInformation
	{
		private static Icon placeholder;

		public FileInformation(string extension)
		{
			string ext = (extension ?? "").TrimStart('.').ToUpperInvariant();
			FileTypeName = ext.Length > 0 ? ext + " File" : "File";
			LargeIcon = Placeholder;
		}

		public Icon LargeIcon { get; private set; }

		public string FileTypeName { get; private set; }

		private static Icon Placeholder
		{
			get
			{
				if (placeholder == null)
					placeholder = new Icon(SystemIcons.WinLogo, 32, 32);
				return placeholder;
			}
		}
	}
}
