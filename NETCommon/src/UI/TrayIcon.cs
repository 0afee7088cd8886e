using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace NETCommon.UI
{
	/// <summary>
	/// Notification-area icon of a main window: its menu starts with "Show", which brings the window
	/// back, as does a double click on the icon; callers append their own items.
	/// </summary>
	public class TrayIcon : Component
	{
		private NotifyIcon nif = new NotifyIcon();
		private ContextMenuStrip menu = new ContextMenuStrip();

		public TrayIcon()
		{
			ToolStripMenuItem show = new ToolStripMenuItem("Show");
			show.Font = new Font(show.Font, FontStyle.Bold);
			show.Click += delegate { ShowForm(); };
			menu.Items.Add(show);
			nif.ContextMenuStrip = menu;
			nif.DoubleClick += delegate { ShowForm(); };
		}

		public Form Form { get; set; }

		public NotifyIcon Nif
		{
			get { return nif; }
		}

		public ContextMenuStrip ContextMenuStrip
		{
			get { return menu; }
		}

		public Icon Icon
		{
			get { return nif.Icon; }
			set
			{
				nif.Icon = value;
				nif.Visible = value != null;
			}
		}

		/// <summary>
		/// The tooltip of the icon (the notification area takes at most 63 characters).
		/// </summary>
		public string Text
		{
			get { return nif.Text; }
			set { nif.Text = value != null && value.Length > 63 ? value.Substring(0, 63) : value; }
		}

		private void ShowForm()
		{
			if (Form == null)
				return;
			Form.Show();
			if (Form.WindowState == FormWindowState.Minimized)
				Form.WindowState = FormWindowState.Normal;
			Form.Activate();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				nif.Dispose();
				menu.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
