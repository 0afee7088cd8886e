/*
 * A dialog that edits one format-to-engine association. It lists the manager's engines that accept
 * the format's extension and shows the selected engine's settings control. On OK it writes the
 * chosen engine name and that engine's serialized settings back into the association passed in.
 * Only the OK handler changes the association, though an engine's Settings may already hold values
 * loaded from it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NETCommon.Shell;

namespace PdfConverter.Engines.UI
{
    internal partial class ExtEngineForm : Form
    {
        public string Ext { get; private set; }
        public ExtEngineForm(PdfConverterEngineAssociation assoc, PdfConverterEngineManager engineManager)
        {
            InitializeComponent();

            btnCancel.DialogResult = DialogResult.Cancel;
            CancelButton = btnCancel;

            AcceptButton = btnOK;
            groupHeaderControl3.Text = "";

            // A dot is prefixed to Format, so "docx" becomes ".docx", and that text is what
            // IsInputFormatSupported receives.
            Ext = "." +assoc.Format;

            FileInformation fi = new FileInformation(Ext);
            pictureBoxExt.Image = fi.LargeIcon.ToBitmap();
            labelExt.Text = Ext;
            labelDescr.Text = fi.FileTypeName;

            int engineIdx = -1;
            foreach (IPdfConverterEngine engine in engineManager.Engines)
            {
                if (engine.IsInputFormatSupported(Ext))
                {
                    XEngine xEngine = new XEngine(engine);
                    int idx = cmbEngines.Items.Add(xEngine);
                    if (engine.Name == assoc.Engine)
                    {
                        // Only the currently associated engine gets the stored settings loaded;
                        // other engines show whatever their Settings already hold.
                        if (engine.Settings != null)
                            engine.Settings.FromXml(assoc.EngineSettings);

                        engineIdx = idx;
                    }
                }
            }


            // Attached before SelectedIndex is set below, so the initial selection already shows
            // its settings control. The first run removes the designer's placeholder label, and
            // after that the panel holds at most one control.
            cmbEngines.SelectedIndexChanged += delegate
                        {
                            if (panelEngineSettings.Controls.Count > 0)
                            {
                                panelEngineSettings.Controls.RemoveAt(0);
                            }

                            XEngine xEngine = cmbEngines.SelectedItem as XEngine;
                            if (xEngine == null)
                                return;

                            if (xEngine.Engine.Settings != null)
                            {
                                xEngine.Engine.Settings.Control.Dock = DockStyle.Fill;
                                panelEngineSettings.Controls.Add(xEngine.Engine.Settings.Control);

                            }
                        };

            if (engineIdx >= 0)
                cmbEngines.SelectedIndex = engineIdx;
            else if (cmbEngines.Items.Count > 0)
                cmbEngines.SelectedIndex = 0;

            btnOK.Click += delegate
                            {

                                XEngine xEngine = cmbEngines.SelectedItem as XEngine;
                                // With nothing selected, for example when no engine supports the
                                // extension, OK does nothing and the dialog stays open.
                                if (xEngine == null)
                                    return;

                                assoc.Engine = xEngine.Engine.Name;
                                if (xEngine.Engine.Settings != null)
                                    assoc.EngineSettings = xEngine.Engine.Settings.ToXml();
                                else
                                    assoc.EngineSettings = "";

                                // Closes a modally shown dialog with OK.
                                DialogResult = DialogResult.OK;
                            };
        }
    }

    class XEngine
    {
        public IPdfConverterEngine Engine { get; private set; }
        public XEngine(IPdfConverterEngine engine)
        {
            Engine = engine;
        }

        public override string ToString()
        {
            // Text the combo box shows for each entry: the engine name, a dash, then its
            // description.
            return string.Format("{0} - {1}", Engine.Name, Engine.Description);
        }
    }
}
