namespace torneTec.SystemDesk.Components.ContainerManagement.Dialogs
{
    partial class InternalBehaviorSelectionDialog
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
            this.internalBehaviorTreeList = new DevExpress.XtraTreeList.TreeList();
            this.Elements = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.lblA2LFile = new System.Windows.Forms.Label();
            this.txtBxA2LFilePath = new System.Windows.Forms.TextBox();
            this.panelMain.SuspendLayout();
            this.panelContents.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.internalBehaviorTreeList)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Size = new System.Drawing.Size(464, 325);
            // 
            // panelContents
            // 
            this.panelContents.Controls.Add(this.txtBxA2LFilePath);
            this.panelContents.Controls.Add(this.lblA2LFile);
            this.panelContents.Controls.Add(this.internalBehaviorTreeList);
            this.panelContents.Size = new System.Drawing.Size(464, 303);
            // 
            // internalBehaviorTreeList
            // 
            this.internalBehaviorTreeList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.internalBehaviorTreeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.Elements});
            this.internalBehaviorTreeList.Location = new System.Drawing.Point(12, 12);
            this.internalBehaviorTreeList.Name = "internalBehaviorTreeList";
            this.internalBehaviorTreeList.OptionsBehavior.Editable = false;
            this.internalBehaviorTreeList.OptionsView.ShowCheckBoxes = true;
            this.internalBehaviorTreeList.OptionsView.ShowHorzLines = false;
            this.internalBehaviorTreeList.OptionsView.ShowIndicator = false;
            this.internalBehaviorTreeList.OptionsView.ShowVertLines = false;
            this.internalBehaviorTreeList.Size = new System.Drawing.Size(440, 258);
            this.internalBehaviorTreeList.TabIndex = 0;
            // 
            // Elements
            // 
            this.Elements.Caption = "Elements";
            this.Elements.FieldName = "Elements";
            this.Elements.Name = "Elements";
            this.Elements.Visible = true;
            this.Elements.VisibleIndex = 0;
            this.Elements.Width = 91;
            // 
            // lblA2LFile
            // 
            this.lblA2LFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblA2LFile.AutoSize = true;
            this.lblA2LFile.Location = new System.Drawing.Point(9, 279);
            this.lblA2LFile.Name = "lblA2LFile";
            this.lblA2LFile.Size = new System.Drawing.Size(48, 13);
            this.lblA2LFile.TabIndex = 1;
            this.lblA2LFile.Text = "A2L-File:";
            // 
            // txtBxA2LFilePath
            // 
            this.txtBxA2LFilePath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBxA2LFilePath.Location = new System.Drawing.Point(63, 276);
            this.txtBxA2LFilePath.Name = "txtBxA2LFilePath";
            this.txtBxA2LFilePath.ReadOnly = true;
            this.txtBxA2LFilePath.Size = new System.Drawing.Size(389, 20);
            this.txtBxA2LFilePath.TabIndex = 2;
            // 
            // InternalBehaviorSelectionDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(464, 360);
            this.Name = "InternalBehaviorSelectionDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Internal Behavior for A2L-File Import";
            this.panelMain.ResumeLayout(false);
            this.panelContents.ResumeLayout(false);
            this.panelContents.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.internalBehaviorTreeList)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraTreeList.TreeList internalBehaviorTreeList;
        private System.Windows.Forms.TextBox txtBxA2LFilePath;
        private System.Windows.Forms.Label lblA2LFile;
        private DevExpress.XtraTreeList.Columns.TreeListColumn Elements;
    }
}
