/*
 * Lets the user list, add, edit and remove the popups of a Confirmer in a grid bound through a
 * BindingSource, showing only each popup's Caption. Init must be called with the confirmer before
 * the grid shows anything. Additions and removals go through the BindingSource into
 * confirmer.Popups, while edits change the bound Popup object itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ConfirmPopup;

namespace PdfConverter.Engines.UI
{
	internal class PopupListControl : UserControl
	{
		private System.ComponentModel.IContainer components = null;
		private DataGridView gridPopups;
		private BindingSource bndPopups;
		private Button btnAdd;
		private Button btnRemove;
		private DataGridViewTextBoxColumn ColumnTitle;

		public PopupListControl()
		{
			InitializeComponent();
			gridPopups.SelectionChanged += delegate(object sender, EventArgs e)
			{
				this.btnRemove.Enabled = (this.bndPopups.Current != null);
			};
			this.btnRemove.Enabled = false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.gridPopups = new System.Windows.Forms.DataGridView();
			this.bndPopups = new System.Windows.Forms.BindingSource(this.components);
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnRemove = new System.Windows.Forms.Button();
			this.ColumnTitle = new System.Windows.Forms.DataGridViewTextBoxColumn();
			((System.ComponentModel.ISupportInitialize)(this.gridPopups)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.bndPopups)).BeginInit();
			this.SuspendLayout();
			// 
			// gridPopups
			// 
			this.gridPopups.AllowUserToAddRows = false;
			this.gridPopups.AllowUserToDeleteRows = false;
			this.gridPopups.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.gridPopups.BackgroundColor = System.Drawing.SystemColors.Window;
			this.gridPopups.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.gridPopups.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.gridPopups.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.ColumnTitle});
			this.gridPopups.Location = new System.Drawing.Point(0, 29);
			this.gridPopups.MultiSelect = false;
			this.gridPopups.Name = "gridPopups";
			this.gridPopups.ReadOnly = true;
			this.gridPopups.RowHeadersVisible = false;
			this.gridPopups.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.gridPopups.Size = new System.Drawing.Size(371, 169);
			this.gridPopups.TabIndex = 0;
			this.gridPopups.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridPopups_CellDoubleClick);
			// 
			// btnAdd
			// 
			this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAdd.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnAdd.Location = new System.Drawing.Point(215, 0);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(75, 23);
			this.btnAdd.TabIndex = 1;
			this.btnAdd.Text = "Add";
			this.btnAdd.UseVisualStyleBackColor = true;
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnRemove
			// 
			this.btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemove.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnRemove.Location = new System.Drawing.Point(296, 0);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(75, 23);
			this.btnRemove.TabIndex = 2;
			this.btnRemove.Text = "Remove";
			this.btnRemove.UseVisualStyleBackColor = true;
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// ColumnTitle
			// 
			this.ColumnTitle.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.ColumnTitle.DataPropertyName = "Caption";
			this.ColumnTitle.HeaderText = "Popup Title";
			this.ColumnTitle.Name = "ColumnTitle";
			this.ColumnTitle.ReadOnly = true;
			// 
			// PopupListControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnRemove);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.gridPopups);
			this.Name = "PopupListControl";
			this.Size = new System.Drawing.Size(371, 198);
			((System.ComponentModel.ISupportInitialize)(this.gridPopups)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.bndPopups)).EndInit();
			this.ResumeLayout(false);
		}

		public void Init(Confirmer confirmer)
		{
			bndPopups.DataSource = confirmer.Popups;
			// Columns are not generated, so the grid shows only the designer's Caption column.
			gridPopups.AutoGenerateColumns = false;
			gridPopups.DataSource = bndPopups;
		}


		private void btnAdd_Click(object sender, EventArgs e)
		{

			using (PopupForm popupForm = new PopupForm(null))
			{
				if (popupForm.ShowDialog() != DialogResult.OK) return;
				// The new popup reaches confirmer.Popups through the binding source; a cancelled
				// dialog adds nothing.
				bndPopups.Add(popupForm.Popup);
			}

		}

		private void btnRemove_Click(object sender, EventArgs e)
		{
			try
			{
				bndPopups.RemoveCurrent();
			}
			catch
			{}
		}

		private void gridPopups_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			try
			{

				// A double-click on the header row has RowIndex -1 and is ignored.
				if (e.RowIndex < 0 || e.RowIndex >= gridPopups.Rows.Count) return;
				Popup popup = gridPopups.Rows[e.RowIndex].DataBoundItem as Popup;
				if (popup == null) return;
				using (PopupForm popupForm = new PopupForm(popup))
					if (popupForm.ShowDialog() != DialogResult.OK) return;
				// The form edits the bound popup object itself, so on OK only the binding source's
				// current row display is refreshed.
				bndPopups.ResetCurrentItem();

			}
			catch
			{}
		}
		
	}
}
