using System.Reflection;
using System.Windows.Forms;

namespace NETCommon.UI.Controls
{
	/// <summary>
	/// "About" page: product name, version and copyright of the running program.
	/// </summary>
	public class CommonAboutControl : UserControl
	{
		private Label lblProduct = new Label();
		private Label lblVersion = new Label();
		private Label lblCopyright = new Label();

		public CommonAboutControl()
		{
			int y = 8;
			foreach (Label l in new Label[] { lblProduct, lblVersion, lblCopyright })
			{
				l.AutoSize = true;
				l.Location = new System.Drawing.Point(8, y);
				y += 24;
				this.Controls.Add(l);
			}
		}

		public void Init(string productName)
		{
			Assembly a = Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly();
			lblProduct.Text = productName;
			lblProduct.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
			lblVersion.Text = "Version " + a.GetName().Version;
			object[] copyright = a.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
			lblCopyright.Text = copyright.Length > 0 ? ((AssemblyCopyrightAttribute)copyright[0]).Copyright : "";
		}
	}
}
