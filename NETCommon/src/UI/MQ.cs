using System.Windows.Forms;

namespace NETCommon.UI
{
	/// <summary>
	/// Message queue helper for long waits.
	/// </summary>
	public static class MQ
	{
		/// <summary>
		/// Handles the window messages pending on the calling thread once, if that thread runs
		/// windows; on any other thread (a worker, the service without a display) it does nothing.
		/// </summary>
		public static void PeekMessage()
		{
			try
			{
				FormCollection forms = Application.OpenForms;
				for (int i = forms.Count - 1; i >= 0; i--)
				{
					Form f = forms[i];
					if (f.IsHandleCreated && !f.InvokeRequired)
					{
						Application.DoEvents();
						return;
					}
				}
			}
			catch (System.ArgumentOutOfRangeException)
			{
				// A form closed on another thread while the list was read: nothing to pump here.
			}
		}
	}
}
