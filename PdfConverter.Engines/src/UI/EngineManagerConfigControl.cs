using System;
using System.Drawing;
using System.Windows.Forms;

namespace PdfConverter.Engines.UI
{
	/// <summary>
	/// Settings of an engine manager, edited in place: the file types and their engines, the PDF
	/// export settings and the popups to confirm.
	/// </summary>
	public class EngineManagerConfigControl : UserControl
	{
		/// <summary>
		/// These must be the same four strings that PdfExportSettings.ConfigurePdfNET recognises. A
		/// combo index is an index into this array.
		/// </summary>
		static readonly string[] versions = { "PDF 1.4", "PDF 1.5", "PDF 1.6", "PDF 1.7" };
		static readonly string[] variables = { "DATE", "TIME", "WSNAME", "NTUSER" };

		PdfConverterEngineManager engineManager;
		/// <summary>
		/// True while controls are filled from the manager. The change handlers fire on each
		/// assignment, and this keeps them from writing half-filled values back.
		/// </summary>
		bool loading;

		TabControl tabs;
		ListView listAssocs;
		TextBox txtExt;
		Button btnAdd, btnEdit, btnRemove;
		/// <summary>
		/// Indexed by (int)VariableType and created with length 4, so VariableType values must lie
		/// in 0..3.
		/// </summary>
		TextBox[] txtMeta;
		CheckBox chkPdfa, chkPdfa1a;
		ComboBox cmbVersion;
		PopupListControl popupList;

		public EngineManagerConfigControl()
		{
			InitializeComponent();
			// Stays disabled until a manager is assigned.
			Enabled = false;
		}

		/// <summary>
		/// The manager shown and edited; null shows nothing.
		/// </summary>
		public PdfConverterEngineManager EngineManager
		{
			get { return engineManager; }
			set
			{
				engineManager = value;
				Enabled = value != null;
				if (value == null) return;
				loading = true;
				PdfExportSettings pex = value.PdfExportSettings;
				txtMeta[(int)VariableType.Title].Text = pex.Title;
				txtMeta[(int)VariableType.Subject].Text = pex.Subject;
				txtMeta[(int)VariableType.Author].Text = pex.Author;
				txtMeta[(int)VariableType.Keywords].Text = pex.Keywords;
				chkPdfa.Checked = pex.PDFA;
				chkPdfa1a.Checked = pex.Image2PDFA1a;
				// A Version not in the list, including the empty one of a new instance, shows the
				// first entry.
				cmbVersion.SelectedIndex = Math.Max(0, Array.IndexOf(versions, pex.Version));
				// While loading, this only enables and disables controls and returns before
				// writing. An unknown Version stays in the settings until a control changes.
				UpdatePdfSettings();
				loading = false;
				FillAssocs(null);
				popupList.Init(value.PopupConfirmer);
			}
		}

		void FillAssocs(PdfConverterEngineAssociation selected)
		{
			listAssocs.Items.Clear();
			foreach (PdfConverterEngineAssociation assoc in engineManager.Associations)
			{
				IPdfConverterEngine engine = engineManager.Engines.FindByName(assoc.Engine);
				ListViewItem item = listAssocs.Items.Add(assoc.Format);
				item.SubItems.Add(engine == null ? assoc.Engine : engine.Name + " - " + engine.Description);
				item.Tag = assoc;
				item.Selected = assoc == selected;
			}
			UpdateButtons();
		}

		PdfConverterEngineAssociation SelectedAssoc
		{
			get { return listAssocs.SelectedItems.Count == 0 ? null : listAssocs.SelectedItems[0].Tag as PdfConverterEngineAssociation; }
		}

		void UpdateButtons()
		{
			btnEdit.Enabled = btnRemove.Enabled = SelectedAssoc != null;
			// The leading dot is optional, so ".pdf" and "pdf" refer to the same entry.
			string ext = txtExt.Text.Trim().TrimStart('.');
			btnAdd.Enabled = engineManager != null && ext != "" && !engineManager.Associations.Contains(ext);
		}

		/// <summary>
		/// Opens the engine choice for the association; true when it was confirmed.
		/// </summary>
		bool EditAssoc(PdfConverterEngineAssociation assoc)
		{
			using (ExtEngineForm form = new ExtEngineForm(assoc, engineManager))
			{
				return form.ShowDialog(this) == DialogResult.OK;
			}
		}

		void btnAdd_Click(object sender, EventArgs e)
		{
			PdfConverterEngineAssociation assoc = new PdfConverterEngineAssociation(txtExt.Text.Trim().TrimStart('.'));
			// The new association is added to the manager only when the dialog is confirmed;
			// otherwise it is dropped.
			if (!EditAssoc(assoc)) return;
			engineManager.Associations.Add(assoc);
			txtExt.Text = "";
			FillAssocs(assoc);
		}

		void btnEdit_Click(object sender, EventArgs e)
		{
			PdfConverterEngineAssociation assoc = SelectedAssoc;
			if (assoc != null && EditAssoc(assoc)) FillAssocs(assoc);
		}

		void btnRemove_Click(object sender, EventArgs e)
		{
			PdfConverterEngineAssociation assoc = SelectedAssoc;
			if (assoc == null) return;
			// Edits apply to the manager immediately, so removal cannot be undone from this
			// control.
			engineManager.Associations.Remove(assoc);
			FillAssocs(null);
		}

		/// <summary>
		/// Writes the PDF tab into the manager's export settings; the version applies only
		/// without PDF/A, and PDF/A-1a only to images under PDF/A.
		/// </summary>
		void UpdatePdfSettings()
		{
			cmbVersion.Enabled = !chkPdfa.Checked;
			chkPdfa1a.Enabled = chkPdfa.Checked;
			if (loading || engineManager == null) return;
			PdfExportSettings pex = engineManager.PdfExportSettings;
			pex.Title = txtMeta[(int)VariableType.Title].Text;
			pex.Subject = txtMeta[(int)VariableType.Subject].Text;
			pex.Author = txtMeta[(int)VariableType.Author].Text;
			pex.Keywords = txtMeta[(int)VariableType.Keywords].Text;
			pex.PDFA = chkPdfa.Checked;
			pex.Image2PDFA1a = chkPdfa1a.Checked;
			// With no selection the index is -1, which maps to the first version.
			pex.Version = versions[Math.Max(0, cmbVersion.SelectedIndex)];
		}

		void InitializeComponent()
		{
			SuspendLayout();
			// Sized before the pages fill, so that the anchors keep the layout below.
			Size = new Size(441, 363);
			tabs = new TabControl();
			tabs.Size = Size;
			tabs.Dock = DockStyle.Fill;
			TabPage pageEngines = new TabPage("File types");
			TabPage pagePdf = new TabPage("PDF");
			TabPage pagePopups = new TabPage("Popups");
			tabs.TabPages.AddRange(new TabPage[] { pageEngines, pagePdf, pagePopups });
			foreach (TabPage page in tabs.TabPages)
				page.Size = tabs.DisplayRectangle.Size;

			// File types: the associations, and a new extension to add.
			listAssocs = new ListView();
			listAssocs.View = View.Details;
			listAssocs.FullRowSelect = true;
			listAssocs.HideSelection = false;
			listAssocs.MultiSelect = false;
			listAssocs.Columns.Add("Extension", 80);
			listAssocs.Columns.Add("Engine", 225);
			listAssocs.Location = new Point(6, 6);
			listAssocs.Size = new Size(320, 300);
			listAssocs.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			listAssocs.SelectedIndexChanged += delegate { UpdateButtons(); };
			listAssocs.DoubleClick += new EventHandler(btnEdit_Click);
			txtExt = new TextBox();
			txtExt.Location = new Point(332, 6);
			txtExt.Size = new Size(75, 21);
			txtExt.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			txtExt.TextChanged += delegate { UpdateButtons(); };
			btnAdd = NewButton("Add", new Point(332, 33), btnAdd_Click);
			btnEdit = NewButton("Edit", new Point(332, 62), btnEdit_Click);
			btnRemove = NewButton("Remove", new Point(332, 91), btnRemove_Click);
			pageEngines.Controls.AddRange(new Control[] { listAssocs, txtExt, btnAdd, btnEdit, btnRemove });

			// PDF: one line per metadata field, each with its variables.
			txtMeta = new TextBox[4];
			foreach (VariableType type in Enum.GetValues(typeof(VariableType)))
			{
				int y = 9 + 28 * (int)type;
				Label label = new Label();
				label.Text = type.ToString() + ":";
				label.Location = new Point(6, y + 3);
				label.AutoSize = true;
				TextBox txt = new TextBox();
				txt.Location = new Point(80, y);
				txt.Size = new Size(270, 21);
				txt.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				txt.TextChanged += delegate { UpdatePdfSettings(); };
				Button btnVar = new Button();
				btnVar.Text = "%";
				btnVar.Location = new Point(356, y - 1);
				btnVar.Size = new Size(28, 23);
				btnVar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
				NETCommon.VariableExtension ve = new NETCommon.VariableExtension();
				ve.TextBox = txt;
				ve.Button = btnVar;
				ve.Variables = variables;
				txtMeta[(int)type] = txt;
				pagePdf.Controls.AddRange(new Control[] { label, txt, btnVar });
			}
			chkPdfa = NewCheckBox("Create PDF/A", new Point(80, 125));
			chkPdfa1a = NewCheckBox("Images as PDF/A-1a", new Point(100, 150));
			Label labelVersion = new Label();
			labelVersion.Text = "Version:";
			labelVersion.Location = new Point(6, 181);
			labelVersion.AutoSize = true;
			cmbVersion = new ComboBox();
			cmbVersion.DropDownStyle = ComboBoxStyle.DropDownList;
			cmbVersion.Items.AddRange(versions);
			cmbVersion.Location = new Point(80, 178);
			cmbVersion.SelectedIndexChanged += delegate { UpdatePdfSettings(); };
			pagePdf.Controls.AddRange(new Control[] { chkPdfa, chkPdfa1a, labelVersion, cmbVersion });

			popupList = new PopupListControl();
			popupList.Dock = DockStyle.Fill;
			pagePopups.Controls.Add(popupList);

			Controls.Add(tabs);
			Name = "EngineManagerConfigControl";
			ResumeLayout(false);
		}

		Button NewButton(string text, Point location, EventHandler click)
		{
			Button btn = new Button();
			btn.Text = text;
			btn.Location = location;
			btn.Size = new Size(75, 23);
			btn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btn.Click += click;
			return btn;
		}

		CheckBox NewCheckBox(string text, Point location)
		{
			CheckBox chk = new CheckBox();
			chk.Text = text;
			chk.Location = location;
			chk.AutoSize = true;
			chk.CheckedChanged += delegate { UpdatePdfSettings(); };
			return chk;
		}
	}
}
