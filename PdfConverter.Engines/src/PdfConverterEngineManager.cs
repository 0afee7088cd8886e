/*
 * Coordinates PDF conversion around a set of engines, format-to-engine associations, export
 * settings, popup confirmations, variables and per-run session data. ConvertToPdfSync picks the
 * engine from the source file's extension through FindAssoc, loads that association's stored
 * settings into it, starts the conversion and pumps messages until the engine's wait handle is
 * signalled, raising Started and Finished around the work. Engines forward their events through
 * EngineEventHandler to the manager's EngineEvent. PostProcessPdfNET then applies export settings,
 * solved metadata, optional PDF/A conversion and a demo stamp to the written PDF. WriteToXml and
 * ReadFromXml persist settings, associations and popups as one XML element.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Threading;
using ConfirmPopup;
using System.Drawing;

namespace PdfConverter.Engines
{
	public class PdfConverterEngineManager
	{
		/// <summary>
		/// The engine collection gets its back-reference before any engine can be added, since Add
		/// builds the event wiring from it.
		/// </summary>
		public PdfConverterEngineManager()
		{
			Engines = new PdfConverterEngineCollection();
			Engines.EngineManager = this;
			Associations = new PdfConverterEngineAssociationCollection(this);
			PdfExportSettings = new PdfExportSettings();
			PopupConfirmer = new Confirmer();
			Variables = new Dictionary<string, string>();
			VariableSolver = null;
			Session = new Dictionary<string, object>();
		}

		public PdfConverterEngineCollection Engines { get; private set; }

		public PdfConverterEngineAssociationCollection Associations { get; private set; }

		public PdfExportSettings PdfExportSettings { get; private set; }

		public Confirmer PopupConfirmer { get; private set; }

		public IDictionary<string, string> Variables { get; private set; }

		/// <summary>
		/// Cleared at the start of each top-level ConvertToPdfSync run, so nested conversions
		/// within the same run share its entries.
		/// </summary>
		public IDictionary<string, object> Session { get; private set; }


		[Obsolete("replace this if needed with Sync")]
		private EventWaitHandle ConvertToPdf(string sourceFilePath, string destinationFilePath, IPdfConverterEngine parentEngine)
		{
			// Loads the association's stored settings before converting. Example: "report.DOCX"
			// looks up "docx"; with no association or no registered engine this throws
			// InvalidOperationException naming ".docx".
			IPdfConverterEngine engine = FindAssoc(sourceFilePath, true);
			if (engine == null) throw new InvalidOperationException(string.Format("No engine was defined for the format: {0}", Path.GetExtension(sourceFilePath).ToLower()));
			return engine.Convert(sourceFilePath, destinationFilePath, parentEngine);
		}

		/// <summary>
		/// A null parentEngine marks a top-level run, which starts the popup confirmer and clears
		/// Session and stops the confirmer at the end; nested calls pass their parent and share
		/// both. Returns the engine used, whose ConversionErrors collect any problems; a format
		/// with no engine throws InvalidOperationException.
		/// </summary>
		public IPdfConverterEngine ConvertToPdfSync(string sourceFilePath, string destinationFilePath, IPdfConverterEngine parentEngine)
		{
			if (parentEngine == null)
			{
				PopupConfirmer.Start();
				Session.Clear();
			}
			// Started is raised before the lookup, so subscribers get Started and Finished even
			// when no engine is found.
			EngineEventHandler(this, new PdfConverterEventArgs(PdfConverterEventType.Started, sourceFilePath, destinationFilePath, null));
			try
			{
				IPdfConverterEngine engine = FindAssoc(sourceFilePath, true);
				EventWaitHandle done = ConvertToPdf(sourceFilePath, destinationFilePath, parentEngine);

				try
				{
					// Waits in 10 ms slices and calls NETCommon.UI.MQ.PeekMessage between them, so
					// the calling thread keeps serving its message queue while the engine works.
					while (!done.WaitOne(10, true))
					{
						NETCommon.UI.MQ.PeekMessage();
					}
					return engine;
				}
				catch (Exception ex)
				{
					// An exception during the wait is not rethrown; it is added to the engine as
					// an "Operation timeout" error and the engine is still returned.
					if (engine != null) engine.ConversionErrors.Add(new ConversionError("Operation timeout", ex));
					return engine;
				}
				finally
				{
					if (done != null)
					{
						done.Close();
					}
				}
			}
			finally
			{
				// Finished is raised in every case, including when the lookup or the conversion
				// throws.
				EngineEventHandler(this, new PdfConverterEventArgs(PdfConverterEventType.Finished, sourceFilePath, destinationFilePath, null));
				if (parentEngine == null)
				{
					PopupConfirmer.Stop();
				}
			}
		}

		public void ClearErrors()
		{
			// ConvertToPdfSync adds to these lists without emptying them, so this is how errors
			// from earlier runs are discarded.
			foreach (IPdfConverterEngine engine in Engines)
			{
				engine.ConversionErrors.Clear();
			}
		}

		public IPdfConverterEngine FindAssoc(string sourceFilePath, bool loadSettings)
		{
			// Example: "C:\docs\Report.PDF" gives ".PDF", trimmed of dots and lower-cased to
			// "pdf", matching the lower-cased Format of associations; a path with no extension
			// gives an empty key.
			string ext = Path.GetExtension(sourceFilePath).Trim(new char[] { '.' }).ToLower();
			PdfConverterEngineAssociation assoc = Associations.FindByName(ext);
			if (assoc == null) return null;
			IPdfConverterEngine engine = Engines.FindByName(assoc.Engine);

			if (engine != null)
			{
				// Only when loadSettings is set is the association's settings XML loaded into the
				// engine's Settings; a failure to load is ignored and the engine is still
				// returned. CanConvert passes false so a mere check leaves engine settings as they
				// are.
				if (loadSettings && !string.IsNullOrEmpty(assoc.EngineSettings))
				{
					try
					{
						engine.Settings.FromXml(assoc.EngineSettings);
					}
					catch { }
				}
				
			}

			return engine;
			
		}


		public bool CanConvert(string sourceFilePath)
		{
			// True when the extension has an association and its engine name is registered in
			// Engines.
			return FindAssoc(sourceFilePath, false) != null;
		}

		#region EngineEvent Handling

		public event EventHandler<PdfConverterEventArgs> EngineEvent;

		/// <summary>
		/// The handler is copied to a local before the null check so an unsubscribe between check
		/// and call cannot leave it null; subscriber exceptions are swallowed so they cannot
		/// interrupt a conversion.
		/// </summary>
		internal void EngineEventHandler(object sender, PdfConverterEventArgs e)
		{
			try
			{
				EventHandler<PdfConverterEventArgs> handler = EngineEvent;
				if (handler != null) handler(sender, e);
			}
			catch { }
		}

		#endregion


		#region xml

		public void WriteToXml(System.Xml.XmlWriter writer, bool writeElement)
		{
			// Sections go out as export settings, associations, popups; ReadFromXml finds each
			// child by element name, so reading does not depend on this order.
			if (writeElement) writer.WriteStartElement("PdfConverterEngineManager");

			PdfExportSettings.WriteToXml(writer, true);
			Associations.WriteToXml(writer, true);
			PopupConfirmer.WriteToXml(writer, true);

			if (writeElement) writer.WriteEndElement();
		}

		public void ReadFromXml(System.Xml.XmlElement el)
		{
			if (el["PdfExportSettings"] != null)
			{
				PdfExportSettings.ReadFromXml(el["PdfExportSettings"]);
			}

			// Associations are cleared even when their element is missing, so loading replaces the
			// list; export settings and popups keep their current values when their element is
			// absent.
			Associations.Clear();
			if (el["Associations"] != null)
			{
				Associations.ReadFromXml(el["Associations"]);
			}


			if (el["Popups"] != null)
			{
				PopupConfirmer.ReadFromXml(el["Popups"]);
			}
		}

		public void ToFile(string filePath)
		{
			System.Xml.XmlWriterSettings xmlWriterSettings = new System.Xml.XmlWriterSettings();
			xmlWriterSettings.CloseOutput = true;
			xmlWriterSettings.ConformanceLevel = System.Xml.ConformanceLevel.Document;
			xmlWriterSettings.Indent = true;
			// CloseOutput makes Close release the file as well as the writer.
			System.Xml.XmlWriter xmlWriter = System.Xml.XmlWriter.Create(filePath, xmlWriterSettings);
			WriteToXml(xmlWriter, true);
			xmlWriter.Flush();
			xmlWriter.Close();

		}

		/// <summary>
		/// An empty string changes nothing. With XmlResolver null, no external resources the
		/// document references are fetched. Any parse or read error is swallowed, leaving settings
		/// as they were or partly loaded.
		/// </summary>
		public void FromXml(string xml)
		{
			if (string.IsNullOrEmpty(xml)) return;
			try
			{
				System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
				xmlDocument.XmlResolver = null;
				xmlDocument.LoadXml(xml);
				ReadFromXml(xmlDocument.DocumentElement);
			}
			catch { }
		}

		public string ToXml(bool omitXmlDecl)
		{
			System.Xml.XmlWriterSettings xmlWriterSettings = new System.Xml.XmlWriterSettings();
			xmlWriterSettings.CloseOutput = true;
			xmlWriterSettings.ConformanceLevel = System.Xml.ConformanceLevel.Document;
			xmlWriterSettings.Indent = true;
			xmlWriterSettings.OmitXmlDeclaration = omitXmlDecl;
			StringBuilder strXml = new StringBuilder();
			// Writing into a StringBuilder makes the XML declaration, when not omitted, state
			// utf-16 encoding.
			System.Xml.XmlWriter xmlWriter = System.Xml.XmlWriter.Create(strXml, xmlWriterSettings);

			WriteToXml(xmlWriter, true);
			xmlWriter.Flush();
			xmlWriter.Close();
			return strXml.ToString();
		}

		/// <summary>
		/// Behaves like FromXml but reads from a file; a missing or unreadable file is ignored.
		/// </summary>
		public void FromFile(string filePath)
		{
			try
			{
				System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
				xmlDocument.XmlResolver = null;
				xmlDocument.Load(filePath);
				ReadFromXml(xmlDocument.DocumentElement);
			}
			catch
			{ }
		}
		#endregion

		/// <summary>
		/// Caches one CultureInfo per name in a static dictionary and sets it as both culture and
		/// UI culture of the calling thread only. An unknown culture name throws inside and is
		/// ignored, leaving the thread's culture unchanged.
		/// </summary>
		public static void ChangeCulture(string culture)
		{
			try
			{
				if (!cultures.ContainsKey(culture))
				{
					cultures.Add(culture, new System.Globalization.CultureInfo(culture));
				}
				System.Threading.Thread.CurrentThread.CurrentCulture = cultures[culture];
				System.Threading.Thread.CurrentThread.CurrentUICulture = cultures[culture];
			}
			catch { }
		}

		public static void AppendDebugLog(string message, Exception ex)
		{
		}

		/// <summary>
		/// PostProcessPdfNET uses this when the caller passes no solver of its own; it is null
		/// after construction, and then metadata text is left unsolved.
		/// </summary>
		public SolveVariablesDelegate VariableSolver
		{
			get => this.variableSolver;
			set => this.variableSolver = value;
		}

		private static Dictionary<string, System.Globalization.CultureInfo> cultures = new Dictionary<string, System.Globalization.CultureInfo>();

		/// <summary>
		/// Applies the stored export settings to a PdfNET export settings object, passing image2pdf
		/// through.
		/// </summary>
		internal void ConfigurePdfNET(PdfNET.PdfExportSettings pex, bool image2pdf)
		{
			PdfExportSettings.ConfigurePdfNET(pex, image2pdf);
		}

		internal static void Unlock()
		{
			// Calls UnlockService before Unlock; any failure from either is ignored.
			try
			{
				PdfNET.License.UnlockService();
				PdfNET.License.Unlock();
			}
			catch
			{ }
		}

		internal static void UnlockService()
		{
			try
			{
				PdfNET.License.UnlockService();
			}
			catch
			{ }
		}

		/// <summary>
		/// Returns true at once, leaving src untouched, when HasLicense reports the StampDemo
		/// feature; otherwise stamps src in place and returns false if stamping or the copy back
		/// fails.
		/// </summary>
		internal bool StampIfNeed(string src, bool pdfa)
		{
			if (PdfNET.PdfConverter.HasLicense(PdfNET.Features.StampDemo)) return true;
		
			SizeF size = SizeF.Empty;
			using (PdfNET.PdfDocument doc = PdfNET.PdfDocument.Open(src, true))
			{
				// The stamp is placed from page 1's size in millimetres, so later pages of another
				// size get the same position.
				size = doc.GetPageSizeMM(1, true);
				doc.Dispose();
			}

			PdfNET.TextOptions opt = new PdfNET.TextOptions("Arial", 32);
			// Example: an A4 page of 210 by 297 mm anchors the text at X 157.5, Y 222.75.
			opt.X = 3 * size.Width / 4;
			opt.Y = 3 * size.Height / 4;
			opt.Align = PdfNET.TextAlign.Center;
			opt.FillColor = System.Drawing.Color.Red;
			// A, B, C and D form a rotation matrix; 0.7853 radians is about 45 degrees, so the
			// text runs diagonally.
			opt.TM.A = (float)Math.Cos(0.7853);
			opt.TM.B = (float)Math.Sin(0.7853);
			opt.TM.C = 0 - (float)Math.Sin(0.7853);
			opt.TM.D = (float)Math.Cos(0.7853);

			string dst = NETCommon.Shell.FileName.GetTempFile("pdf");

			try
			{
				// The stamped result goes to a temporary file that is copied over src; the
				// temporary file is deleted whether or not this succeeds.
				PdfNET.PdfConverter.ApplyStampPDFAAware(src, dst, new string[] { "PdfNET DEMO - www.pdftools.at" }, new PdfNET.TextOptions[] { opt }, false, pdfa);
				File.Copy(dst, src, true);
				return true;
			}
			catch
			{
				return false;
			}
			finally
			{
				NETCommon.Shell.FileName.SafeDeleteFile(dst);
			}
			
		}

		/// <summary>
		/// Reworks the finished PDF at destinationFilePath in place by one of three paths: forced
		/// PDF/A conversion, a metadata-only update when the PDF/A setting is on, or re-saving with
		/// the export settings. Output goes to a temporary file that is copied over the destination
		/// only when modified is set, and that file is always deleted.
		/// </summary>
		internal void PostProcessPdfNET(string destinationFilePath, bool forcePdfaConversion, IPdfConverterEngine engine, params object[] additionalParameters)
		{
			string temp = NETCommon.Shell.FileName.GetTempFile("pdf");
			
			try
			{
				bool modified = false;

				bool pdfaOK = true;

				bool postPDFA = PdfExportSettings.PDFA && pdfaOK;

				if (PdfExportSettings.PDFA && !pdfaOK)
				{
					engine.ConversionErrors.Add(new ConversionWarning("The eDocPrintPro PDF/A add-on is not installed"));
				}

				if(forcePdfaConversion)
				{
					try
					{
						using (PdfNET.Pdfa.PdfAConverter pdfaConv = new PdfNET.Pdfa.PdfAConverter())
						{
							ConfigurePdfNET(pdfaConv.PdfExportSettings, false);
							// The first additional parameter serves as solver only when its
							// runtime type is exactly SolveVariablesDelegate, otherwise
							// VariableSolver if set; solver failures are ignored and the metadata
							// stays as configured. The other two paths choose the same way.
							if (additionalParameters != null && additionalParameters.Length > 0 && additionalParameters[0].GetType() == typeof(SolveVariablesDelegate))
							{
								try
								{
									SolveMetadata(pdfaConv.PdfExportSettings.Metadata, (SolveVariablesDelegate)additionalParameters[0]);
								}
								catch { }
							}
							else
							{
								if (VariableSolver != null)
								{
									try
									{
										SolveMetadata(pdfaConv.PdfExportSettings.Metadata, VariableSolver);
									}
									catch { }
								}
							}
							pdfaConv.Convert(destinationFilePath, temp);
							// When the result is not PDF/A, only messages that are neither
							// warnings nor corrected are joined one per line into a single error;
							// modified stays false, so the destination keeps the unconverted file.
							if (!PdfNETHelper.IsPdfA(pdfaConv))
							{
								string err = "";
								foreach (PdfNET.Pdfa.PdfAException pae in pdfaConv.Errors)
								{
									if (!pae.Warning && !pae.Corrected) err += pae.Message + "\r\n";
								}
								engine.ConversionErrors.Add(new ConversionError("PDF/A conversion failed\r\n" + err));
							}
							else modified = true;
						}
					}

					catch (Exception ex)
					{
						// PDF/A failures are recorded on the engine rather than thrown, so
						// post-processing ends normally.
						engine.ConversionErrors.Add(new ConversionError("PDF/A conversion failed", ex));
					}
				}

				else if (postPDFA)
				{
					try
					{
						
						// This path applies only metadata, through ApplyMetadataPDFAAware, into
						// its own temporary file that is stamped and copied straight to the
						// destination; modified stays false, so the shared temp file is not
						// copied.
						PdfNET.Metadata met = new PdfNET.Metadata();
						PdfExportSettings.ConfigurePdfNETMeta(met);

						if (additionalParameters != null && additionalParameters.Length > 0 && additionalParameters[0].GetType() == typeof(SolveVariablesDelegate))
						{
							try
							{
								SolveMetadata(met, (SolveVariablesDelegate)additionalParameters[0]);
							}
							catch { }
						}
						else
						{
							if (VariableSolver != null)
							{
								try
								{
									SolveMetadata(met, VariableSolver);
								}
								catch { }
							}
						}
						string metaTemp = NETCommon.Shell.FileName.GetTempFile("pdf");
						try
						{
							PdfNET.PdfConverter.ApplyMetadataPDFAAware(destinationFilePath, metaTemp, met);
							if (!StampIfNeed(metaTemp, true))
							{
								throw new Exception("Failed to write the destination file(1).");
							}
							if (!NETCommon.Shell.FileName.SafeCopyFile(metaTemp, destinationFilePath, true))
							{
								throw new Exception("Failed to write the destination file(2).");
							}
						}
						catch (Exception ex)
						{
							throw ex;
						}
						finally
						{
							NETCommon.Shell.FileName.SafeDeleteFile(metaTemp);
						}
					}
					catch (Exception ex)
					{
						// Any failure on this path, including a failed stamp or copy, surfaces as
						// PdfConverterEngineException.
						throw new PdfConverterEngineException("Failed to apply metadata", ex);
					}
				}
				else
				{
					try
					{
						using (PdfNET.PdfDocument doc = PdfNET.PdfDocument.Open(destinationFilePath, false))
						{
							// The document's export settings are configured and its metadata
							// solved before it is saved to temp, which is passed to StampIfNeeded
							// before the copy below.
							ConfigurePdfNET(doc.PdfExportSettings, false);
							if (additionalParameters != null && additionalParameters.Length > 0 && additionalParameters[0].GetType() == typeof(SolveVariablesDelegate))
							{
								try
								{
									SolveMetadata(doc.PdfExportSettings.Metadata, (SolveVariablesDelegate)additionalParameters[0]);
								}
								catch { }
							}
							else
							{
								if (VariableSolver != null)
								{
									try
									{
										SolveMetadata(doc.PdfExportSettings.Metadata, VariableSolver);
									}
									catch { }
								}
							}
							doc.Save(temp);
							modified = true;
						}

						if (modified)
						{
							PdfNET.PdfDocument.StampIfNeeded(temp, PdfNET.Features.StampDemo);
						}
					}
					catch (Exception ex)
					{
						throw new PdfConverterEngineException("Failed to apply metadata", ex);
					}
				}
				if (modified)
				{
					// The copy overwrites the destination; a failed copy throws, and the finally
					// block still deletes temp.
					if (!NETCommon.Shell.FileName.SafeCopyFile(temp, destinationFilePath, true))
					{
						throw new Exception("Failed to copy the result document to the destination location");
					}
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				NETCommon.Shell.FileName.SafeDeleteFile(temp);
			}
		}

		/// <summary>
		/// Passes Title, Subject, Author and Keywords in that order through the solver and stores
		/// each result; other metadata fields are untouched. A solver exception stops at the
		/// failing field, with earlier fields already replaced.
		/// </summary>
		internal void SolveMetadata(PdfNET.Metadata metadata, SolveVariablesDelegate solver)
		{
			metadata.Title = solver(metadata.Title);
			metadata.Subject = solver(metadata.Subject);
			metadata.Author = solver(metadata.Author);
			metadata.Keywords = solver(metadata.Keywords);
		}

		SolveVariablesDelegate variableSolver;
	}
}
