namespace torneTec.SystemDesk.Components.ContainerManagement.Dialogs
{
    partial class CompareWithSystemDesk
    {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.lblFileAssignments = new System.Windows.Forms.Label();
      this.lblTarget = new System.Windows.Forms.Label();
      this.txtTargetFile = new System.Windows.Forms.TextBox();
      this.comCompareWith = new System.Windows.Forms.ComboBox();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnCompare = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // lblFileAssignments
      // 
      this.lblFileAssignments.AutoSize = true;
      this.lblFileAssignments.Location = new System.Drawing.Point(6, 41);
      this.lblFileAssignments.Name = "lblFileAssignments";
      this.lblFileAssignments.Size = new System.Drawing.Size(83, 13);
      this.lblFileAssignments.TabIndex = 0;
      this.lblFileAssignments.Text = "File Assignment:";
      // 
      // lblTarget
      // 
      this.lblTarget.AutoSize = true;
      this.lblTarget.Location = new System.Drawing.Point(6, 15);
      this.lblTarget.Name = "lblTarget";
      this.lblTarget.Size = new System.Drawing.Size(71, 13);
      this.lblTarget.TabIndex = 1;
      this.lblTarget.Text = "Container file:";
      // 
      // txtTargetFile
      // 
      this.txtTargetFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.txtTargetFile.Location = new System.Drawing.Point(100, 12);
      this.txtTargetFile.Name = "txtTargetFile";
      this.txtTargetFile.ReadOnly = true;
      this.txtTargetFile.Size = new System.Drawing.Size(430, 20);
      this.txtTargetFile.TabIndex = 2;
      // 
      // comCompareWith
      // 
      this.comCompareWith.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.comCompareWith.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comCompareWith.FormattingEnabled = true;
      this.comCompareWith.Location = new System.Drawing.Point(100, 38);
      this.comCompareWith.Name = "comCompareWith";
      this.comCompareWith.Size = new System.Drawing.Size(430, 21);
      this.comCompareWith.TabIndex = 3;
      // 
      // btnCancel
      // 
      this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(455, 76);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(75, 23);
      this.btnCancel.TabIndex = 4;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // btnCompare
      // 
      this.btnCompare.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnCompare.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnCompare.Location = new System.Drawing.Point(374, 76);
      this.btnCompare.Name = "btnCompare";
      this.btnCompare.Size = new System.Drawing.Size(75, 23);
      this.btnCompare.TabIndex = 0;
      this.btnCompare.Text = "Compare";
      this.btnCompare.UseVisualStyleBackColor = true;
      // 
      // CompareWithSystemDesk
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(543, 107);
      this.Controls.Add(this.btnCompare);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.comCompareWith);
      this.Controls.Add(this.txtTargetFile);
      this.Controls.Add(this.lblTarget);
      this.Controls.Add(this.lblFileAssignments);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "CompareWithSystemDesk";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Compare with File";
      this.ResumeLayout(false);
      this.PerformLayout();

    }

        #endregion

        private System.Windows.Forms.Label lblFileAssignments;
        private System.Windows.Forms.Label lblTarget;
        private System.Windows.Forms.TextBox txtTargetFile;
        private System.Windows.Forms.ComboBox comCompareWith;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnCompare;
    }
}
