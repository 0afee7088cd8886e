/*
 * A data grid of OfficeFolder items bound to the Application's Folders collection. Init must run
 * before AddNewFolder or EditSelectedFolder, because both dereference Application. Adding and
 * editing go through Application.UI dialogs, and removing asks the user to confirm first.
 * Double-clicking a cell opens the edit dialog for the selected folder.
 */
using System.ComponentModel;
using System.Windows.Forms;
using NETCommon.DataAccessLayer;
using NETCommon.UI;
using Office2PDF.Properties;
using NETCommon.UI.Utils;

namespace Office2PDF.UI
{
	public class OfficeFolderListControl : BasicDbGrid
	{
		private Application application;
		public Application Application
		{
			get { return application; }
			private set { application = value; }
			}

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public OfficeFolderListControl()
		{
			InitializeComponent();
			}

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
				}
			base.Dispose( disposing );
			}

		#region コンポーネント デザイナで生成されたコード

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			
			}

		#endregion

		protected override void OnCellDoubleClick(DataGridViewCellEventArgs e)
		{
			base.OnCellDoubleClick(e);
			EditSelectedFolder();
			}

		public void Init(Application app)
		{
			this.Application = app;
			Init<OfficeFolder>(this.Application.Folders);

			// Makes the last column fill the remaining width. With no columns, Count - 1 is -1 and
			// the indexer throws.
			Columns[Columns.Count - 1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			}

		public OfficeFolder AddNewFolder()
		{
			OfficeFolder f = this.Application.UI.AddNewFolder();

			// A null result from the dialog means nothing was created, so Folders is left
			// unchanged and null is returned.
			if (f != null)
				this.Application.Folders.Add(f);

			return f;
			}

		public void EditSelectedFolder()
		{
			OfficeFolder f = this.GetSelectedObject() as OfficeFolder;
			if (f != null)
			{
				// The row is redrawn only when EditFolder reports a change by returning true.
				if (this.Application.UI.EditFolder(f))
				{
					RefreshCurrentItem(f);
					}
				}
			}

		public void RemoveSelectedFolder()
		{
			OfficeFolder f = this.GetSelectedObject() as OfficeFolder;

			if (f == null)
				return;

			// Any answer other than Yes cancels the removal.
			if (AppMessageBox.AskYesNo(Resources.strAskRemoveFolder) != DialogResult.Yes)
				return;

			RemoveCurrent();
			}

		public OfficeFolder GetSelectedFolder()
		{
			return this.GetSelectedObject() as OfficeFolder;
			}

		
		public bool IsSelected()
		{
			// Any exception raised while reading the selection is treated as no selection.
			try
			{
				return GetSelectedFolder() != null;
			}
			catch
			{
				return false;
				}
			}
		}
	}
