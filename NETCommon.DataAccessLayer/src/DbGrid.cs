using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

namespace NETCommon.DataAccessLayer
{
	/// <summary>
	/// A user control displaying a grid with the data, a search box and a refresh button
	/// Bind to the <see cref="XmlDataObject"/> class
	/// </summary>
	public class DbGrid : UserControl
	{
		private System.ComponentModel.IContainer components = null;
		private BasicDbGrid grid;
		private ToolStrip tsGrid;
		private ToolStripComboBox cmbFields;
		private ToolStripTextBox txtField;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton btnRefresh;
		private bool editOnDoubleClick = true;

		/// <summary>
		/// Creates a new instance of this user control. Use the <see cref="Init{T}"/>
		/// method to initialize
		/// </summary>
		public DbGrid()
		{
			// Init event handlers
			InitializeComponent();
			// The combo box holds DataGridViewColumn objects, so the list shows each column's
			// header text rather than its type name.
			this.cmbFields.ComboBox.DisplayMember = "HeaderText";
			this.cmbFields.SelectedIndexChanged+=new EventHandler(delegate(object sender, EventArgs e) 
			{
				// Clearing the text also drops any filter, because the TextChanged handler sets a
				// null filter for empty text.
				txtField.Text = "";
				this.txtField.Enabled = (cmbFields.SelectedItem != null);
				if(txtField.Enabled)
					this.txtField.Focus();
			});

			this.txtField.Enabled = false;
			// Starting with no field selected keeps the search box disabled until the user picks a
			// column.
			this.cmbFields.SelectedIndex = -1;
			this.txtField.TextChanged += new EventHandler(delegate(object sender, EventArgs e)
			{
				// With no field chosen there is nothing to match against, so any filter already
				// set is removed.
				DataGridViewColumn col = this.cmbFields.SelectedItem as DataGridViewColumn;
				if (col == null)
				{
					SetFilter(null);
					return;
				}
				string filter = this.txtField.Text;
				if (!string.IsNullOrEmpty(filter))
				{
					string propName = col.DataPropertyName;
					bool isString = (col.ValueType == typeof(string));
					// String columns only take an equality filter; the collection treats "=" on
					// text as a case-insensitive prefix or wildcard match.
					if (isString)
						SetFilter(propName + "=" + filter);
					else
					{
						// A leading comparison sign is passed through, so ">10" on column Price
						// becomes "Price>10"; a lone sign such as "<" clears the filter until a
						// value follows it.
						if (filter.IndexOfAny(new char[] { '<', '>', '=' }) == 0)
							if(filter.Length>1)
								SetFilter(propName + filter);
							else
								SetFilter(null);
						else
							SetFilter(propName + "=" + filter);
					}
				}
				else
				{
					SetFilter(null);
				}
			});

			this.grid.SelectionChanged += new EventHandler(delegate(object sender, EventArgs e) { OnSelectionChanged(new EventArgs()); });
			this.grid.CellDoubleClick+=new DataGridViewCellEventHandler(delegate(object sender, DataGridViewCellEventArgs e)
			{
				// Header cells report a row or column index of -1; those double clicks are
				// ignored.
				if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
				{
					if (editOnDoubleClick)
						EditObject();
					else
						OnRowDoubleClick(new EventArgs());
				}
			});

			this.grid.ColumnAdded += new DataGridViewColumnEventHandler(delegate(object sender, DataGridViewColumnEventArgs e)
			{
				// Columns typed as object or Image cannot be compared as text, so they are kept
				// out of the search field list.
				if (e.Column.ValueType == typeof(object))
					return;
				if (e.Column.ValueType == typeof(System.Drawing.Image))
					return;
				this.cmbFields.Items.Add(e.Column);
			});
			this.grid.ColumnRemoved += new DataGridViewColumnEventHandler(delegate(object sender, DataGridViewColumnEventArgs e)
			{
				this.cmbFields.Items.Remove(e.Column);
			});

			this.btnRefresh.Click += new EventHandler(delegate(object sender, EventArgs e) { 
				RefreshList();
				// Refreshing resets the search field, which also clears the search text and its
				// filter.
				this.cmbFields.SelectedIndex = -1;

			});
		}

		/// <summary>
		/// Initializes the grid with the specified data
		/// </summary>
		public virtual void Init<T>(XmlDataObjects<T> dataObjects) where T : XmlDataObject
		{
			this.grid.Init<T>(dataObjects);
		}
		
		public virtual void SetObjects<T>(T[] objects) where T : XmlDataObject
		{
			this.grid.SetObjects<T>(objects);
		}

		public virtual void SetObjects<T>(XmlDataObjects<T> dataObjects) where T : XmlDataObject
		{
			this.grid.SetObjects<T>(dataObjects);
		}
		
		/// <summary>
		/// Refreshes the selected data
		/// </summary>
		public virtual void RefreshList()
		{
			OnRefreshList();
		}

		/// <summary>
		/// Should create and return a new object
		/// </summary>
		protected virtual XmlDataObject OnNewObject()
		{
			// Returning null means nothing is added to the grid.
			return null;
		}

		/// <summary>
		/// Should edit the specified object
		/// </summary>
		protected virtual bool OnEditObject(ref XmlDataObject dataObject)
		{
			// The object is passed by reference so an override can swap in a new instance; a null
			// result skips the row refresh.
			return false;
		}

		/// <summary>
		/// Should delete the specified object
		/// </summary>
		protected virtual bool OnDeleteObject(XmlDataObject dataObject)
		{
			// Returning false leaves the row in the grid.
			return false;
		}

		/// <summary>
		/// Should refresh the grid
		/// </summary>
		protected virtual void OnRefreshList()
		{
		}

		/// <summary>
		/// Add a database object to the grid
		/// </summary>
		public void Add(XmlDataObject dataObject, bool select)
		{
			grid.Add<XmlDataObject>(dataObject, select);
		}

		/// <summary>
		/// Creates a new object of the table time
		/// </summary>
		public XmlDataObject NewObject()
		{
			XmlDataObject obj = OnNewObject();
			if (obj != null)
				Add(obj, true);
			return obj;
		}

		/// <summary>
		/// Edits the selected object and refreshes it in the grid
		/// </summary>
		public bool EditObject()
		{
			XmlDataObject obj = grid.GetSelectedObject();
			if (obj == null)
				return false;
			// The row is refreshed whenever the object is not null, even when the edit reports
			// failure.
			bool success = OnEditObject(ref obj);
			if (obj != null)
				grid.RefreshCurrentItem(obj);
			return success;
		}

		/// <summary>
		/// Deletes the selected object in the grid
		/// </summary>
		public bool DeleteObject()
		{
			XmlDataObject dbo = grid.GetSelectedObject();
			if (dbo == null) return false;
			// The row is removed from the grid only after the override confirms the deletion.
			if (!OnDeleteObject(dbo)) return false;
			grid.RemoveCurrent();
			return true;
		}

		/// <summary>
		/// Returns the selected object
		/// </summary>
		public XmlDataObject GetSelectedObject()
		{
			return grid.GetSelectedObject();
		}

		/// <summary>
		/// Returns the selected objects
		/// </summary>
		public XmlDataObject[] GetSelectedObjects()
		{
			return grid.GetSelectedObjects();
		}

		/// <summary>
		/// Returns the selected count
		/// </summary>
		public int GetSelectedCount()
		{
			return grid.GetSelectedCount();
		}

		/// <summary>
		/// Applies the specified filting
		/// </summary>
		/// <param name="filter"></param>
		public void SetFilter(string filter)
		{
			grid.SetFilter(filter);
		}

		private EventHandler SelectionChangedHandler;
		public event EventHandler SelectionChanged
		{
			add { SelectionChangedHandler += value; }
			remove { SelectionChangedHandler -= value; }
		}
		/// <summary>
		/// Defines the SelectionChanged event handler
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnSelectionChanged(EventArgs e)
		{
			// Exceptions thrown by subscribers are swallowed so a failing handler cannot break
			// grid selection.
			try
			{
				if (SelectionChangedHandler != null)
					SelectionChangedHandler(this, e);
			}
			catch { }
		}

		private EventHandler RowDoubleClickHandler;
		public event EventHandler RowDoubleClick
		{
			add { RowDoubleClickHandler += value; }
			remove { RowDoubleClickHandler -= value; }
		}
		/// <summary>
		/// Raised on a cell double click only when EditOnDoubleClick is false.
		/// </summary>
		protected virtual void OnRowDoubleClick(EventArgs e)
		{
			try
			{
				if (RowDoubleClickHandler != null)
					RowDoubleClickHandler(this, e);
			}
			catch { }
		}

		/// <summary>
		/// Gets or sets a value that indicates if multiple selection is allowed
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Multiselect
		{
			get { return this.grid.MultiSelect; }
			set { this.grid.MultiSelect = value; }
		}

		/// <summary>
		/// If set to true (default) the edit method will be executed
		/// when the user double clicks on a grid row.
		/// If false, the RowDoubleClick event will be fired
		/// </summary>
		public bool EditOnDoubleClick
		{
			get { return editOnDoubleClick; }
			set { editOnDoubleClick = value; }
		}

		/// <summary>
		/// Gets or sets the context menu for the grid
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ContextMenuStrip GridContextMenuStrip
		{
			get { return grid.ContextMenuStrip; }
			set { grid.ContextMenuStrip = value; }
		}

		/// <summary>
		/// Gets the DataGridView object
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public BasicDbGrid Grid
		{
			get { return grid; }
		}

		/// <summary>
		/// Gets the tool strip
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ToolStrip ToolStrip
		{
			get { return this.tsGrid; }
		}

		/// <summary>
		/// Disposes the object
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Initializes the grid
		/// </summary>
		private void InitializeComponent()
		{
			this.tsGrid = new System.Windows.Forms.ToolStrip();
			this.btnRefresh = new System.Windows.Forms.ToolStripButton();
			this.grid = new NETCommon.DataAccessLayer.BasicDbGrid();
			this.cmbFields = new System.Windows.Forms.ToolStripComboBox();
			this.txtField = new System.Windows.Forms.ToolStripTextBox();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
			this.tsGrid.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			this.SuspendLayout();
			// 
			// tsGrid
			// 
			this.tsGrid.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.tsGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.cmbFields,
            this.txtField,
            this.toolStripSeparator1,
            this.btnRefresh});
			this.tsGrid.Location = new System.Drawing.Point(0, 0);
			this.tsGrid.Name = "tsGrid";
			this.tsGrid.Size = new System.Drawing.Size(512, 25);
			this.tsGrid.TabIndex = 3;
			this.tsGrid.Text = "toolStrip1";
			// 
			// cmbFields
			// 
			this.cmbFields.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbFields.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
			this.cmbFields.Name = "cmbFields";
			this.cmbFields.Size = new System.Drawing.Size(150, 25);
			// 
			// txtField
			// 
			this.txtField.Name = "txtField";
			this.txtField.Size = new System.Drawing.Size(150, 25);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// btnRefresh
			// 
			this.btnRefresh.Image = global::NETCommon.DataAccessLayer.Properties.Resources.refresh;
			this.btnRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.Size = new System.Drawing.Size(66, 22);
			this.btnRefresh.Text = "Refresh";
			// 
			// grid
			// 
			this.grid.AllowUserToAddRows = false;
			this.grid.AllowUserToDeleteRows = false;
			this.grid.AllowUserToResizeRows = false;
			this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.grid.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.grid.Location = new System.Drawing.Point(3, 28);
			this.grid.Name = "grid";
			this.grid.ReadOnly = true;
			this.grid.RowHeadersVisible = false;
			this.grid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.grid.Size = new System.Drawing.Size(506, 119);
			this.grid.TabIndex = 0;
			// 
			// toolStripLabel1
			// 
			this.toolStripLabel1.Name = "toolStripLabel1";
			this.toolStripLabel1.Size = new System.Drawing.Size(71, 22);
			this.toolStripLabel1.Text = "Search field:";
			// 
			// DbGrid
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tsGrid);
			this.Controls.Add(this.grid);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "DbGrid";
			this.Size = new System.Drawing.Size(512, 150);
			this.tsGrid.ResumeLayout(false);
			this.tsGrid.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		private ToolStripLabel toolStripLabel1;

	}
}
