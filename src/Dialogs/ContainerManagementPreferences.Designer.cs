namespace torneTec.SystemDesk.Components.ContainerManagement.Dialogs
{
    partial class ContainerManagementPreferences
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject11 = new DevExpress.Utils.SerializableAppearanceObject();
            this.textEditArguments = new DevExpress.XtraEditors.TextEdit();
            this.labelArguments = new System.Windows.Forms.Label();
            this.textEditDiffToolVersion = new DevExpress.XtraEditors.TextEdit();
            this.textEditDiffToolName = new DevExpress.XtraEditors.TextEdit();
            this.comboBoxEditDiffToolPath = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBoxDiffTool = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.textEditArguments.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditDiffToolVersion.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditDiffToolName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditDiffToolPath.Properties)).BeginInit();
            this.groupBoxDiffTool.SuspendLayout();
            this.SuspendLayout();
            // 
            // textEditArguments
            // 
            this.textEditArguments.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textEditArguments.Location = new System.Drawing.Point(145, 156);
            this.textEditArguments.Name = "textEditArguments";
            this.textEditArguments.Size = new System.Drawing.Size(349, 20);
            this.textEditArguments.TabIndex = 5;
            this.textEditArguments.EditValueChanged += new System.EventHandler(this.textEditArguments_EditValueChanged);
            // 
            // labelArguments
            // 
            this.labelArguments.AutoSize = true;
            this.labelArguments.Location = new System.Drawing.Point(6, 159);
            this.labelArguments.Name = "labelArguments";
            this.labelArguments.Size = new System.Drawing.Size(128, 13);
            this.labelArguments.TabIndex = 4;
            this.labelArguments.Text = "Command line arguments:";
            // 
            // textEditDiffToolVersion
            // 
            this.textEditDiffToolVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textEditDiffToolVersion.Location = new System.Drawing.Point(119, 69);
            this.textEditDiffToolVersion.Name = "textEditDiffToolVersion";
            this.textEditDiffToolVersion.Properties.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.textEditDiffToolVersion.Properties.Appearance.Options.UseBackColor = true;
            this.textEditDiffToolVersion.Properties.ReadOnly = true;
            this.textEditDiffToolVersion.Size = new System.Drawing.Size(375, 20);
            this.textEditDiffToolVersion.TabIndex = 3;
            // 
            // textEditDiffToolName
            // 
            this.textEditDiffToolName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textEditDiffToolName.Location = new System.Drawing.Point(119, 35);
            this.textEditDiffToolName.Name = "textEditDiffToolName";
            this.textEditDiffToolName.Properties.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.textEditDiffToolName.Properties.Appearance.Options.UseBackColor = true;
            this.textEditDiffToolName.Properties.ReadOnly = true;
            this.textEditDiffToolName.Size = new System.Drawing.Size(375, 20);
            this.textEditDiffToolName.TabIndex = 3;
            // 
            // comboBoxEditDiffToolPath
            // 
            this.comboBoxEditDiffToolPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxEditDiffToolPath.Location = new System.Drawing.Point(9, 123);
            this.comboBoxEditDiffToolPath.Name = "comboBoxEditDiffToolPath";
            this.comboBoxEditDiffToolPath.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "Browse", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject11, "", null, null, true)});
            this.comboBoxEditDiffToolPath.Size = new System.Drawing.Size(485, 20);
            this.comboBoxEditDiffToolPath.TabIndex = 2;
            this.comboBoxEditDiffToolPath.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.comboBoxEditDiffToolPath_ButtonClick);
            this.comboBoxEditDiffToolPath.TextChanged += new System.EventHandler(this.comboBoxEditDiffToolPath_TextChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 107);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(96, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "Compare tool path:";
            // 
            // groupBoxDiffTool
            // 
            this.groupBoxDiffTool.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxDiffTool.Controls.Add(this.textEditArguments);
            this.groupBoxDiffTool.Controls.Add(this.labelArguments);
            this.groupBoxDiffTool.Controls.Add(this.textEditDiffToolVersion);
            this.groupBoxDiffTool.Controls.Add(this.textEditDiffToolName);
            this.groupBoxDiffTool.Controls.Add(this.comboBoxEditDiffToolPath);
            this.groupBoxDiffTool.Controls.Add(this.label3);
            this.groupBoxDiffTool.Controls.Add(this.label2);
            this.groupBoxDiffTool.Controls.Add(this.label1);
            this.groupBoxDiffTool.Location = new System.Drawing.Point(19, 21);
            this.groupBoxDiffTool.Name = "groupBoxDiffTool";
            this.groupBoxDiffTool.Size = new System.Drawing.Size(500, 185);
            this.groupBoxDiffTool.TabIndex = 3;
            this.groupBoxDiffTool.TabStop = false;
            this.groupBoxDiffTool.Text = "Compare tool configuration";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 72);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(109, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Compare tool version:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 38);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(101, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Compare tool name:";
            // 
            // ContainerManagementPreferences
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxDiffTool);
            this.Name = "ContainerManagementPreferences";
            this.Size = new System.Drawing.Size(536, 505);
            ((System.ComponentModel.ISupportInitialize)(this.textEditArguments.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditDiffToolVersion.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditDiffToolName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditDiffToolPath.Properties)).EndInit();
            this.groupBoxDiffTool.ResumeLayout(false);
            this.groupBoxDiffTool.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.TextEdit textEditArguments;
        private System.Windows.Forms.Label labelArguments;
        private DevExpress.XtraEditors.TextEdit textEditDiffToolVersion;
        private DevExpress.XtraEditors.TextEdit textEditDiffToolName;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditDiffToolPath;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox groupBoxDiffTool;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;

    }
}
