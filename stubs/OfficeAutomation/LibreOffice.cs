// Part of the stand-in for the OLE automation servers of MS Office and Internet Explorer (see
// Applications.cs): the one place where a document becomes a PDF, by LibreOffice headless
// (`soffice --headless --convert-to pdf`). Each process keeps its own LibreOffice profile in a
// temporary folder, removed when the process (or application domain) ends, so conversions of several processes don't meet
// in one running office; within the process they run one at a time.
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace OfficeAutomation
{
	static class LibreOffice
	{
		const int TimeoutMs = 120000;

		static readonly string profile = CreateProfileFolder();

		static string CreateProfileFolder()
		{
			string folder = Path.Combine(Path.GetTempPath(), "soffice-profile-" + Guid.NewGuid().ToString("N"));
			EventHandler remove = delegate
			{
				try { Directory.Delete(folder, true); } catch { }
			};
			AppDomain.CurrentDomain.ProcessExit += remove;
			AppDomain.CurrentDomain.DomainUnload += remove;
			return folder;
		}

		/// <summary>importFilter names the LibreOffice import filter to use, or null to let LibreOffice
		/// choose by the file's content.</summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public static void ConvertToPdf(string source, string destination, string importFilter)
		{
			string work = Path.Combine(Path.GetTempPath(), "soffice-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(work);
			try
			{
				ProcessStartInfo psi = new ProcessStartInfo("soffice", string.Format(
					"--headless --norestore \"-env:UserInstallation={0}\" {1}--convert-to pdf --outdir \"{2}\" \"{3}\"",
					new Uri(profile).AbsoluteUri,
					importFilter == null ? "" : "\"--infilter=" + importFilter + "\" ", work, source));
				psi.UseShellExecute = false;
				psi.RedirectStandardOutput = true;
				psi.RedirectStandardError = true;
				string output;
				using (Process p = Process.Start(psi))
				{
					// Both streams are drained, so a chatty LibreOffice can't block on a full pipe.
					Task<string> stdout = p.StandardOutput.ReadToEndAsync();
					Task<string> stderr = p.StandardError.ReadToEndAsync();
					if (!p.WaitForExit(TimeoutMs))
					{
						p.Kill();
						throw new COMException("LibreOffice did not finish converting " + source);
					}
					output = stdout.Result + stderr.Result;
				}
				string pdf = Path.Combine(work, Path.GetFileNameWithoutExtension(source) + ".pdf");
				if (!File.Exists(pdf))
				{
					throw new COMException("LibreOffice could not convert " + source + ": " + output.Trim());
				}
				File.Copy(pdf, destination, true);
			}
			finally
			{
				try { Directory.Delete(work, true); } catch { }
			}
		}
	}
}
