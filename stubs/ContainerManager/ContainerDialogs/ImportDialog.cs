// Replacement of the container manager library (ContainerDialogs.ImportDialog): the dialog that
// imports a container's catalog into the project.
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using torneTec.SystemDesk.ContainerManager.ContainerApi;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3;
using torneTec.SystemDesk.ContainerManager.ContainerApi.Internal;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.HelperClasses;
using CatalogFile = torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3.File;

namespace torneTec.SystemDesk.ContainerManager.ContainerDialogs.ImportDialog
{
    /// <summary>
    /// Lists the files of the catalog named in the text box. OK imports that catalog; when the
    /// import fails, the dialog stays open and the error is in the message pool.
    /// </summary>
    public class ImportDialog : ContainerDialogForm
    {
        protected readonly TextBox textBoxSourceCatalog;
        protected readonly Button buttonBrowse;
        protected readonly Label labelLocalCatalog;
        protected readonly CheckBox checkBoxImportAutosarFiles;
        protected readonly CheckBox checkBoxImportA2LFiles;
        protected readonly Button buttonOk;
        protected readonly Button buttonCancel;

        private readonly CatalogImport import;
        private string listedCatalogDirectory;
        private bool showCheckBoxImportA2LFiles = true;

        public ImportDialog(string containerSetPath)
            : base(containerSetPath, "Import Container")
        {
            this.import = new CatalogImport(containerSetPath);

            var labelSource = new Label { Text = "Catalog to import:", AutoSize = true, Location = new Point(8, 12) };
            this.textBoxSourceCatalog = new TextBox { Name = "textBoxSourceCatalog", Location = new Point(130, 8), Width = 420, Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top };
            this.textBoxSourceCatalog.TextChanged += (sender, e) => this.ListSourceCatalog();
            this.buttonBrowse = new Button { Name = "buttonBrowse", Text = "Browse...", Location = new Point(560, 6), Width = 90, Anchor = AnchorStyles.Right | AnchorStyles.Top };
            this.buttonBrowse.Click += (sender, e) => this.Browse();
            this.labelLocalCatalog = new Label { Name = "labelLocalCatalog", AutoSize = true, Location = new Point(8, 40) };
            this.checkBoxImportAutosarFiles = new CheckBox { Name = "checkBoxImportAutosarFiles", Text = "Import AUTOSAR files", Checked = true, AutoSize = true, Location = new Point(8, 64) };
            this.checkBoxImportA2LFiles = new CheckBox { Name = "checkBoxImportA2LFiles", Text = "Import A2L files", AutoSize = true, Location = new Point(200, 64) };
            this.panelTop.Height = 92;
            this.panelTop.Controls.AddRange(new Control[]
            {
                labelSource, this.textBoxSourceCatalog, this.buttonBrowse, this.labelLocalCatalog,
                this.checkBoxImportAutosarFiles, this.checkBoxImportA2LFiles
            });
            this.ShowLocalCatalog();

            this.buttonCancel = this.AddButton("buttonCancel", "Cancel", (sender, e) => this.Close());
            this.buttonOk = this.AddButton("buttonOk", "OK", (sender, e) => this.Import());
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
        }

        public bool ImportAutosarFiles
        {
            get { return this.checkBoxImportAutosarFiles.Checked; }
        }

        public bool EnableImportAutosarFilesCheckbox
        {
            get { return this.checkBoxImportAutosarFiles.Enabled; }
            set { this.checkBoxImportAutosarFiles.Enabled = value; }
        }

        public bool ShowCheckBoxImportA2LFiles
        {
            get { return this.showCheckBoxImportA2LFiles; }
            set { this.showCheckBoxImportA2LFiles = value; this.checkBoxImportA2LFiles.Visible = value; }
        }

        /// <summary>The local catalog after a successful import (or the one given before).</summary>
        public Catalog LocalCatalog
        {
            get { return this.import.LocalCatalog; }
        }

        public string LocalCatalogFilePath
        {
            get { return this.import.LocalCatalogFilePath; }
        }

        /// <summary>The absolute paths of the AUTOSAR files copied by the import.</summary>
        public IList<string> UpdatedAutosarFiles
        {
            get { return this.import.UpdatedAutosarFiles; }
        }

        /// <summary>
        /// Records the local catalog to import into; null or empty lets the import choose it from
        /// the container set, or a new one.
        /// </summary>
        public void ImportLocalCatalog(string catalogPath)
        {
            if (!this.import.SetLocalCatalog(catalogPath))
            {
                this.RaiseErrorInMessagePool();
            }

            this.ShowLocalCatalog();
        }

        protected override bool GetCompareFile(ListViewItem item, out string file, out string name)
        {
            var entry = (CatalogFile)item.Tag;
            name = UriTools.Normalize(entry.Value);
            file = UriTools.GetAbsoluteFileName(this.listedCatalogDirectory, name);
            return true;
        }

        private void ShowLocalCatalog()
        {
            this.labelLocalCatalog.Text = "Local catalog: " + (this.import.LocalCatalogFilePath ?? "from the container set, or a new one");
        }

        /// <summary>Lists the files of the catalog in the text box, when it names a readable one.</summary>
        private void ListSourceCatalog()
        {
            this.listViewFiles.Items.Clear();
            var path = this.textBoxSourceCatalog.Text.Trim();
            var catalog = ContainerFiles.TryReadCatalog(path);
            if (catalog != null)
            {
                this.listedCatalogDirectory = Path.GetDirectoryName(UriTools.GetAbsoluteFileName(string.Empty, path));
                foreach (var entry in ContainerFiles.AllFiles(catalog))
                {
                    this.listViewFiles.Items.Add(new ListViewItem(new[] { UriTools.Normalize(entry.Value), "Import" }) { Tag = entry });
                }
            }

            this.UpdateCompareButton();
        }

        private void Browse()
        {
            var current = this.textBoxSourceCatalog.Text.Trim();
            var directory = System.IO.File.Exists(current) ? Path.GetDirectoryName(Path.GetFullPath(current)) : string.Empty;
            var chosen = ContainerManagerHelper.ShowFileOpenDialog(directory, "Catalog files (*.ctlg)|*.ctlg", "Select the catalog to import");
            if (!string.IsNullOrEmpty(chosen))
            {
                this.textBoxSourceCatalog.Text = chosen;
            }
        }

        private void Import()
        {
            if (this.import.LoadExternalCatalog(this.textBoxSourceCatalog.Text.Trim()) && this.import.Synchronize(null))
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
