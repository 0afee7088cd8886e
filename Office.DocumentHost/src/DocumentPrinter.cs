/*
 * Prints a file without showing a window. The constructor builds a fully transparent, borderless
 * form that stays off the taskbar, fills it with a DocumentViewer and shows it so the form has a
 * live window handle. It then hands that handle to the viewer as the owner window to watch for
 * dialogs. OpenDocument must come before PrintDocument, because the viewer's print returns without
 * doing anything when no file is open.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Office.DocumentHost
{
    public class DocumentPrinter : IDisposable
    {
        System.Windows.Forms.Form form = null;

        DocumentViewer viewer = null;

        #region Constructors
        public DocumentPrinter()
        {
            form = new System.Windows.Forms.Form();
            form.Size = new Size(400, 300);
            form.Opacity = 0.0;
            form.FormBorderStyle = FormBorderStyle.None;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.ShowInTaskbar = false;
            viewer = new DocumentViewer();
            viewer.Dock = DockStyle.Fill;
            form.Controls.Add(viewer);
            form.Show();
            // Assigned after Show, so the viewer ends up watching this form's handle whatever it
            // picked up while loading.
            viewer.MainWindowHandle = form.Handle;
        }
        #endregion

        #region Operations
        public void OpenDocument(string filePath)
        {
            viewer.OpenDocument(filePath);
        }

        public void PrintDocument(string printerName)
        {
            viewer.PrintDocument(printerName);
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            form.Dispose();
            viewer.Dispose();
        }
        #endregion
    }
}
