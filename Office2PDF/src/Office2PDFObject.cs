/*
 * Remotable via MarshalByRefObject; Keep returns the current time, and GetStatistics forwards the
 * queue counters from PdfConverterTask with its out parameters reordered.
 */
using System;

namespace Office2PDF
{
	public class Office2PDFObject : MarshalByRefObject
	{
		public Office2PDFObject()
		{
			}

		public DateTime Keep()
		{
			return DateTime.Now;
			}

		public void GetStatistics(out int totalFilesInQueue, out int processedFiles, out int errors, out string currentFile)
		{
			PdfConverterTask.GetStatistics(out currentFile, out totalFilesInQueue, out processedFiles, out errors);
			}
		}
	}
