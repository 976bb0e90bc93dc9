// Replacement of the container manager library (ContainerDialogs.ExportDialog): the dialog that
// exports a component's virtual catalog into its container.
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using torneTec.SystemDesk.ContainerManager.ContainerApi;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3;

namespace torneTec.SystemDesk.ContainerManager.ContainerDialogs.ExportDialog
{
    /// <summary>
    /// Lists the files of the export with their operation; unticked files are not exported. OK
    /// writes the target catalog and enters the container into the set.
    /// </summary>
    public class ExportDialog : ContainerDialogForm
    {
        protected readonly Label labelTargetCatalog;
        protected readonly ComboBox comboBoxAutosarVersion;
        protected readonly Button buttonOk;
        protected readonly Button buttonCancel;

        private CatalogSynchronizer synchronizer;
        private string autosarPath;
        private string sdId;

        public ExportDialog(string containerSetPath)
            : base(containerSetPath, "Export Container")
        {
            this.labelTargetCatalog = new Label { Name = "labelTargetCatalog", AutoSize = true, Location = new Point(8, 12) };
            var labelVersion = new Label { Text = "AUTOSAR version:", AutoSize = true, Location = new Point(8, 42) };
            this.comboBoxAutosarVersion = new ComboBox { Name = "comboBoxAutosarVersion", Location = new Point(130, 38), Width = 100, DropDownStyle = ComboBoxStyle.DropDown };
            this.comboBoxAutosarVersion.Items.AddRange(new object[] { "4.0.3", "4.1.3", "4.2.2", "4.3.0" });
            this.comboBoxAutosarVersion.Text = WorkflowManager.DefaultAutosarVersion;
            this.panelTop.Height = 70;
            this.panelTop.Controls.AddRange(new Control[] { this.labelTargetCatalog, labelVersion, this.comboBoxAutosarVersion });

            this.listViewFiles.CheckBoxes = true;
            this.listViewFiles.ItemChecked += (sender, e) => ShowOperation(e.Item);

            this.buttonCancel = this.AddButton("buttonCancel", "Cancel", (sender, e) => this.Close());
            this.buttonOk = this.AddButton("buttonOk", "OK", (sender, e) => this.Export());
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
        }

        /// <summary>The AUTOSAR version chosen for the exported files, e.g. "4.0.3".</summary>
        public string AutosarVersionForExport
        {
            get { return this.comboBoxAutosarVersion.Text; }
        }

        /// <summary>The <see cref="CatalogSynchronizer"/> of the export, null before Initialize.</summary>
        public ISynchronizer Synchronizer
        {
            get { return this.synchronizer; }
        }

        /// <summary>The absolute target paths of the export's AUTOSAR files.</summary>
        public IList<string> UpdatedAutosarFiles
        {
            get { return this.synchronizer == null ? new List<string>() : this.synchronizer.UpdatedAutosarFiles; }
        }

        /// <summary>
        /// Compares the virtual catalog with the target: the set's container's catalog, else a new
        /// catalog in the set's folder. Returns whether there is anything to export.
        /// </summary>
        public bool Initialize(Catalog virtualCatalog, string autosarPath, string sdId)
        {
            this.autosarPath = autosarPath;
            this.sdId = sdId;
            this.listViewFiles.Items.Clear();

            var setDirectory = string.IsNullOrEmpty(this.ContainerSetPath)
                ? Directory.GetCurrentDirectory()
                : Path.GetDirectoryName(UriTools.GetAbsoluteFileName(string.Empty, this.ContainerSetPath));
            var targetCatalog = CatalogSynchronizer.FindSetCatalog(this.ContainerSetPath, virtualCatalog, autosarPath, sdId)
                ?? UriTools.GetAbsoluteFileName(setDirectory, WorkflowManager.GetNewTargetCatalogRelativeName(virtualCatalog.ShortName?.Value, virtualCatalog.Category?.Value) + ".ctlg");

            this.synchronizer = CatalogSynchronizer.Create(virtualCatalog, targetCatalog);
            if (this.synchronizer == null)
            {
                this.RaiseErrorInMessagePool();
                return false;
            }

            this.labelTargetCatalog.Text = "Target catalog: " + this.synchronizer.TargetCatalogPath;
            foreach (var file in this.synchronizer.Files)
            {
                var item = new ListViewItem(new[] { file.Name, string.Empty }) { Tag = file, Checked = true };
                this.listViewFiles.Items.Add(item);
                ShowOperation(item);
            }

            return this.synchronizer.Files.Any();
        }

        protected override bool GetCompareFile(ListViewItem item, out string file, out string name)
        {
            var synchronizer = (FileSynchronizer)item.Tag;
            file = synchronizer.TargetPath;
            name = synchronizer.Name;
            return true;
        }

        private static void ShowOperation(ListViewItem item)
        {
            var synchronizer = (FileSynchronizer)item.Tag;
            item.SubItems[1].Text = (item.Checked ? synchronizer.SyncOperation : SyncOperationEnum.No).ToString();
        }

        private void Export()
        {
            if (this.synchronizer == null)
            {
                return;
            }

            foreach (ListViewItem item in this.listViewFiles.Items)
            {
                if (!item.Checked)
                {
                    ((FileSynchronizer)item.Tag).SyncOperation = SyncOperationEnum.No;
                }
            }

            if (this.synchronizer.Synchronize(this.ContainerSetPath, this.autosarPath, this.sdId))
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                this.RaiseErrorInMessagePool();
            }
        }
    }
}
