using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

using System.Windows.Forms;

namespace Office2PDF.UI
{
   public class PostExecutionControl : System.Windows.Forms.UserControl
   {
      private System.Windows.Forms.ComboBox cmbPostExecutionType;
      private System.Windows.Forms.Label label1;


      // constructors
      public PostExecutionControl()
      {
         this.InitializeComponent();
         this.postExecution2Control.Location = this.postExecution1Control.Location;
         this.cmbPostExecutionType.SelectedIndex = -1;
         this.cmbPostExecutionType.SelectedIndex = 0;
         this.chkStartHidden.Checked = true;
      }


      private void cmbPostExecutionType_SelectedIndexChanged(object sender, EventArgs e)
      {
         int selected = cmbPostExecutionType.SelectedIndex;
         if (selected == (int)PostExecutionType.NoExecution) // no execution
         {
            this.postExecution1Control.Visible = this.postExecution2Control.Visible = false;
         }
         else if (selected == (int)PostExecutionType.PostExecution) // PostExecution
         {
            this.postExecution1Control.Visible = true;
            this.postExecution2Control.Visible = false;
         }
         else if (selected == (int)PostExecutionType.PostExecutionCommand) // CMPostExecution
         {
            this.postExecution1Control.Visible = false;
            this.postExecution2Control.Visible = true;
         }
      }
      private PostExecution1Control postExecution1Control;
      private PostExecution2Control postExecution2Control;
      private System.Windows.Forms.NumericUpDown updTimeout;
      private System.Windows.Forms.Label label2;
      private System.Windows.Forms.Label label3;
      private System.Windows.Forms.CheckBox chkStartHidden;
      private System.Windows.Forms.CheckBox chkKill;


      //----------------------------------------------------------------//
      public void LoadFrom(PostExecution pe)
      {
         this.postExecution1Control.LoadFrom(pe);
         this.postExecution2Control.LoadFrom(pe);

         this.cmbPostExecutionType.SelectedIndex = (int) pe.PostExecutionType;

         this.updTimeout.Value = pe.Timeout;
         this.chkStartHidden.Checked = pe.StartHidden;
         this.chkKill.Checked = pe.KillAfterTimeout;
      }
      //----------------------------------------------------------------//
      public void SaveTo(PostExecution pe)
      {
         this.postExecution1Control.SaveTo(pe);
         this.postExecution2Control.SaveTo(pe);

         pe.PostExecutionType = (PostExecutionType)this.cmbPostExecutionType.SelectedIndex;

         pe.Timeout = (int)this.updTimeout.Value;
         pe.StartHidden = this.chkStartHidden.Checked;
         pe.KillAfterTimeout = this.chkKill.Checked;
      }
      //----------------------------------------------------------------//
      public bool ValidateConfig()
      {
         switch (this.cmbPostExecutionType.SelectedIndex)
         {
            case (int)PostExecutionType.NoExecution : return true;
            case (int)PostExecutionType.PostExecution : return this.postExecution1Control.ValidateConfig();
            case (int)PostExecutionType.PostExecutionCommand : return this.postExecution2Control.ValidateConfig();
            default: return false;
         }
      }
      //----------------------------------------------------------------//

      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose( bool disposing )
      {
         if( disposing )
         {
            if(components != null)
            {
               components.Dispose();
            }
         }
         base.Dispose( disposing );
      }

      #region Component Designer generated code
      /// <summary> 
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
			this.cmbPostExecutionType = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.updTimeout = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.chkStartHidden = new System.Windows.Forms.CheckBox();
			this.postExecution1Control = new Office2PDF.UI.PostExecution1Control();
			this.postExecution2Control = new Office2PDF.UI.PostExecution2Control();
			this.chkKill = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.updTimeout)).BeginInit();
			this.SuspendLayout();
			// 
			// cmbPostExecutionType
			// 
			this.cmbPostExecutionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbPostExecutionType.FormattingEnabled = true;
			this.cmbPostExecutionType.Items.AddRange(new object[] {
            "No Post Execution",
            "Post Execution",
            "CM-Post Execution"});
			this.cmbPostExecutionType.Location = new System.Drawing.Point(86, 0);
			this.cmbPostExecutionType.Name = "cmbPostExecutionType";
			this.cmbPostExecutionType.Size = new System.Drawing.Size(214, 21);
			this.cmbPostExecutionType.TabIndex = 1;
			this.cmbPostExecutionType.SelectedIndexChanged += new System.EventHandler(this.cmbPostExecutionType_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(-3, 3);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(82, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Post execution:";
			// 
			// updTimeout
			// 
			this.updTimeout.Location = new System.Drawing.Point(86, 28);
			this.updTimeout.Name = "updTimeout";
			this.updTimeout.Size = new System.Drawing.Size(62, 21);
			this.updTimeout.TabIndex = 3;
			this.updTimeout.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.updTimeout.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(-3, 31);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(49, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Timeout:";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(154, 31);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(46, 13);
			this.label3.TabIndex = 4;
			this.label3.Text = "seconds";
			// 
			// chkStartHidden
			// 
			this.chkStartHidden.AutoSize = true;
			this.chkStartHidden.Location = new System.Drawing.Point(86, 56);
			this.chkStartHidden.Name = "chkStartHidden";
			this.chkStartHidden.Size = new System.Drawing.Size(85, 17);
			this.chkStartHidden.TabIndex = 5;
			this.chkStartHidden.Text = "Start hidden";
			this.chkStartHidden.UseVisualStyleBackColor = true;
			// 
			// postExecution1Control
			// 
			this.postExecution1Control.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.postExecution1Control.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.postExecution1Control.Location = new System.Drawing.Point(0, 79);
			this.postExecution1Control.Name = "postExecution1Control";
			this.postExecution1Control.Size = new System.Drawing.Size(424, 50);
			this.postExecution1Control.TabIndex = 7;
			// 
			// postExecution2Control
			// 
			this.postExecution2Control.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.postExecution2Control.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.postExecution2Control.Location = new System.Drawing.Point(0, 79);
			this.postExecution2Control.Name = "postExecution2Control";
			this.postExecution2Control.Size = new System.Drawing.Size(424, 108);
			this.postExecution2Control.TabIndex = 8;
			// 
			// chkKill
			// 
			this.chkKill.AutoSize = true;
			this.chkKill.Location = new System.Drawing.Point(177, 56);
			this.chkKill.Name = "chkKill";
			this.chkKill.Size = new System.Drawing.Size(175, 17);
			this.chkKill.TabIndex = 6;
			this.chkKill.Text = "Stop after the timeout ellapsed";
			this.chkKill.UseVisualStyleBackColor = true;
			// 
			// PostExecutionControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.chkKill);
			this.Controls.Add(this.chkStartHidden);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.updTimeout);
			this.Controls.Add(this.postExecution1Control);
			this.Controls.Add(this.postExecution2Control);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cmbPostExecutionType);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "PostExecutionControl";
			this.Size = new System.Drawing.Size(424, 189);
			((System.ComponentModel.ISupportInitialize)(this.updTimeout)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

      }

      #endregion

      private System.ComponentModel.IContainer components = null;
   }
}
