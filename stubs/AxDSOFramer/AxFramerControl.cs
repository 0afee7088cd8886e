// Stand-in for AxInterop.DSOFramer.dll, the Windows Forms wrapper of the DSOFramer ActiveX
// document host (dsoframer.ocx), which can't be had here. AxFramerControl hosts the control by its
// CLSID and hands the three calls the document viewer makes on to the loaded control. Mono has no
// ActiveX, so no control is ever loaded and every call fails with InvalidActiveXStateException.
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
