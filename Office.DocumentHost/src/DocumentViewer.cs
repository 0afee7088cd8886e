/*
 * Hosts an embedded ActiveX framer control that holds one document at a time and can open, print
 * and close it. filePath records the open document, and an empty value means none, which makes
 * print and close return early. Printing runs a PopupKiller on mainWindowHandle so dialogs raised
 * during PrintOut get answered. That handle comes from the constructor, from the MainWindowHandle
 * setter, or from the parent's handle at load. Killers are stopped on open, close, print failure
 * and handle destruction.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Office.DocumentHost
{
    public partial class DocumentViewer : UserControl
    {
        #region Fields
        private string filePath = "";
        private IntPtr mainWindowHandle = IntPtr.Zero;
        /// <summary>
        /// Kept so DisablePopupKillers can stop every running killer; the list is cleared before
        /// each print adds one.
        /// </summary>
        private List<PopupKiller> popupKillers = new List<PopupKiller>();
        #endregion

        #region Constructors
        public DocumentViewer()
        {
            InitializeComponent();
        }

        public DocumentViewer(IntPtr mainWindowHandle)
            : this()
        {
            this.mainWindowHandle = mainWindowHandle;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Falls back to the parent's handle only when none was supplied; with no parent the
            // handle stays zero.
            if (this.mainWindowHandle == IntPtr.Zero)
            {
                if (this.Parent != null)
                {
                    this.mainWindowHandle = this.Parent.Handle;
                }
            }   
        }
        #endregion

        #region Destructors
        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);
            // Stops the background polling loops once the window they serve is gone.
            DisablePopupKillers();
        }
        #endregion

        #region Document

        /// <summary>
        /// Opens a document with a provided file name and path. If a file is already displayed
        /// in the document view, it is closed first.
        /// </summary>
        public void OpenDocument(string filePath)
        {
            // Clears filePath first, so a failed open leaves no file recorded.
            CloseDocument(false);

            try
            {
                officeX.Open(filePath);
                // Recorded only after Open succeeds.
                this.filePath = filePath;
            }
            catch (Exception ex)
            {
                // filePath is already empty here, so this call only stops killers; the caller
                // receives the control's error as the inner exception.
                CloseDocument();
                throw new ViewerException("Failed to open the document", ex);
            }
        }

        PopupKiller ActivatePopupKiller(int timeout)
        {
            // Each print replaces the killer in popupKillers. It is stopped by DisablePopupKillers,
            // which runs on the next print, on close, on print failure or when the handle is
            // destroyed.
            PopupKiller popupKiller = new PopupKiller(mainWindowHandle, timeout);
            popupKillers.Add(popupKiller);
            popupKiller.Start();
            return popupKiller;
        }

        PopupKiller ActivatePopupKiller()
        {
            // A timeout of 0 makes the killer run until it is disabled.
            return ActivatePopupKiller(0);
        }

        void DisablePopupKillers()
        {
            foreach (PopupKiller popupKiller in popupKillers)
            {
                popupKiller.Dispose();
            }
            popupKillers.Clear();
        }

        public void PrintDocument(string printerName)
        {
            try
            {
                if (string.IsNullOrEmpty(filePath))
                {
                    // With no document open, printing is silently skipped rather than reported.
                    return;
                }

                // Old killers are stopped before a new one starts, and the new one starts before
                // PrintOut so that dialogs raised during printing are caught.
                DisablePopupKillers();
                ActivatePopupKiller();
                // Type.Missing leaves the remaining optional COM parameters at their defaults.
                officeX.PrintOut(false, printerName, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
            }
            catch (Exception ex)
            {
                // Ensures no polling loop outlives a failed print.
                DisablePopupKillers();
                throw new ViewerException("Failed to print the document", ex);
            }
        }

        /// <summary>
        /// Closes the currently opened document.
        /// </summary>
        public void CloseDocument(bool forceApplicationExit)
        {
            try
            {
                try
                {
                    if (string.IsNullOrEmpty(filePath))
                    {
                        // Returning inside the try still runs the finally, so killers stop even
                        // when nothing is open.
                        return;
                    }

                    officeX.Close();
                }
                catch
                {
                    // Absorb all exceptions thrown here.
                }
            }
            finally
            {
                // Cleared even if Close threw, so the viewer always ends up with no document.
                filePath = "";

                DisablePopupKillers();
            }

        }

        public void CloseDocument()
        {
            CloseDocument(false);
        }

        #region Properties
        public string FilePath
        {
            get
            {
                return filePath;
            }
        }

        public IntPtr MainWindowHandle
        {
            get
            {
                return mainWindowHandle;
            }
            set
            {
                mainWindowHandle = value;
            }
        }

        #endregion
        #endregion
    }

    /// <summary>
    /// Thrown by open and print, wrapping the control's original exception.
    /// </summary>
    public class ViewerException : Exception
    {
        #region Constructors
        public ViewerException()
            : base()
        {
        }

        public ViewerException(string message)
            : base(message)
        {
        }

        public ViewerException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
        #endregion
    }
}
