// Stand-in for AxInterop.DSOFramer.dll, the Windows Forms wrapper of the DSOFramer ActiveX
// document host (dsoframer.ocx), which can't be had here. AxFramerControl hosts the control by its
// CLSID and hands the three calls the document viewer makes on to the loaded control. ActiveX
// controls are hosted on Windows only. Elsewhere Mono's AxHost fails only when its window is made,
// inside the window procedure, where Mono answers the error by closing all the program's forms, so
// there creating the control throws at once instead.
using System;
using System.Reflection;
using System.Windows.Forms;

namespace AxDSOFramer
{
	public class AxFramerControl : AxHost
	{
		public AxFramerControl()
			: base("00460182-9e5e-11d5-b7c8-b8269041dd57")
		{
			if (Environment.OSVersion.Platform != PlatformID.Win32NT)
			{
				throw new NotSupportedException("ActiveX controls can only be hosted on Windows");
			}
		}

		public virtual void Open(object document)
		{
			CallOcx("Open", document);
		}

		public virtual void PrintOut(object promptUser, object printerName, object copies, object fromPage, object toPage, object outputFile)
		{
			CallOcx("PrintOut", promptUser, printerName, copies, fromPage, toPage, outputFile);
		}

		public virtual void Close()
		{
			CallOcx("Close");
		}

		void CallOcx(string method, params object[] args)
		{
			object ocx = GetOcx();
			if (ocx == null)
			{
				throw new InvalidActiveXStateException(method, ActiveXInvokeKind.MethodInvoke);
			}
			ocx.GetType().InvokeMember(method, BindingFlags.InvokeMethod, null, ocx, args);
		}
	}
}
