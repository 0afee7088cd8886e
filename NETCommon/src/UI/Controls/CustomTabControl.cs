using System.Windows.Forms;

namespace NETCommon.UI.Controls
{
	/// <summary>
	/// The tab control of the settings dialogs.
	/// </summary>
	public class CustomTabControl : TabControl
	{
	}
}
