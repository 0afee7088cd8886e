/*
 * Wraps a COM OCR engine behind IOCREngine2. Init creates an FREngine8Loader, retrying on failure;
 * Recognize and Recognize2 run preprocessing, per-page analysis, recognition and export through
 * that loader; Term or Dispose releases it. Each call builds fresh COM parameter objects from the
 * shared FRSettings instance and releases the COM objects it creates before returning. Multi-page
 * TIFF to PDF jobs can instead be split into single pages, recognized one by one and merged, with
 * the GlobalProperties flag FRESinglePage telling the inner recognition to leave the AppDomain
 * hook to the merged file. Temp folders that cannot be deleted are kept and retried when the
 * engine is terminated or disposed.
 */
using System;
using System.Collections.Generic;
using NETCommon.Shell;
using NETCommon;
using System.IO;

namespace OCR.Engines.FR
{
	[OCREngineAttribute("FREngine", "Abbyy Fine Reader 8 Engine")]
	public class FRE : IOCREngine2
	{
		#region 静态变量。

		private static bool dontCheckFeatures = false;
		private static bool dontCheckAvailablePages = false;

		/// <summary>
		/// Kept in AppDomain data rather than a static field, so every FRE instance and the FRECaps
		/// static constructor in the domain see one value; an unset slot makes the bool cast throw,
		/// which reads as false.
		/// </summary>
		public static bool DoNotCheckEngineFeatures
		{
			get
			{
				try
				{
					return (bool)AppDomain.CurrentDomain.GetData("FREngine8DontCheckEngineFeatures");
				}
				catch
				{
					return false;
				}
			}

			set
			{
				try
				{
					AppDomain.CurrentDomain.SetData("FREngine8DontCheckEngineFeatures", value);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Stored the same way as DoNotCheckEngineFeatures under its own AppDomain key; unset or
		/// non-bool data reads as false, and a failing SetData is ignored.
		/// </summary>
		public static bool DoNotCheckAvailablePages
		{
			get
			{
				try
				{
					return (bool)AppDomain.CurrentDomain.GetData("FREngine8DontCheckAvailablePages");
				}
				catch
				{
					return false;
				}
			}

			set
			{
				try
				{
					AppDomain.CurrentDomain.SetData("FREngine8DontCheckAvailablePages", value);
				}
				catch
				{
				}
			}
		}

		private static bool hideXmlSettings = false;
		public static bool HideXmlSettings
		{
			get
			{
				return hideXmlSettings;
			}
			set
			{
				hideXmlSettings = value;
			}
		}
		#endregion

		#region 实例变量。

		/// <summary>
		/// Format lists used to validate source and destination extensions; creating it here
		/// triggers the FRECaps static license probe the first time an FRE is built.
		/// </summary>
		private FRECaps caps;
		/// <summary>
		/// Returned as-is by Settings; COM parameter objects are built from it at call time, so
		/// edits made between calls take effect on the next recognition.
		/// </summary>
		private FRSettings settings = new FRSettings();
		/// <summary>
		/// Null means not initialized: IsInitialized tests it, and InternalInit's failure paths and
		/// Term reset it.
		/// </summary>
		private FREngine8Loader loader;
		/// <summary>
		/// Temp folders whose deletion failed; ClearGlobalTempFolders retries them on Term and
		/// Dispose and drops only those that are gone.
		/// </summary>
		private List<string> globalTempFolders = new List<string>();

		#endregion

		#region 构造函数。

		public FRE()
		{
			caps = new FRECaps();
		}

		#endregion

		#region 私有方法。

		/// <summary>
		/// Every call in this class passes final as false, so each release drops one reference;
		/// errors are swallowed so cleanup inside finally blocks keeps going.
		/// </summary>
		private void ReleaseCom(object o, bool final)
		{
			try
			{
				if (final)
				{
					System.Runtime.InteropServices.
						Marshal.FinalReleaseComObject(o);
				}
				else
				{
					System.Runtime.InteropServices.
						Marshal.ReleaseComObject(o);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Two passes: first try to empty and delete every folder, then walk backwards so RemoveAt
		/// does not shift unvisited entries, keeping folders that still exist for a later attempt.
		/// </summary>
		private void ClearGlobalTempFolders()
		{
			foreach (string f in globalTempFolders)
			{
				ClearFolder(f, true);
			}

			for (int i = globalTempFolders.Count - 1; i >= 0; i--)
			{
				try
				{
					if (!Directory.Exists(globalTempFolders[i]))
					{
						globalTempFolders.RemoveAt(i);
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Deletes only top-level files, ignoring each failure; Directory.Delete is non-recursive,
		/// so the folder stays if any file or subfolder remains, and that failure is silent too.
		/// </summary>
		private void ClearFolder(string folder, bool deleteFolder)
		{
			foreach (string f in Directory.GetFiles(folder))
			{
				try
				{
					File.Delete(f);
				}
				catch
				{
				}
			}

			if (deleteFolder)
			{
				try
				{
					Directory.Delete(folder);
				}
				catch
				{
				}
			}
		}

		#region 准备参数。

		/// <summary>
		/// The caller owns the returned COM object and must release it, as PrepareImage does;
		/// preview creation is always off whatever the settings say.
		/// </summary>
		private FREngine.PrepareImageMode CreatePrepareImageMode()
		{
			FREngine.PrepareImageMode mode =
				loader.Engine.CreatePrepareImageMode();

			mode.CorrectSkew = settings.ImageProcessing.CorrectSkew;
			mode.DiscardColorImage = settings.ImageProcessing.DiscardColorImage;
			mode.InvertImage = settings.ImageProcessing.Invert;
			mode.MirrorImage = settings.ImageProcessing.Mirror;
			mode.RemoveGarbage = settings.ImageProcessing.RemoveGarbage;
			mode.CreatePreview = false;
			return mode;
		}

		/// <summary>
		/// Settings are copied field by field into the four sub-objects of one new
		/// PageProcessingParams; integer settings are cast straight to engine enums, so their
		/// values must match the engine's numbering.
		/// </summary>
		private FREngine.PageProcessingParams CreatePageProcessingParams()
		{
			FREngine.PageProcessingParams p =
				loader.Engine.CreatePageProcessingParams();

			FREngine.PageAnalysisParams pageAnalysis =
				p.PageAnalysisParams;
			pageAnalysis.DetectInvertedImage =
				settings.PageAnalysis.DetectInvertedImages;
			pageAnalysis.DetectOrientation =
				settings.PageAnalysis.DetectOrientation;
			pageAnalysis.DetectPictures =
				settings.PageAnalysis.DetectPictures;
			pageAnalysis.DetectTables =
				settings.PageAnalysis.DetectTables;
			pageAnalysis.RemoveTexture =
				settings.PageAnalysis.RemoveTexture;
			pageAnalysis.SingleColumnMode =
				settings.PageAnalysis.SingleColumnMode;

			FREngine.TableAnalysisParams tableAnalysis =
				p.TableAnalysisParams;
			tableAnalysis.DetectCellsOrientation =
				settings.TableAnalysis.DetectCellsOrientation;
			tableAnalysis.RectangularTables =
				settings.TableAnalysis.RectangularTables;
			tableAnalysis.SingleLinePerCell =
				settings.TableAnalysis.SingleLinePerCell;
			tableAnalysis.SplitOnlyBySeparators =
				settings.TableAnalysis.SplitOnlyBySeparators;

			FREngine.PageSynthesisParams pageSynthesis =
				p.PageSynthesisParams;
			pageSynthesis.CorrectDynamicRange =
				settings.PageSynthesis.CorrectDynamicRange;
			pageSynthesis.DetectBackgroundColor =
				settings.PageSynthesis.DetectBackColor;
			pageSynthesis.DetectBold =
				settings.PageSynthesis.DetectBold;
			pageSynthesis.DetectDropCaps =
				settings.PageSynthesis.DetectDropCaps;
			pageSynthesis.DetectFontSize =
				settings.PageSynthesis.DetectFontSize;
			pageSynthesis.DetectItalic =
				settings.PageSynthesis.DetectItalic;
			pageSynthesis.DetectSerifs =
				settings.PageSynthesis.DetectSerifs;
			pageSynthesis.DetectSmallCaps =
				settings.PageSynthesis.DetectSmallCaps;
			pageSynthesis.DetectSubscriptsSuperscripts =
				settings.PageSynthesis.DetectSubSuperScripts;
			pageSynthesis.DetectTextColor =
				settings.PageSynthesis.DetectTextColor;
			pageSynthesis.DetectUnderlineStrikeout =
				settings.PageSynthesis.DetectUnderlineStrikeout;
			pageSynthesis.KeepBullets =
				settings.PageSynthesis.KeepBullets;
			pageSynthesis.TextExtractionMode =
				(FREngine.TextExtractionModeEnum)settings.PageSynthesis.PdfTextExtr;

			FREngine.RecognizerParams recognizer =
				p.RecognizerParams;
			recognizer.BalancedMode =
				settings.Recognizer.BalancedMode;
			recognizer.FastMode =
				settings.Recognizer.FastMode;
			recognizer.OneLinePerBlock =
				settings.Recognizer.OneLinePerBlock;
			recognizer.OneWordPerLine =
				settings.Recognizer.OneWordPerLine;
			recognizer.ProhibitHyphenation =
				settings.Recognizer.ProhibitHypenation;
			recognizer.ProhibitInterblockHyphenation =
				settings.Recognizer.ProhibitInterblockHypenation;
			recognizer.ProhibitItalic =
				settings.Recognizer.ProhibitItalic;
			recognizer.ProhibitSubscript =
				settings.Recognizer.ProhibitSubscript;
			recognizer.ProhibitSuperscript =
				settings.Recognizer.ProhibitSuperscript;
			recognizer.TextType =
				(FREngine.TextTypeEnum)settings.Recognizer.TextType;

			// A language name the recognizer rejects is ignored, leaving its current language in
			// place.
			try
			{
				recognizer.SetPredefinedTextLanguage(settings.Recognizer.RecognitionLanguage);
			}
			catch
			{
			}

			return p;
		}

		/// <summary>
		/// Turns the source into per-page image files inside a new random folder under the system
		/// temp path; docInfo is handed to the engine by ref, and InternalRecognize releases
		/// whatever it holds afterwards.
		/// </summary>
		private string[] PrepareImage(string srcFilePath, ref FREngine.documentInfo docInfo, out string tempPath)
		{
			// tempPath is assigned before any engine call so the caller can clean it up even when
			// preprocessing throws.
			tempPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(tempPath);
			FREngine.PrepareImageMode mode = null;

			try
			{
				// 创建图象预处理参数。
				mode = CreatePrepareImageMode();

				// 预处理图象。
				FREngine.StringsCollection pagePaths = null;
				try
				{
					pagePaths = loader.Engine.PrepareImage(
						srcFilePath, tempPath, mode, -1,
						null, ref docInfo);
					// Page paths are copied into a managed array so the COM collection can be
					// released in the finally below before the caller uses them.
					List<string> list = new List<string>();
					for (int i = 0; i < pagePaths.Count; i++)
					{
						list.Add(pagePaths.Item(i));
					}
					return list.ToArray();
				}
				catch (Exception err)
				{
					throw err;
				}
				finally
				{
					if (pagePaths != null)
						ReleaseCom(pagePaths, false);
				}
			}
			finally
			{
				// 释放 COM 对象。
				if (mode != null)
					ReleaseCom(mode, false);
			}
		}

		#endregion

		#region 导出参数。

		/// <summary>
		/// Maps the PDFExport settings one to one; enum settings are cast directly, so their
		/// integer values must match the engine enums.
		/// </summary>
		private FREngine.PDFExportParams CreatePDFExportParams()
		{
			FREngine.PDFExportParams p = loader.Engine.CreatePDFExportParams();
			p.EmbedFonts = settings.PDFExport.EmbedFonts;
			p.Quality = settings.PDFExport.JpegQuality;
			p.KeepTextAndBackgroundColor = settings.PDFExport.KeepTextAndBackgroundColor;
			p.ExportMode = (FREngine.PDFExportModeEnum)settings.PDFExport.PdfExportMode;
			p.PictureFormat = (FREngine.ExportPictureFormatEnum)settings.PDFExport.PdfPictureFormat;
			p.PictureResolution = settings.PDFExport.PdfPictureResolution;
			p.ReplaceUncertainWordsWithImage = settings.PDFExport.ReplaceUncertainWordsWithImages;
			p.WriteLinks = settings.PDFExport.WriteLinks;

			return p;
		}

		/// <summary>
		/// Both the plain and ASCII character-attribute flags come from the single
		/// WriteCharAttributes setting.
		/// </summary>
		private FREngine.XMLExportParams CreateXmlExportParams()
		{
			FREngine.XMLExportParams p = loader.Engine.CreateXMLExportParams();
			p.WriteCharAttributes = settings.XMLExport.WriteCharAttributes;
			p.WriteAsciiCharAttributes = settings.XMLExport.WriteCharAttributes;
			p.WriteExtendedCharAttributes = settings.XMLExport.WriteEnhancedCharAttributes;
			p.WriteNondeskewedCoordinates = settings.XMLExport.WriteOriginalCoordinates;
			p.WriteCharFormatting = settings.XMLExport.WriteCharFormats;

			return p;
		}

		/// <summary>
		/// Uses the same PDFExport settings as CreatePDFExportParams except font embedding, color
		/// keeping and uncertain-word images, which are not set here.
		/// </summary>
		private FREngine.PDFAExportParams CreatePDFAExportParams()
		{
			FREngine.PDFAExportParams p = loader.Engine.CreatePDFAExportParams();
			p.Quality = settings.PDFExport.JpegQuality;
			p.ExportMode = (FREngine.PDFExportModeEnum)settings.PDFExport.PdfExportMode;
			p.PictureFormat = (FREngine.ExportPictureFormatEnum)settings.PDFExport.PdfPictureFormat;
			p.PictureResolution = settings.PDFExport.PdfPictureResolution;
			p.WriteLinks = settings.PDFExport.WriteLinks;

			return p;
		}

		#endregion

		#region 校验。

		/// <summary>
		/// Recognition is allowed only when AppDomain slot "FREngine" holds the managed id of the
		/// calling thread; a missing slot converts to 0, which matches no thread, and unconvertible
		/// data falls into the catch, both giving false.
		/// </summary>
		private bool Validate()
		{
			try
			{
				return Convert.ToInt32(AppDomain.CurrentDomain.GetData("FREngine")) == System.Threading.Thread.CurrentThread.ManagedThreadId;
			}
			catch
			{
				return false;
			}
		}

		#endregion

		#region 初始化。

		/// <summary>
		/// Returns the error instead of throwing so Init can retry; an existing loader counts as
		/// success, and a failure disposes and nulls the loader so IsInitialized stays false.
		/// Non-engine exceptions are wrapped as InitFailed.
		/// </summary>
		private Exception InternalInit()
		{
			try
			{
				if (loader != null)
					return null;
				loader = new FREngine8Loader();
				if (loader.Engine == null)
				{
					// Thrown so that the catch below disposes and clears the loader.
					throw new OCREngineException(OCREngineError.InitFailed);
				}
				return null;
			}
			catch (OCREngineException err)
			{
				if (loader != null)
				{
					try
					{
						loader.Dispose();
					}
					catch
					{
					}
					loader = null;
				}
				return err;
			}
			catch (Exception err)
			{
				if (loader != null)
				{
					try
					{
						loader.Dispose();
					}
					catch
					{
					}
					loader = null;
				}
				return new OCREngineException(OCREngineError.InitFailed, err);
			}
		}

		#endregion
		
		#endregion

		#region IOCREngine 公共成员。

		#region 方法。

		#region 初始化、终止。

		/// <summary>
		/// Makes MaxRetries + 1 attempts with a 2-second sleep after each failure and throws the
		/// last error. Example: MaxRetries 2 gives three attempts; if all fail, three sleeps (6 s)
		/// pass before the throw.
		/// </summary>
		public void Init()
		{
			Exception err = null;
			int totalRetries = settings.MaxRetries + 1;
			while (totalRetries > 0)
			{
				err = InternalInit();
				if (err != null)
				{
					totalRetries--;
					try
					{
						System.Threading.Thread.Sleep(2000);
					}
					catch
					{
					}
				}
				else
				{
					break;
				}
			}

			if (err != null)
				throw err;
		}

		/// <summary>
		/// The finally nulls the loader and retries leftover temp folders even when Dispose throws,
		/// so a failed Term still leaves the engine uninitialized.
		/// </summary>
		public void Term()
		{
			try
			{
				if (loader != null)
					loader.Dispose();
			}
			catch (Exception err)
			{
				throw new OCREngineException(OCREngineError.TermFailed, err);
			}
			finally
			{
				loader = null;
				ClearGlobalTempFolders();
			}
		}

		#endregion

		/// <summary>
		/// Goes straight to the engine's one-call recognition into PDF with null parameter
		/// arguments, skipping validation, settings and events; any failure, including an
		/// uninitialized loader, surfaces as RecogFailed.
		/// </summary>
		public void Recognize1(string srcFilePath, string dstFilePath)
		{
			try
			{
				loader.Engine.RecognizeImageFile(
					srcFilePath, null, FREngine.FileExportFormatEnum.FEF_PDF,
					null, null, dstFilePath);
			}
			catch (Exception err)
			{
				throw new OCREngineException(OCREngineError.RecogFailed, err);
			}
		}

		/// <summary>
		/// If AppDomain data "Engine_FREngine" holds an object, its non-public instance method
		/// InternalBeforeEnd is called with this engine and the exported temp file path before that
		/// file is copied to its destination. Exceptions from the call, which reflection wraps in
		/// TargetInvocationException, propagate.
		/// </summary>
		private void InternalBeforeEnd(string tmpDst)
		{
			object hook = AppDomain.CurrentDomain.GetData("Engine_FREngine");
			if (hook != null)
			{
				try
				{
					hook.GetType().InvokeMember("InternalBeforeEnd",
						System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.Instance, null, hook, new object[] { this, tmpDst });
				}
				catch (Exception err)
				{
					throw err;
				}
			}
		}

		/// <summary>
		/// Validates, preprocesses into page images, opens and recognizes each page, exports the
		/// main file through a temp file, then writes any additional formats. Raises
		/// BeginRecognition, BeginPreprocessing, PageBeginRecognition per page and BeginExport in
		/// that order, and EndRecognition last even on failure.
		/// </summary>
		private void InternalRecognize(
			string srcFilePath, string dstFilePath, string[] additionalExportFormats)
		{
			OnOCREngineEvent(new OCREngineEventArgs(
				OCREngineEventType.BeginRecognition, srcFilePath, dstFilePath, -1, -1, -1));

			try
			{
				#region 参数验证。

				if (!IsInitialized)
					throw new OCREngineException(OCREngineError.NotInitialized);
				if (!Validate())
					throw new OCREngineException(OCREngineError.NotInitialized);

				if (srcFilePath == null || srcFilePath == string.Empty)
					throw new ArgumentNullException("srcFilePath");
				if (!System.IO.File.Exists(srcFilePath))
					throw new FileNotFoundException("", srcFilePath);
				// The extension must be one of caps' input formats, compared case-insensitively;
				// PDF qualifies only when the license probe allowed it.
				if (!caps.IsInputFormatSupported(srcFilePath))
					throw new ArgumentOutOfRangeException("srcFilePath");

				if (dstFilePath == null || dstFilePath == string.Empty)
					throw new ArgumentNullException("dstFilePath");
				if (!caps.IsOutputFormatSupported(dstFilePath))
					throw new ArgumentOutOfRangeException("dstFilePath");

				#endregion

				// 创建临时文件夹。
				string tmpFolder = null;
				
				try
				{
					OnOCREngineEvent(new OCREngineEventArgs(
						OCREngineEventType.BeginPreprocessing, srcFilePath, dstFilePath, -1, -1, -1));

					#region 预处理。

					FREngine.documentInfo docInfo = null;

					// 预处理。
					string[] files = PrepareImage(
						srcFilePath, ref docInfo, out tmpFolder);

					#endregion

					#region 识别。

					if (files == null || files.Length == 0)
						throw new OCREngineException(OCREngineError.RecogFailed);

					#region 对象申明。

					FREngine.LayoutsCollection layouts =
						loader.Engine.CreateLayoutsCollection();
					FREngine.ImageDocumentsCollection imageDocuments =
						loader.Engine.CreateImageDocumentsCollection();
					// Released in the inner finally together with docInfo and exportParams,
					// whether recognition succeeds or not.
					FREngine.PageProcessingParams pageProcessingParams = CreatePageProcessingParams();
					object exportParams = null;
					// Holds each page's image document and layout so each gets its own release
					// even after the collections are emptied.
					List<object> pageComObjects = new List<object>();

					#endregion

					try
					{
						#region 打开文件并识别。

						// 利用图象预处理产生的文件名集合依次打开文件。
						// 必须逐页打开，否则在批量处理的情况下后台进程可能崩溃，且无法重现和调试。
						for (int i = 0; i < files.Length; i++)
						{
							// The last argument is the 1-based page number.
							OnOCREngineEvent(new OCREngineEventArgs(
								OCREngineEventType.PageBeginRecognition, srcFilePath,
								dstFilePath, -1, -1, i + 1));

							// 打开图象。
							FREngine.ImageDocument imageDoc = loader.Engine.OpenImage(files[i], docInfo);

							// A page the engine cannot open is skipped: it adds no layout and is
							// absent from the export.
							if (imageDoc == null)
								continue;
							pageComObjects.Add(imageDoc);

							// 分析并识别图象。
							FREngine.Layout layout = loader.Engine.CreateLayout();
							pageComObjects.Add(layout);
							loader.Engine.AnalyzeAndRecognizePage(imageDoc, pageProcessingParams, layout, docInfo);

							// 添加到集合。
							layouts.Add(layout);
							imageDocuments.Add(imageDoc);
						}

						#endregion

						OnOCREngineEvent(new OCREngineEventArgs(
							OCREngineEventType.BeginExport, srcFilePath,
							dstFilePath, -1, -1, -1));

						#region 导出文件。

						// Example: Report.pdf gives PDF; validation has already limited this to
						// the caps output formats.
						string ext = Path.GetExtension(dstFilePath).TrimStart(new char[] { '.' }).ToUpper();
						FREngine.FileExportFormatEnum formatEnum;

						// 导出格式。
						if (ext == "PDF")
						{
							// If building PDF/A parameters throws, the export falls back to
							// ordinary PDF with PDF parameters, so format and parameter type stay
							// matched.
							if (settings.PDFExport.PdfA)
							{
								try
								{
									exportParams = CreatePDFAExportParams();
									formatEnum = FREngine.FileExportFormatEnum.FEF_PDFA;
								}
								catch
								{
									exportParams = CreatePDFExportParams();
									formatEnum = FREngine.FileExportFormatEnum.FEF_PDF;
								}
							}
							else
							{
								exportParams = CreatePDFExportParams();
								formatEnum = FREngine.FileExportFormatEnum.FEF_PDF;
							}
						}
						else if (ext == "RTF" || ext == "DOC")
							formatEnum = FREngine.FileExportFormatEnum.FEF_RTF;
						else if (ext == "HTML" || ext == "HTM")
							formatEnum = FREngine.FileExportFormatEnum.FEF_HTML;
						else if (ext == "XLS")
							formatEnum = FREngine.FileExportFormatEnum.FEF_ExcelWorkbook;
						else if (ext == "TXT")
							formatEnum = FREngine.FileExportFormatEnum.FEF_TextFlowmode;
						else if (ext == "XML")
						{
							formatEnum = FREngine.FileExportFormatEnum.FEF_XML;
							exportParams = CreateXmlExportParams();
						}
						else
							formatEnum = FREngine.FileExportFormatEnum.FEF_PDF;

						// 先导出到临时文件，再复制到要求的目的文件。
						string tmpDstFilePath = FileName.GetTempFile(ext);
						try
						{
							// Export goes to a temp file so the hook can act on it before the
							// overwrite copy below is the only write to dstFilePath; the finally
							// deletes the temp file whatever happens.
							loader.Engine.ExportPages(
								formatEnum, tmpDstFilePath,
								imageDocuments, layouts, exportParams);

							// Skipped in split-page mode, where ProcessWithSplitPage runs the hook
							// once on the merged PDF instead of on every page.
							if (!GlobalProperties.GetBool(
								"FRESinglePage", false))
							{
								InternalBeforeEnd(tmpDstFilePath);
							}

							File.Copy(tmpDstFilePath, dstFilePath, true);

							// Each extra format reuses the recognized collections and writes
							// beside dstFilePath with its extension swapped, e.g. scan.pdf plus
							// xml gives scan.XML; names not matched below keep the
							// FEF_TextFlowmode default, and a failure in one format is swallowed
							// so the others still run.
							foreach (string additionalFormat in additionalExportFormats)
							{
								object additionalExportParams = null;
								try
								{
									FREngine.FileExportFormatEnum format =
										FREngine.FileExportFormatEnum.FEF_TextFlowmode;
									string formatName = additionalFormat.ToUpper();
									string additionalDstFilePath =
										Path.ChangeExtension(
										dstFilePath, formatName);
									if (formatName == "DOC")
										format =
											FREngine.FileExportFormatEnum.FEF_RTF;
									else if (formatName == "RTF")
										format =
											FREngine.FileExportFormatEnum.FEF_RTF;
									else if (formatName == "XLS")
										format =
											FREngine.FileExportFormatEnum.FEF_ExcelWorkbook;
									else if (formatName == "TXT")
										format =
											FREngine.FileExportFormatEnum.FEF_TextFlowmode;
									else if (formatName == "HTM")
										format =
											FREngine.FileExportFormatEnum.FEF_HTML;
									else if (formatName == "XML")
									{
										format =
											FREngine.FileExportFormatEnum.FEF_XML;
										additionalExportParams = CreateXmlExportParams();
									}

									loader.Engine.ExportPages(
										format, additionalDstFilePath,
										imageDocuments, layouts, additionalExportParams);
								}
								catch
								{
								}
								finally
								{
									try
									{
										if (additionalExportParams != null)
											ReleaseCom(additionalExportParams, false);
									}
									catch
									{
									}
									additionalExportParams = null;
								}
							}
						}
						finally
						{
							try
							{
								File.Delete(tmpDstFilePath);
							}
							catch
							{
							}
						}
						#endregion
					}
					finally
					{
						#region 释放对象。

						// Releases each per-page object, then empties and releases both
						// collections, then the shared parameter objects.
						foreach (object obj in pageComObjects)
						{
							ReleaseCom(obj, false);
						}
						if (layouts != null)
						{
							layouts.RemoveAll();
							ReleaseCom(layouts, false);
						}
						if (imageDocuments != null)
						{
							imageDocuments.RemoveAll();
							ReleaseCom(imageDocuments, false);
						}
						if (docInfo != null)
							ReleaseCom(docInfo, false);
						if (exportParams != null)
							ReleaseCom(exportParams, false);
						if (pageProcessingParams != null)
							ReleaseCom(pageProcessingParams, false);

						#endregion
					}

					#endregion
				}
				finally
				{
					#region 清除临时文件。

					// The folder is emptied and deleted; if it still exists afterwards it is
					// queued in globalTempFolders for Term or Dispose to retry.
					if (tmpFolder != null)
					{
						ClearFolder(tmpFolder, true);
					}
					if (Directory.Exists(tmpFolder))
					{
						globalTempFolders.Add(tmpFolder);
					}
					#endregion
				}
			}
			catch (OCREngineException err)
			{
				// Engine errors pass through unchanged; anything else, including argument and
				// file-not-found errors, is wrapped as RecogFailed.
				throw err;
			}
			catch (Exception err)
			{
				throw new OCREngineException(OCREngineError.RecogFailed, err);
			}
			finally
			{
				OnOCREngineEvent(new OCREngineEventArgs(
					OCREngineEventType.EndRecognition, srcFilePath,
					dstFilePath, -1, -1, -1));
			}
		}

		/// <summary>
		/// Splits a TIFF into single-page files, recognizes each to its own PDF, merges them and
		/// copies the result to dstFilePath. FRESinglePage stays set for the whole run and is
		/// cleared in the outer finally, so InternalRecognize leaves the hook to the merged file.
		/// </summary>
		private void ProcessWithSplitPage(string srcFilePath, string dstFilePath)
		{
			GlobalProperties.Set("FRESinglePage", true);
			try
			{
				string tempFolder = Path.Combine(
					Path.GetTempPath(), Path.GetRandomFileName());
				Directory.CreateDirectory(tempFolder);
				try
				{
					try
					{
						// Pages go into tempFolder with the "snglpg" prefix; blank pages may be
						// dropped per DeleteBlankPages and BlankPageSizeKb, so the indexes below
						// count split files, not necessarily source pages.
						string[] files = OCREngineManager.SplitTiffFile(
							srcFilePath, tempFolder, "snglpg",
							settings.ImageProcessing.DeleteBlankPages,
							settings.ImageProcessing.BlankPageSizeKb);

						List<string> pdfFiles = new List<string>();
						bool cancelled = false;
						for (int i = 0; i < files.Length; i++)
						{
							string file = files[i];
							string pdfFile = Path.ChangeExtension(file, ".pdf");
							try
							{
								InternalRecognize(file, pdfFile, new string[] { });
								pdfFiles.Add(pdfFile);
								// Checked after each successful page; when set, the remaining
								// pages are not processed.
								if (GlobalProperties.GetBool("AutoOCRSpecialCancel", false))
								{
									cancelled = true;
									break;
								}
							}
							catch (Exception err)
							{
								// With ConvertToImagePdfIfError a failed page becomes an
								// image-only PDF so the merged document keeps the page; otherwise
								// the whole job fails on the first bad page.
								if (settings.ImageProcessing.ConvertToImagePdfIfError)
								{
									if (OCREngineManager.Image2Pdf(file, pdfFile))
									{
										pdfFiles.Add(pdfFile);
									}
									else
									{
										throw new Exception(string.Format("Failed to convert the page {0} to PDF image.", i), err);
									}
								}
								else
									throw new Exception("Failed to recognize page: " + (i + 1) + ".", err);
							}
						}

						// A cancelled run writes nothing to dstFilePath unless AutoOCRSpecialKeep
						// is set, in which case the pages done so far are merged; the method
						// returns normally either way.
						if (!cancelled || (cancelled &&
							GlobalProperties.GetBool("AutoOCRSpecialKeep", false)))
						{
							string tmp = FileName.GetTempFile("pdf");
							try
							{
								if (!OCREngineManager.MergeFiles(pdfFiles.ToArray(), tmp))
								{
									throw new Exception("Failed to merge PDF pages to a single PDF document.");
								}

								// The hook runs once, on the merged file, before it reaches the
								// destination.
								InternalBeforeEnd(tmp);

								if (!FileName.SafeCopyFile(tmp, dstFilePath, true))
								{
									throw new Exception("Failed to copy the processed file to the destination folder (single page processing).");
								}
							}
							finally
							{
								FileName.SafeDeleteFile(tmp);
							}
						}
					}
					catch (Exception err)
					{
						throw new OCREngineException(OCREngineError.RecogFailed, err);
					}
				}
				finally
				{
					// Deletes the files one by one, then tries a recursive delete; if that fails
					// the folder is queued for retry at Term or Dispose.
					try
					{
						foreach (string sFile in Directory.GetFiles(tempFolder))
						{
							try
							{
								File.Delete(sFile);
							}
							catch
							{
							}
						}
					}
					catch
					{
					}

					try
					{
						Directory.Delete(tempFolder, true);
					}
					catch
					{
						globalTempFolders.Add(tempFolder);
					}
				}
			}
			finally
			{
				GlobalProperties.Set("FRESinglePage", false);
			}
		}

		/// <summary>
		/// With SinglePageProcessing on, only TIFF sources bound for PDF take the split-page path,
		/// with extensions compared case-insensitively; everything else is recognized in one pass
		/// with no extra formats.
		/// </summary>
		public void Recognize(string srcFilePath, string dstFilePath)
		{
			// 如果没有开启单页面处理，直接识别。
			string srcExt = Path.GetExtension(srcFilePath).TrimStart(
				new char[] { '.' }).ToLower();
			string dstExt = Path.GetExtension(dstFilePath).TrimStart(
				new char[] { '.' }).ToLower();
			if (settings.ImageProcessing.SinglePageProcessing)
			{
				if (srcExt == "tif" || srcExt == "tiff")
				{
					if (dstExt == "pdf")
					{
						ProcessWithSplitPage(srcFilePath, dstFilePath);
						return;
					}
				}
			}

			InternalRecognize(srcFilePath, dstFilePath, new string[] { });
		}

		/// <summary>
		/// Uses the engine's one-call plain-text recognition, so no preprocessing, temp files or
		/// settings apply here; the text is read out before the COM object is released.
		/// </summary>
		public string RecognizeToText(string srcFilePath)
		{
			OnOCREngineEvent(new OCREngineEventArgs(
				OCREngineEventType.BeginRecognition, srcFilePath, "", -1, -1, -1));
			try
			{
				#region 参数验证。

				if (!IsInitialized)
					throw new OCREngineException(OCREngineError.NotInitialized);
				if (!Validate())
					throw new OCREngineException(OCREngineError.NotInitialized);

				if (srcFilePath == null || srcFilePath == string.Empty)
					throw new ArgumentNullException("srcFilePath");
				if (!System.IO.File.Exists(srcFilePath))
					throw new FileNotFoundException("", srcFilePath);
				if (!caps.IsInputFormatSupported(srcFilePath))
					throw new ArgumentOutOfRangeException("srcFilePath");

				#endregion

				FREngine.PlainText plainText = loader.Engine.RecognizeImageAsPlainText(
						srcFilePath, null, null);

				if (plainText == null)
					throw new OCREngineException(OCREngineError.RecogFailed);
				string text = plainText.Text;
				ReleaseCom(plainText, false);
				return text;
			}
			catch (OCREngineException err)
			{
				throw err;
			}
			catch (Exception err)
			{
				throw new OCREngineException(OCREngineError.RecogFailed, err);
			}
			finally
			{
				OnOCREngineEvent(new OCREngineEventArgs(
					OCREngineEventType.EndRecognition, srcFilePath, "", -1, -1, -1));
			}
		}

		#endregion

		#region 事件。

		/// <summary>
		/// Accessors are synchronized on the instance so concurrent subscribe and unsubscribe calls
		/// do not lose handlers.
		/// </summary>
		public event EventHandler<OCREngineEventArgs> OCREngineEvent
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { ocrEngineEvent += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { ocrEngineEvent -= value; }
		}

		#endregion

		#region 属性。

		public IOCREngineCaps Caps
		{
			get { return caps; }
		}

		public bool IsAvailable
		{
			get { return FREngine8Loader.IsFREngine8DllAvailable; }
		}

		public bool IsInitialized
		{
			get { return loader != null; }
		}

		public IOCREngineSettings Settings
		{
			get { return settings; }
		}

		/// <summary>
		/// Opens its own temporary loader, independent of Init, and reports the first license's
		/// remaining units; no license or any failure gives 0.
		/// </summary>
		public int GetAvailablePages()
		{
			try
			{
				using (FREngine8Loader loader = new FREngine8Loader())
				{
					if (loader.Engine.Licenses.Count > 0)
					{
						return loader.Engine.Licenses.Item(0).RemainingUnits;
					}
					else
					{
						return 0;
					}
				}
			}
			catch
			{
				return 0;
			}
		}

		#endregion

		#endregion

		#region IDisposable 成员。

		/// <summary>
		/// Like Term but never throws: a failing loader dispose is ignored, and leftover temp
		/// folders are retried either way.
		/// </summary>
		public void Dispose()
		{
			try
			{
				if (loader != null)
					loader.Dispose();
			}
			catch
			{
			}
			finally
			{
				ClearGlobalTempFolders();
			}
		}

		#endregion

		#region 事件引发。

		private EventHandler<OCREngineEventArgs> ocrEngineEvent;

		/// <summary>
		/// The delegate is copied to a local so a concurrent unsubscribe cannot null it between the
		/// check and the call; handler exceptions are swallowed so they never abort recognition,
		/// though a throwing handler stops later handlers in the chain.
		/// </summary>
		protected virtual void OnOCREngineEvent(OCREngineEventArgs e)
		{
			EventHandler<OCREngineEventArgs> eh = ocrEngineEvent;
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

		#endregion

		#region IOCREngine2 成员。


		/// <summary>
		/// Same routing as Recognize; the split-page path produces only the PDF and ignores
		/// additionalExportFormats.
		/// </summary>
		public void Recognize2(string srcFilePath, string dstFilePath, string[] additionalExportFormats)
		{
			// 如果没有开启单页面处理，直接识别。
			string srcExt = Path.GetExtension(srcFilePath).TrimStart(
				new char[] { '.' }).ToLower();
			string dstExt = Path.GetExtension(dstFilePath).TrimStart(
				new char[] { '.' }).ToLower();
			if (settings.ImageProcessing.SinglePageProcessing)
			{
				if (srcExt == "tif" || srcExt == "tiff")
				{
					if (dstExt == "pdf")
					{
						ProcessWithSplitPage(srcFilePath, dstFilePath);
						return;
					}
				}
			}

			// Keeps only supported formats, uppercased, then removes the first entry equal to the
			// destination's own format. Example: out.pdf with txt, pdf, bmp gives TXT, PDF, then
			// TXT alone; a PDF listed twice would leave one copy.
			List<string> exports = new List<string>();
			if (additionalExportFormats != null
				&& additionalExportFormats.Length > 0)
			{
				List<string> outputFormats = new List<string>(caps.GetOutputFormats());
				foreach (string exp in additionalExportFormats)
				{
					if (outputFormats.Contains(exp.ToUpper()))
					{
						exports.Add(exp.ToUpper());
					}
				}
				string reduplicate =
					Path.GetExtension(dstFilePath).TrimStart(
					new char[] { '.' }).ToUpper();
				int index = exports.IndexOf(reduplicate);
				if (index >= 0)
					exports.RemoveAt(index);
			}
			InternalRecognize(srcFilePath, dstFilePath, exports.ToArray());
		}

		#endregion
	}
}
