// Replacement of the container manager library (ContainerDialogs): the form shared by the export,
// import and compare dialogs, with the file list, the Compare button and the compare tool start.
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using torneTec.SystemDesk.ContainerManager.ContainerApi.Internal;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.Properties;

namespace torneTec.SystemDesk.ContainerManager.ContainerDialogs
{
    /// <summary>
    /// A dialog for the container of a project's container set. It lists files (columns File and
    /// Operation); Compare is enabled for a selected file that exists and passes CompareCheck.
    /// </summary>
    public abstract class ContainerDialogForm : Form
    {
        protected readonly ListView listViewFiles;
        protected readonly Button buttonCompare;
        protected readonly Panel panelTop;
        protected readonly FlowLayoutPanel panelButtons;

        private Func<string, bool> compareCheck;
        private Func<string, string, bool> compareAction;

        protected ContainerDialogForm(string containerSetPath, string title)
        {
            this.ContainerSetPath = containerSetPath;
            this.Text = title;
            this.Size = new Size(680, 440);
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;

            this.listViewFiles = new ListView
            {
                Name = "listViewFiles",
                View = View.Details,
                FullRowSelect = true,
                MultiSelect = false,
                HideSelection = false,
                Dock = DockStyle.Fill
            };
            this.listViewFiles.Columns.Add("File", 460);
            this.listViewFiles.Columns.Add("Operation", 160);
            this.listViewFiles.SelectedIndexChanged += (sender, e) => this.UpdateCompareButton();

            this.buttonCompare = new Button { Name = "buttonCompare", Text = "Compare", Dock = DockStyle.Left, Width = 90, Enabled = false };
            this.buttonCompare.Click += this.ButtonCompare_Click;

            this.panelButtons = new FlowLayoutPanel { Name = "panelButtons", FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill };
            var panelBottom = new Panel { Name = "panelBottom", Dock = DockStyle.Bottom, Height = 44, Padding = new Padding(8) };
            panelBottom.Controls.Add(this.panelButtons);
            panelBottom.Controls.Add(this.buttonCompare);

            this.panelTop = new Panel { Name = "panelTop", Dock = DockStyle.Top, Height = 40, Padding = new Padding(8) };

            this.Controls.Add(this.listViewFiles);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(panelBottom);
        }

        /// <summary>Raised after the dialog has put an error into the message pool.</summary>
        public event EventHandler OnErrorInMessagePoolOccured;

        /// <summary>The project's container set (.cts); the file may not exist yet.</summary>
        public string ContainerSetPath { get; private set; }

        /// <summary>Tells by a file's name relative to its catalog whether it can be compared.</summary>
        public Func<string, bool> CompareCheck
        {
            get { return this.compareCheck; }
            set { this.compareCheck = value; this.UpdateCompareButton(); }
        }

        /// <summary>Compares a file, given by its absolute path and its name relative to its catalog.</summary>
        public Func<string, string, bool> CompareAction
        {
            get { return this.compareAction; }
            set { this.compareAction = value; this.UpdateCompareButton(); }
        }

        /// <summary>
        /// Starts the configured compare tool on the two files, with %1 and %2 of the argument
        /// string replaced by them, and does not wait for it.
        /// </summary>
        public void StartFileCompare(string firstFile, string secondFile)
        {
            var toolPath = Settings.Default.DiffToolPath;
            if (string.IsNullOrEmpty(toolPath) || !File.Exists(toolPath))
            {
                ApiMessages.Error(ApiMessages.CompareToolFailed, "The compare tool is not configured or does not exist.", toolPath);
                this.RaiseErrorInMessagePool();
                return;
            }

            var arguments = Regex.Replace(Settings.Default.DiffToolArgumentString ?? string.Empty, "%[12]", m => m.Value == "%1" ? firstFile : secondFile);
            try
            {
                Process.Start(new ProcessStartInfo(toolPath, arguments) { UseShellExecute = false });
            }
            catch (Exception e)
            {
                ApiMessages.Error(ApiMessages.CompareToolFailed, "The compare tool cannot be started: " + e.Message, toolPath);
                this.RaiseErrorInMessagePool();
            }
        }

        /// <summary>Gives the container file of a list item: its absolute path and its catalog name.</summary>
        protected abstract bool GetCompareFile(ListViewItem item, out string file, out string name);

        protected void RaiseErrorInMessagePool()
        {
            this.OnErrorInMessagePoolOccured?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Adds a button to the right of the bottom row; the first added is the rightmost.</summary>
        protected Button AddButton(string name, string text, EventHandler click)
        {
            var button = new Button { Name = name, Text = text, Width = 90 };
            button.Click += click;
            this.panelButtons.Controls.Add(button);
            return button;
        }

        protected void UpdateCompareButton()
        {
            string file;
            string name;
            this.buttonCompare.Enabled = this.listViewFiles.SelectedItems.Count == 1
                && this.CompareAction != null
                && this.GetCompareFile(this.listViewFiles.SelectedItems[0], out file, out name)
                && (this.CompareCheck == null || this.CompareCheck(name))
                && File.Exists(file);
        }

        private void ButtonCompare_Click(object sender, EventArgs e)
        {
            string file;
            string name;
            if (this.CompareAction != null && this.listViewFiles.SelectedItems.Count == 1
                && this.GetCompareFile(this.listViewFiles.SelectedItems[0], out file, out name))
            {
                this.CompareAction(file, name);
            }
        }
    }
}
