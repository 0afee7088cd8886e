using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using NETCommon.Shell;

namespace OCR.Engines.Belnolio
{
	/// <summary>
	/// Runs the Belnolio command-line OCR program (ocr.exe) on one file: the settings give the
	/// program, its arguments and how long it may run.
	/// </summary>
	[OCREngineAttribute("Belnolio", "Belnolio command-line OCR")]
	public class BelnolioEngine : IOCREngine
	{
		private readonly BelnolioSettings settings = new BelnolioSettings();
		private readonly BelnolioCaps caps = new BelnolioCaps();
		private bool initialized;

		/// <summary>
		/// Hides the PDF part of the settings dialog in every instance.
		/// </summary>
		public static bool HidePdfSettings
		{
			get { return BelnolioSettings.HidePdfSettings; }
			set { BelnolioSettings.HidePdfSettings = value; }
		}

		/// <summary>
		/// OcrPath when set; otherwise ocr.exe where the system finds programs (Windows registers
		/// it under App Paths, here the search path). "" when there is none.
		/// </summary>
		private string Program
		{
			get
			{
				if (!string.IsNullOrEmpty(settings.OcrPath))
					return File.Exists(settings.OcrPath) ? settings.OcrPath : "";
				foreach (string dir in (Environment.GetEnvironmentVariable("PATH") ?? "").Split(Path.PathSeparator))
				{
					string file = Path.Combine(dir, "ocr.exe");
					if (dir != "" && File.Exists(file))
						return file;
				}
				return "";
			}
		}

		public void Init()
		{
			if (!IsAvailable)
				throw new OCREngineException(OCREngineError.InitFailed, new FileNotFoundException("The OCR program was not found (OcrPath, or ocr.exe on the search path)."));
			initialized = true;
		}

		public void Term()
		{
			initialized = false;
		}

		/// <summary>
		/// The output format follows dstFilePath's extension (PDF, RTF or TXT).
		/// </summary>
		public void Recognize(string srcFilePath, string dstFilePath)
		{
			OnOCREngineEvent(new OCREngineEventArgs(OCREngineEventType.BeginRecognition, srcFilePath, dstFilePath, -1, -1, -1));
			try
			{
				if (!initialized)
					throw new OCREngineException(OCREngineError.NotInitialized);
				if (!File.Exists(srcFilePath))
					throw new FileNotFoundException("", srcFilePath);
				if (!caps.IsInputFormatSupported(srcFilePath))
					throw new ArgumentOutOfRangeException("srcFilePath");
				if (!caps.IsOutputFormatSupported(dstFilePath))
					throw new ArgumentOutOfRangeException("dstFilePath");
				Run(srcFilePath, dstFilePath);
			}
			catch (OCREngineException)
			{
				throw;
			}
			catch (Exception err)
			{
				throw new OCREngineException(OCREngineError.RecogFailed, err);
			}
			finally
			{
				OnOCREngineEvent(new OCREngineEventArgs(OCREngineEventType.EndRecognition, srcFilePath, dstFilePath, -1, -1, -1));
			}
		}

		/// <summary>
		/// Runs the program and waits for it at most Timeout minutes; the output must exist and
		/// not be empty afterwards.
		/// </summary>
		private void Run(string srcFilePath, string dstFilePath)
		{
			File.Delete(dstFilePath);
			ProcessStartInfo psi = new ProcessStartInfo(Program, settings.FormatCommandLine(srcFilePath, dstFilePath));
			psi.UseShellExecute = false;
			psi.CreateNoWindow = true;
			psi.RedirectStandardOutput = true;
			psi.RedirectStandardError = true;
			using (Process p = System.Diagnostics.Process.Start(psi))
			{
				Task<string> output = p.StandardOutput.ReadToEndAsync();
				Task<string> errors = p.StandardError.ReadToEndAsync();
				if (!p.WaitForExit(settings.Timeout * 60000))
				{
					try
					{
						p.Kill();
					}
					catch
					{
					}
					throw new OCREngineException(OCREngineError.Timeout);
				}
				if (p.ExitCode != 0 || !File.Exists(dstFilePath) || new FileInfo(dstFilePath).Length == 0)
					throw new Exception(string.Format("The OCR program failed (exit code {0}): {1}{2}",
						p.ExitCode, errors.Result, output.Result).Trim());
			}
		}

		public string RecognizeToText(string srcFilePath)
		{
			string tmp = FileName.GetTempFile("txt");
			try
			{
				Recognize(srcFilePath, tmp);
				return File.ReadAllText(tmp);
			}
			finally
			{
				FileName.SafeDeleteFile(tmp);
			}
		}

		public event EventHandler<OCREngineEventArgs> OCREngineEvent;

		/// <summary>
		/// A failing handler never stops the recognition.
		/// </summary>
		protected virtual void OnOCREngineEvent(OCREngineEventArgs e)
		{
			EventHandler<OCREngineEventArgs> eh = OCREngineEvent;
			if (eh != null)
			{
				try
				{
					eh(this, e);
				}
				catch
				{
				}
			}
		}

		public IOCREngineCaps Caps
		{
			get { return caps; }
		}

		public bool IsAvailable
		{
			get { return Program != ""; }
		}

		public bool IsInitialized
		{
			get { return initialized; }
		}

		public IOCREngineSettings Settings
		{
			get { return settings; }
		}

		/// <summary>
		/// The program counts no pages (Caps.CanReportAvailablePages is false).
		/// </summary>
		public int GetAvailablePages()
		{
			return 0;
		}

		public void Dispose()
		{
			Term();
		}
	}
}
