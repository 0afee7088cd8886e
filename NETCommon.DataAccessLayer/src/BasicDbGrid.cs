/*
 * A DataGridView that shows a collection of XmlDataObject items through a private BindingSource.
 * Init builds one column per view column of the collection and then binds it, while SetObjects
 * rebinds new data to the columns already built. The Add, RemoveCurrent, RefreshCurrentItem and
 * SetFilter methods all act on that BindingSource, so Init or SetObjects must run first. The
 * selection getters go through the grid rows and return each row's bound item.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace NETCommon.DataAccessLayer
{
    public class BasicDbGrid : DataGridView
    { 
        public BasicDbGrid()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Created by InitBinding and replaced on each rebind. It is null until Init or SetObjects
        /// has run, so the methods that use it need a prior bind.
        /// </summary>
        private BindingSource src = null;

        /// <summary>
        /// The old source is disposed and DataSource cleared before the new one is set, so the grid
        /// never points at a disposed BindingSource. AutoGenerateColumns is turned off so only the
        /// columns built by Init appear.
        /// </summary>
        private void InitBinding<T>(XmlDataObjectCollection<T> dataObjects) where T: XmlDataObject
        {
            if (src != null)
            {
                src.Dispose();
                src = null;
                DataSource = null;
            }
            
            src = new BindingSource();
            src.DataSource = dataObjects;

            AutoGenerateColumns = false;
            DataSource = src;
        }

        public void Init<T>(XmlDataObjectCollection<T> dataObjects) where T: XmlDataObject
        {
            // Columns are appended to any already in the grid. Text gets left-aligned text cells,
            // Numeric right-aligned text, YesNo check boxes, DateTime centered text, Image image
            // cells, and any other type a text cell with default alignment.
            foreach (XmlDataObjectViewColumn viewColumn in dataObjects.View.GetColumns())
            {
                DataGridViewColumn column = null;

                if (viewColumn.Type == DataPropertyType.Text)
                {
                    column = new DataGridViewTextBoxColumn();
                    column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                }
                else if (viewColumn.Type == DataPropertyType.Numeric)
                {
                    column = new DataGridViewTextBoxColumn();
                    column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                }
                else if (viewColumn.Type == DataPropertyType.YesNo)
                {
                    column = new DataGridViewCheckBoxColumn();
                    column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                }
                else if (viewColumn.Type == DataPropertyType.DateTime)
                {
                    column = new DataGridViewTextBoxColumn();
                    column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                }
                else if (viewColumn.Type == DataPropertyType.Image)
                {
                    column = new DataGridViewImageColumn();
                    column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                }
                else
                    column = new DataGridViewTextBoxColumn();

                column.ValueType = viewColumn.ClsType;
                column.HeaderText = viewColumn.HeaderText;
                column.Name = viewColumn.Name;
                // Binding matches the view column's Name to the property of the same name on each
                // bound object.
                column.DataPropertyName = viewColumn.Name;
                column.Width = viewColumn.Width;

                Columns.Add(column);
            }

            //Fit last column to total width
            if (Columns.Count > 0)
                Columns[Columns.Count - 1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

            InitBinding<T>(dataObjects);
        }

        public void SetObjects<T>(XmlDataObjectCollection<T> dataObjects) where T: XmlDataObject
        {
            InitBinding<T>(dataObjects);
        }

        public void SetObjects<T>(T[] dataObjects) where T: XmlDataObject
        {
            // Copies the array into a new XmlDataObjects list, so the grid binds to that
            // collection rather than to the array.
            XmlDataObjects<T> list = new XmlDataObjects<T>();
            list.AddRange(dataObjects);
            InitBinding<T>(list);
        }

        public void Add<T>(T dataObject, bool select) where T: XmlDataObject
        {
            src.Add(dataObject);

            if (select)
            {
                // MultiSelect is switched off while Position moves, so the move leaves only the
                // added row selected. The finally block restores the caller's setting even if the
                // move throws.
                bool multiSelect = MultiSelect;
                try
                {
                    MultiSelect = false;
                    src.Position = src.IndexOf(dataObject);
                }
                finally
                {
                    MultiSelect = multiSelect;
                }
            }
        }

        public void Add<T>(T dataObject) where T: XmlDataObject
        {
            Add<T>(dataObject, false);
        }

        public XmlDataObject GetSelectedObject()
        {
            if (SelectedRows.Count == 0)
                return null;
            
            return SelectedRows[0].DataBoundItem as XmlDataObject;
        }

        public XmlDataObject[] GetSelectedObjects()
        {
            List<XmlDataObject> result = new List<XmlDataObject>();

            // A row whose bound item is not an XmlDataObject adds a null entry.
            foreach (DataGridViewRow row in this.SelectedRows)
                result.Add(row.DataBoundItem as XmlDataObject);

            return result.ToArray();
        }

        public XmlDataObject GetObjectAtIndex(int index)
        {
            if (index < 0 || index >= Rows.Count)
                return null;

            return Rows[index].DataBoundItem as XmlDataObject;
        }

        public void RefreshCurrentItem(XmlDataObject dataObject)
        {
            try
            {
                // With no current item, IndexOf returns -1 and the indexer throws. The empty catch
                // ignores that, so the call then does nothing.
                int currPosition = src.IndexOf(src.Current);

                src[currPosition] = dataObject;
                // ResetItem and ResetCurrentItem make the grid redraw the replaced row.
                src.ResetItem(currPosition);
                src.ResetCurrentItem();
            }
            catch
            {
            }
        }

        public void RemoveCurrent()
        {
            src.RemoveCurrent();
        }

        public int GetSelectedCount()
        {
            return SelectedRows.Count;
        }

        public void SetFilter(string filter)
        {
            // The filter takes effect only if the bound collection supports BindingSource
            // filtering. A null or empty filter clears any filter instead.
            if (!string.IsNullOrEmpty(filter))
            {
                src.Filter = filter;
                return;
            }

            src.RemoveFilter();
        }

        #region Component Designer generated code

        public BindingSource BindingSource
        {
            get
            {
                return src;
            }
        }

        /// <summary>
        /// Full-row selection makes SelectedRows hold whole rows, which is what GetSelectedObject,
        /// GetSelectedObjects and GetSelectedCount read.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // BasicDbGrid
            // 
            this.RowHeadersVisible = false;
            this.AllowUserToResizeRows = false;
            this.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
