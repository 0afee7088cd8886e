using System.Windows.Forms;

namespace NETCommon.UI.Controls
{
	/// <summary>
	/// The tab control of the settings dialogs: tabs of fixed size.
	/// </summary>
	public class CustomTabControl : TabControl
	{
		public CustomTabControl()
		{
			this.SizeMode = TabSizeMode.Fixed;
		}
	}
}
