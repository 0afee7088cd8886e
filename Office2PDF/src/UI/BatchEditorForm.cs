/*
 * Dialog that shows the given lines in a resizable multi-line text box with a fixed-width font for
 * editing, and hands the edited lines back through Result.
 */
using System.Drawing;
using System.Windows.Forms;
using NETCommon.UI.Forms;

namespace Office2PDF.UI
{
	public class BatchEditorForm : NETCommon.UI.Forms.BaseDialogForm
	{
		private System.Windows.Forms.TextBox textBox1;
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(497, 329);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(416, 329);
			// 
			// textBox1
			// 
			this.textBox1.AcceptsReturn = true;
			this.textBox1.AcceptsTab = true;
			this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.textBox1.Font = new System.Drawing.Font("Courier New", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBox1.Location = new System.Drawing.Point(12, 12);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBox1.Size = new System.Drawing.Size(560, 311);
			this.textBox1.TabIndex = 2;
			// 
			// BatchEditorForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(584, 364);
			this.Controls.Add(this.textBox1);
			this.MinimumSize = new System.Drawing.Size(500, 400);
			this.Name = "BatchEditorForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "Batch File";
			this.Controls.SetChildIndex(this.textBox1, 0);
			this.Controls.SetChildIndex(this.btnOK, 0);
			this.Controls.SetChildIndex(this.btnCancel, 0);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private System.ComponentModel.IContainer components = null;		

		/// <summary>
		/// InitializeComponent must run first, since it creates the text box whose Lines are set
		/// here.
		/// </summary>
		public BatchEditorForm(string[] lines)
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();
			this.textBox1.Lines = lines;
		}

		/// <summary>
		/// Reads the text box directly, so it reflects edits whether the dialog ended with OK or
		/// Cancel.
		/// </summary>
		public string[] Result
		{
			get { return this.textBox1.Lines;}
		}
	}
}
