using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Xml;

namespace ConfirmPopup
{
	/// <summary>
	/// While started, looks twice a second for visible top-level windows whose caption is one of
	/// Popups and presses their default button. Windows is asked through user32; where there is
	/// none the watch finds nothing and stops asking.
	/// </summary>
	public class Confirmer
	{
		const uint WM_COMMAND = 0x0111, DM_GETDEFID = 0x0400;
		const int DC_HASDEFID = 0x534B, IDOK = 1;

		static bool noWindows;
		Timer timer;
		int scanning;

		public Confirmer()
		{
			Popups = new BindingList<Popup>();
		}

		public BindingList<Popup> Popups { get; private set; }

		public void Start()
		{
			lock (this)
			{
				if (timer == null) timer = new Timer(Scan, null, 0, 500);
			}
		}

		public void Stop()
		{
			lock (this)
			{
				if (timer != null) timer.Dispose();
				timer = null;
			}
		}

		void Scan(object state)
		{
			if (noWindows || Popups.Count == 0 || Interlocked.Exchange(ref scanning, 1) == 1) return;
			try
			{
				EnumWindows(delegate(IntPtr hwnd, IntPtr lParam)
				{
					if (IsWindowVisible(hwnd) && IsPopup(WindowText(hwnd))) Confirm(hwnd);
					return true;
				}, IntPtr.Zero);
			}
			catch (Exception ex)
			{
				// No user32 here (DllNotFoundException, EntryPointNotFoundException...): nothing
				// to watch.
				noWindows = ex is DllNotFoundException || ex is EntryPointNotFoundException;
			}
			finally
			{
				scanning = 0;
			}
		}

		bool IsPopup(string caption)
		{
			foreach (Popup popup in new System.Collections.Generic.List<Popup>(Popups))
			{
				if (popup.Matches(caption)) return true;
			}
			return false;
		}

		static string WindowText(IntPtr hwnd)
		{
			StringBuilder sb = new StringBuilder(512);
			GetWindowText(hwnd, sb, sb.Capacity);
			return sb.ToString();
		}

		/// <summary>
		/// Presses the dialog's default button, or OK when it names none.
		/// </summary>
		static void Confirm(IntPtr hwnd)
		{
			int def = SendMessage(hwnd, DM_GETDEFID, IntPtr.Zero, IntPtr.Zero).ToInt32();
			int id = (def >> 16) == DC_HASDEFID ? def & 0xFFFF : IDOK;
			PostMessage(hwnd, WM_COMMAND, new IntPtr(id), IntPtr.Zero);
		}

		#region xml

		public void WriteToXml(XmlWriter writer, bool writeElement)
		{
			if (writeElement) writer.WriteStartElement("Popups");
			foreach (Popup popup in Popups)
			{
				writer.WriteStartElement("Popup");
				writer.WriteElementString("Caption", popup.Caption ?? "");
				writer.WriteEndElement();
			}
			if (writeElement) writer.WriteEndElement();
		}

		public void ReadFromXml(XmlElement el)
		{
			Popups.Clear();
			foreach (XmlNode node in el.ChildNodes)
			{
				if (node.Name == "Popup" && node["Caption"] != null)
					Popups.Add(new Popup { Caption = node["Caption"].InnerText });
			}
		}

		#endregion

		delegate bool EnumWindowsProc(IntPtr hwnd, IntPtr lParam);

		[DllImport("user32.dll")]
		static extern bool EnumWindows(EnumWindowsProc callback, IntPtr lParam);

		[DllImport("user32.dll")]
		static extern bool IsWindowVisible(IntPtr hwnd);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		static extern int GetWindowText(IntPtr hwnd, StringBuilder text, int maxCount);

		[DllImport("user32.dll")]
		static extern IntPtr SendMessage(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		static extern bool PostMessage(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam);
	}
}
